using UnityEngine;

public static class MenuScene
{
    public static void Build(GameObject scripts, Transform ui)
    {
    }
}
