using UnityEngine;

public static class SlideScene
{
    public static void Build(GameObject scripts, Transform ui)
    {
    }
}
