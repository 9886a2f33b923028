/// <summary>
/// Marks whether a PlayerRankData row belongs to the player or an NPC.
/// </summary>
public enum PlayerTypeEnum
{
    Player,
    NPC,
}
