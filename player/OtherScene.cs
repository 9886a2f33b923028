using UnityEngine;

public static class OtherScene
{
    public static void Build(GameObject scripts, Transform ui)
    {
    }
}
