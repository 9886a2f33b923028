using UnityEngine;

public static class CarRaceScene
{
    public static void Build(GameObject scripts, Transform ui)
    {
    }
}
