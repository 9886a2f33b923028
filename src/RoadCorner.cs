using UnityEngine;

/// <summary>
/// 赛道拐角：turnCornerType 0 = 沿 +x 到达、向右转，1 = 沿 -z 到达、向左转；insidePoint 拐角内侧点；roadWidth 路宽
/// </summary>
[System.Serializable]
public class RoadCorner
{
    public int turnCornerType;
    public Vector3 insidePoint;
    public float roadWidth;
}
