using UnityEngine;

public static class PanelsScene
{
    public static void Build(GameObject scripts, Transform ui)
    {
    }
}
