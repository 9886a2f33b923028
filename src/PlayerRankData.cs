using UnityEngine;

/// <summary>
/// One row of GameController.NPCAndPlayerRankList.
/// </summary>
public class PlayerRankData
{
    public string PlayerName;
    public double PlayerPercent;
    public Transform PlayerTransform;
    public PlayerTypeEnum PlayerTypeEnum;
}
