/// <summary>
/// 抽奖礼物类型（只用到其中的枚举）
/// </summary>
public class LotteryPanel
{
    public enum LotteryGift
    {
        CarX4,
        SpeedUpX5,
    }
}
