/// <summary>
/// 石头在赛道上的位置
/// </summary>
public enum StoneState
{
    left,
    right,
    center,
    sides,
}
