/// <summary>
/// 面板类型，名字与 Resources/UI 下的预制体同名
/// </summary>
public enum PanelType
{
    /// <summary>
    /// The declaration order sets each member's numeric value, so inserting a member shifts every
    /// value after it.
    /// </summary>
    MainPanel,
    GamePanel,
    ShopPanel,
    TaskPanel,
    SettingPanel,
    SelectCarPanel,
    UpgradeCarPanel,
    NewCarPanel,
    CritPanel,
    OfflineRewardPanel,
    UpSpeedPanel,
    TimePropPanel,
    AirBagPanel,
    SuperAirBag,
    CurrencyPanel,
    FastSpeedPanel,
    TryCarPanel,
    ResultPanel,
    MultiResultPanel,
    ClgResultPanel,
    BuyClgTimesPanel,
}
