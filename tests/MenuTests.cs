/*
 * Drives the Game scene with the same text commands a player types (click, open, show, frames,
 * wait), then checks GameData, slot levels, PlayerPrefs and the tips on screen. Each test begins
 * with Harness.Load, which resets the host, the random seed and, unless told to keep them,
 * PlayerPrefs. LoadWith seeds saved values before a load so that offline time, speed-ups and
 * mission saves can be tested. The path constants name UI objects under the Canvas, and the
 * helpers read state straight from the singletons. Several tests end by requiring Host.Errors to
 * be empty.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests
{
    /// <summary>
    /// Each path ends in "/" so that a child name can be appended directly.
    /// </summary>
    const string Main = "Canvas/Panel/MainPanel(Clone)/";
    const string Row = "Canvas/Panel/ShopPanel(Clone)/shopCarItemRoot/shopCarItem(Clone)/";
    const string Task = "Canvas/Panel/TaskPanel(Clone)/";

    static GameData Data { get { return GameData.Instance; } }

    /// <summary>
    /// Gives the car level in every slot, in slot order, with 0 for an empty slot. Tests compare
    /// the first few entries to see where bought or merged cars landed.
    /// </summary>
    static int[] Levels()
    {
        return SlotPanel.Instance.slots.Select(s => s.carItemUI.carItem == null ? 0 : s.carItemUI.carItem.ID).ToArray();
    }

    static int Tips(string text)
    {
        // Only active Text objects are counted, so a tip shown twice counts 2 and a hidden one
        // counts 0.
        return GameObject.Find("Canvas/Panel/TipManager").GetComponentsInChildren<Text>(false).Count(t => t.text == text);
    }

    static string Ticks(double minutes)
    {
        // Negative minutes give a time in the past, so Ticks(-10) seeds a last-online time ten
        // minutes ago.
        return DateTime.Now.AddMinutes(minutes).Ticks.ToString();
    }

    // The Game scene over PlayerPrefs that hold only these string keys and values.
    static void LoadWith(params string[] kv)
    {
        // The first load sets up the prefs folder. The game's own startup may then write keys, so
        // they are cleared again here, and the second load keeps only the seeded pairs.
        Harness.Load();
        PlayerPrefs.DeleteAll();
        // kv holds key and value pairs, so its length must be even.
        for (int i = 0; i < kv.Length; i += 2)
        {
            PlayerPrefs.SetString(kv[i], kv[i + 1]);
        }
        Harness.Load("Game", keepPrefs: true);
    }

    [Fact]
    public void MainScreenShowsTotalsAndCoinEventsReachOpenPanels()
    {
        Harness.Load();
        string main = Harness.Run("show " + Main);
        // These are the totals after a fresh load; coins show as 1.00k for 1000.
        foreach (string s in new[] { "coinTxt: 1.00k", "diamondTxt: 10", "levelTxt: 1", "challengeTxt: 3" })
        {
            Assert.Contains(s, main);
        }
        // The second click on the shop button comes while the shop is already open and must not
        // create a second copy. The final click buys a level-1 car for 100 coins.
        Harness.Run("click " + Main + "ShopPanelBtn", "frames 15", "click " + Main + "ShopPanelBtn", "click " + Row + "canBuy");
        // The main panel's coin text updates while the shop is open, going from 1.00k to 900.
        Assert.Contains("coinTxt: 900", Harness.Run("show " + Main + "coinTxt"));
        Assert.Single(GameObject.Find("Canvas/Panel").GetComponentsInChildren<ShopPanel>(true));
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void ShopBuysIntoFreeSlotsAndRefusesWithoutMoney()
    {
        Harness.Load();
        // Max level 6 unlocks the diamond buy of level 5, as the price test shows.
        Data.maxCarLevel = 6;
        Data.diamondsNum = 16;
        Harness.Run("open ShopPanel", "frames 15", "click " + Row + "canBuy");
        Assert.Equal(900, Data.coinNum);
        // The two starting level-1 cars stay in place, and the bought one fills the third slot.
        Assert.Equal(new[] { 1, 1, 1, 0 }, Levels().Take(4));
        // The first diamond buy costs 15 (16 → 1) and puts a level-5 car in slot 4. The second buy
        // is refused with one tip.
        Harness.Run("click " + Row + "canBuy/diamondPriceBox/diamondPrice", "click " + Row + "canBuy/diamondPriceBox/diamondPrice");
        Assert.Equal(1, Data.diamondsNum);
        Assert.Equal(1, Tips("钻石不足"));
        Assert.Equal(5, Levels()[3]);
        // The free cars are meant to fill every slot left, so the coin buy that follows is refused
        // without charge.
        CarGameController.Instance.AddFreeCar(1, 8);
        Harness.Run("click " + Row + "canBuy");
        Assert.Equal(900, Data.coinNum);
        Assert.Equal(1, Tips("车位已满"));
        // 50 coins is below the 100 price. The shop is also closed and reopened to check that the
        // new panel refuses too.
        Data.coinNum = 50;
        Harness.Run("click Canvas/Panel/ShopPanel(Clone)/closeBtn", "frames 15", "open ShopPanel", "click " + Row + "canBuy");
        Assert.Equal(50, Data.coinNum);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void BoostCardsBuyInLevelOrderAndResort()
    {
        Harness.Load();
        // 1000 coins is below the first card's price, so the click only adds a tip.
        Data.coinNum = 1000;
        string card = "click Canvas/Panel/ShopPanel(Clone)/shopItemRoot/shopItemItem(Clone)/UnlockBtn";
        Harness.Run("open ShopPanel", card);
        Assert.Equal(1, Tips("金币不足"));
        Data.coinNum = 1e7;
        // The same path is clicked six times and always hits the first card in the list. The six
        // buys cost 4,075,000 in total.
        Harness.Run(card, card, card, card, card, card, "frames 15");
        Assert.Equal(1e7 - 4075000, Data.coinNum);
        Assert.Equal(1.5m, Data.coinSpeed);
        Assert.Equal(0.05f, BuyCarManager.Instance.discount);
        string shop = Harness.Run("show Canvas/Panel/ShopPanel(Clone)");
        // The 5% discount drops the level-1 coin price from 100 to 95.
        Assert.Contains("canBuy/coinPriceBox/coinPrice: 95", shop);
        Assert.Contains("recducePriceBox/recducePrice: 5%", shop);
        Transform root = GameObject.Find("Canvas/Panel/ShopPanel(Clone)/shopItemRoot").transform;
        // After the re-sort the next card of the discount kind leads the list. The discount card
        // that was bought now sits last, at index 9.
        Assert.Equal("打折卡等级2", root.GetChild(0).GetComponent<ShopItemItem>().cardName.text);
        Assert.Equal("增益卡等级5", root.GetChild(8).GetComponent<ShopItemItem>().cardName.text);
        Assert.Equal("打折卡等级1", root.GetChild(9).GetComponent<ShopItemItem>().cardName.text);
    }

    [Fact]
    public void UpgradeNewCarAndLuckyMerge()
    {
        Harness.Load();
        Data.diamondsNum = 4;
        // With 4 level-1 buys saved, the next buy is the fifth. That buy opens UpgradeCarPanel,
        // which offers a level-3 car.
        PlayerPrefs.SetInt("CarBuyCount1", 4);
        Harness.Run("open ShopPanel", "frames 15", "click " + Row + "canBuy", "frames 15");
        Assert.Contains("CarNameTxt2: Lv.3", Harness.Run("show Canvas/Panel/UpgradeCarPanel(Clone)"));
        Harness.Run("click Canvas/Panel/UpgradeCarPanel(Clone)/freeBtn", "frames 15");
        // The free upgrade turns the newly bought third car into level 3.
        Assert.Equal(new[] { 1, 1, 3 }, Levels().Take(3));
        Image arrow = ((UpgradeCarPanel)UIManager.Instance.GetPanel(PanelType.UpgradeCarPanel)).arrorImage;
        Harness.Run("open UpgradeCarPanel", "frames 15");
        // DOTween.Kill returns how many tweens it stopped. A result of 1 shows that reopening the
        // panel did not stack a second arrow tween.
        Assert.Equal(1, DG.Tweening.DOTween.Kill(arrow.transform));
        string car = Harness.Run("show Canvas/Panel/NewCarPanel(Clone)");
        Assert.Contains("CarNameTxt: Lv.3", car);
        Assert.Contains("diamondReward: 5", car);
        Harness.Run("click Canvas/Panel/NewCarPanel(Clone)/freeBtn", "frames 15");
        // 14 = 4 + 2 × 5, that is, twice the reward of 5 shown on the panel.
        Assert.Equal(14, Data.diamondsNum);
        // Seed 14 makes this merge of slots 0 and 1 a lucky one. Two level-1 cars become a level-3
        // car instead of level 2, and CritPanel shows Lv2 → Lv3.
        UnityEngine.Random.InitState(14);
        Harness.Run("click " + Main + "SlotPanel/slotRoot/Slot0", "click " + Main + "SlotPanel/slotRoot/Slot1");
        Assert.Equal(new[] { 0, 3, 3 }, Levels().Take(3));
        string crit = Harness.Run("frames 15", "show Canvas/Panel/CritPanel(Clone)");
        Assert.Contains("nowTxt: Lv2", crit);
        Assert.Contains("targetTxt: Lv3", crit);
        Harness.Run("click Canvas/Panel/CritPanel(Clone)/panelBg/panel/GetBtn", "frames 15");
        // After the claim, the panel's inner object is no longer found.
        Assert.Null(GameObject.Find("Canvas/Panel/CritPanel(Clone)/panelBg"));
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void WithAdsOffUpgradeSpeedUpAndGiftChargeDiamonds()
    {
        Harness.Load();
        // adOpen is a static shared by all tests, so the finally block restores it even when an
        // assertion fails.
        TJCfg.adOpen = false;
        try
        {
            Data.diamondsNum = 2;
            PlayerPrefs.SetInt("CarBuyCount1", 4);
            // With ads off, the reward button charges diamonds, and 2 is not enough.
            Harness.Run("open ShopPanel", "frames 15", "click " + Row + "canBuy", "frames 15", "click Canvas/Panel/UpgradeCarPanel(Clone)/rewardBtn");
            Assert.Equal(1, Tips("钻石不足"));
            Data.diamondsNum = 16;
            Harness.Run("click Canvas/Panel/UpgradeCarPanel(Clone)/rewardBtn", "frames 15");
            Assert.Equal(new[] { 1, 1, 3 }, Levels().Take(3));
            double coins = Data.coinNum;
            Harness.Run("open UpSpeedPanel", "click Canvas/Panel/UpSpeedPanel(Clone)/rewardBtn", "click " + Main + "awardRoot/AirBagBtn", "click Canvas/Panel/AirBagPanel(Clone)/rewardBtn");
            // Together these commands add (1 + 1 + 4) × 1800 = 10800 coins, and the diamonds end
            // at 0.
            Assert.Equal(coins + (1 + 1 + 4) * 1800, Data.coinNum);
            Assert.Equal(0, Data.diamondsNum);
            Assert.True(PlayerPrefs.HasKey("up5RateSpeedTarget"));
            // A second speed-up with no diamonds left gives the second tip.
            Harness.Run("click Canvas/Panel/UpSpeedPanel(Clone)/rewardBtn");
            Assert.Equal(2, Tips("钻石不足"));
        }
        finally
        {
            TJCfg.adOpen = true;
        }
    }

    [Fact]
    public void IdleIncomeOfflineSpeedUpAndTimeProps()
    {
        // The seeded save is ten minutes offline, a speed-up with 15 minutes left and 60 diamonds.
        // The 55 frames let the offline panel appear.
        LoadWith("lastOnlineTime", Ticks(-10), "up2RateSpeedTarget", Ticks(15), "diamondsNum", "60");
        Assert.Contains("rewardText: 1.20k", Harness.Run("frames 55", "show Canvas/Panel/OfflineRewardPanel(Clone)"));
        double coins = Data.coinNum;
        Harness.Run("click Canvas/Panel/OfflineRewardPanel(Clone)/rewardBtn", "frames 15");
        Assert.Equal(coins + 1200, Data.coinNum);
        const string claim = "Canvas/Panel/OfflineRewardPanel(Clone)/rewardBtn";
        // When reopened, the claim button is still absent after 5 frames and present after 50
        // more.
        Harness.Run("open OfflineRewardPanel", "frames 5");
        Assert.Null(GameObject.Find(claim));
        Harness.Run("frames 50");
        Assert.NotNull(GameObject.Find(claim));
        Harness.Run("click " + claim, "frames 15");
        string up = Harness.Run("open UpSpeedPanel", "frames 15", "show Canvas/Panel/UpSpeedPanel(Clone)");
        // About fifteen minutes were seeded, so the remaining time reads 14:5x.
        Assert.Contains("timeText: 14:5", up);
        Assert.Contains("Get30: 3.60k", up);
        coins = Data.coinNum;
        Harness.Run("click Canvas/Panel/UpSpeedPanel(Clone)/doubleBtn", "click Canvas/Panel/UpSpeedPanel(Clone)/closeBtn");
        // The double button pays exactly the 3.60k shown on Get30.
        Assert.Equal(coins + 3600, Data.coinNum);
        Assert.Contains("rewardCoinTxt3: 345.60k", Harness.Run("open TimePropPanel", "frames 15", "show Canvas/Panel/TimePropPanel(Clone)"));
        coins = Data.coinNum;
        Harness.Run("click Canvas/Panel/TimePropPanel(Clone)/panel/BuyBtn1", "click Canvas/Panel/TimePropPanel(Clone)/panel/BuyBtn2");
        // Both buys together add 28800 coins. The diamonds end at 5, and one of the buys shows the
        // shortage tip.
        Assert.Equal(coins + 28800, Data.coinNum);
        Assert.Equal(5, Data.diamondsNum);
        Assert.Equal(1, Tips("钻石不足"));
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void GiftsGrantCarsOrSpeedAndInfoPanelsCloseWithBanner()
    {
        Harness.Load();
        Data.diamondsNum = 2;
        Harness.Run("click " + Main + "awardRoot/AirBagBtn", "frames 15");
        AirBagPanel bag = GameObject.Find("Canvas/Panel/AirBagPanel(Clone)").GetComponent<AirBagPanel>();
        Harness.Run("click Canvas/Panel/AirBagPanel(Clone)/freeBtn", "frames 15");
        // The gift is random, so each check ties an outcome to the drawn gift in both directions.
        // Level-4 cars in slots 2 and 3 appear only for CarX4, and the speed-up key exists only
        // for SpeedUpX5.
        Assert.Equal(bag.lotteryGift == LotteryPanel.LotteryGift.CarX4, Levels()[2] == 4 && Levels()[3] == 4);
        Assert.Equal(bag.lotteryGift == LotteryPanel.LotteryGift.SpeedUpX5, PlayerPrefs.HasKey("up5RateSpeedTarget"));
        Assert.Null(GameObject.Find(Main + "awardRoot"));
        // Within 61 seconds the gift button has come back.
        Harness.Run("wait 61");
        Assert.NotNull(GameObject.Find(Main + "awardRoot/AirBagBtn"));
        Harness.Run("click " + Main + "SuperAirBagBtn", "click Canvas/Panel/SuperAirBag(Clone)/freeBtn", "frames 15");
        Assert.Contains(6, Levels());
        Harness.Run("click " + Main + "CurrencyPanelBtn", "click " + Main + "FastSpeedPanelBtn", "click Canvas/Panel/CurrencyPanel(Clone)/closeBtn", "click Canvas/Panel/FastSpeedPanel(Clone)/closeBtn");
        Assert.Null(GameObject.Find("Canvas/Panel/FastSpeedPanel(Clone)"));
        // Skip(1) drops the oldest of the last four SDK calls. The remaining three are one banner
        // show and then one removal for each of the two panels closed.
        Assert.Equal(new[] { "TJAds.ShowBanner BottomCentPlus", "TJAds.RemoveBanner", "TJAds.RemoveBanner" }, SdkStandIn.Calls.TakeLast(4).Skip(1));
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void TaskClaimedOncePaysAndMovesLast()
    {
        Harness.Load();
        // The eight free level-1 cars fill slots 0 to 9 with the starting ones, so the loop makes
        // five merges of pairs.
        CarGameController.Instance.AddFreeCar(1, 8);
        Harness.Run("click " + Main + "TaskPanelBtn", "frames 15");
        for (int i = 0; i < 10; i += 2)
        {
            Harness.Run("click " + Main + "SlotPanel/slotRoot/Slot" + i, "click " + Main + "SlotPanel/slotRoot/Slot" + (i + 1));
        }
        Assert.Contains("grogressTxt: (5/5)", Harness.Run("show " + Task + "taskContent"));
        Assert.NotNull(GameObject.Find(Main + "taskTip"));
        double coins = Data.coinNum;
        // The reward is clicked twice but paid once, 2500 coins.
        Harness.Run("click " + Task + "taskContent/missionItem(Clone)/GetBtnObj", "click " + Task + "taskContent/missionItem(Clone)/GetBtnObj");
        Assert.Equal(coins + 2500, Data.coinNum);
        Transform content = GameObject.Find(Task + "taskContent").transform;
        // Task 1, once claimed, moves to the end of the list.
        Assert.Equal(1, content.GetChild(content.childCount - 1).GetComponent<MissionItem>().missionData.ID);
        Assert.Null(GameObject.Find(Main + "taskTip"));
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void GameDataSurvivesSceneReload()
    {
        Harness.Load();
        // The reload must read back every change made here, so they have to reach PlayerPrefs
        // before Harness.Load.
        Data.diamondsNum = 7;
        Data.maxCarLevel = 4;
        Harness.Run("open ShopPanel", "frames 15", "click " + Row + "canBuy");
        Harness.Load("Game", keepPrefs: true);
        Assert.Equal(900, Data.coinNum);
        Assert.Equal(7, Data.diamondsNum);
        Assert.Equal(4, Data.maxCarLevel);
        Assert.Equal(new[] { 1, 1, 1, 0 }, Levels().Take(4));
        Assert.Contains("diamondTxt: 7", Harness.Run("show " + Main));
    }

    [Fact]
    public void WithNoAdEveryAdButtonGrantsNothing()
    {
        Harness.Load();
        // With no ad, every ad button must grant nothing. Five no-ad tips are expected for this
        // sequence.
        SdkStandIn.AdAvailable = false;
        Data.maxCarLevel = 6;
        Data.diamondsNum = 2;
        PlayerPrefs.SetInt("CarBuyCount1", 4);
        Harness.Run("open ShopPanel", "click " + Row + "adBuy", "click " + Row + "canBuy", "click Canvas/Panel/UpgradeCarPanel(Clone)/freeBtn");
        CarGameController.Instance.AddFreeCar(7, 1);
        double coins = Data.coinNum;
        Harness.Run("click Canvas/Panel/NewCarPanel(Clone)/freeBtn", "open UpSpeedPanel", "click Canvas/Panel/UpSpeedPanel(Clone)/doubleBtn",
            "click " + Main + "awardRoot/AirBagBtn", "click Canvas/Panel/AirBagPanel(Clone)/freeBtn", "open SuperAirBag", "click Canvas/Panel/SuperAirBag(Clone)/freeBtn", "frames 15");
        // Only the coin buy (third slot) and the free level-7 car (fourth slot) appear; the ad buy
        // added no car.
        Assert.Equal(new[] { 1, 1, 1, 7, 0 }, Levels().Take(5));
        Assert.Equal(2, Data.diamondsNum);
        Assert.Equal(coins, Data.coinNum);
        Assert.Equal(5, Tips("暂无广告"));
        // Without an ad, SuperAirBag closes while AirBagPanel stays open.
        Assert.Null(GameObject.Find("Canvas/Panel/SuperAirBag(Clone)"));
        Assert.NotNull(GameObject.Find("Canvas/Panel/AirBagPanel(Clone)"));
    }

    [Theory]
    [InlineData(true, 2400)]
    [InlineData(false, 0)]
    public void OfflineDoubleNeedsAnAd(bool ad, double gain)
    {
        LoadWith("lastOnlineTime", Ticks(-10));
        SdkStandIn.AdAvailable = ad;
        double coins = Data.coinNum;
        // No frames run before the check, so the doubled grant must happen within the click
        // itself.
        Harness.Run("click Canvas/Panel/OfflineRewardPanel(Clone)/doubleBtn");
        Assert.Equal(coins + gain, Data.coinNum);
        Assert.Equal(ad ? 0 : 1, Tips("暂无广告"));
    }

    [Fact]
    public void BuyCarManagerStatesAndPrices()
    {
        Harness.Load();
        BuyCarManager buy = BuyCarManager.Instance;
        Data.maxCarLevel = 6;
        // Levels 1 to 7 with max level 6 give three coin buys, one ad buy, two diamond buys, and
        // then locked.
        Assert.Equal("coin coin coin ad diamon diamon locked", string.Join(" ", Enumerable.Range(1, 7).Select(l => buy.GetCanBuyState(l))));
        TJCfg.adOpen = false;
        // With ads off, the ad tier becomes a diamond buy.
        Assert.Equal(BuyCarManager.CanBuyState.diamon, buy.GetCanBuyState(4));
        TJCfg.adOpen = true;
        Data.maxCarLevel = 1;
        Assert.Equal(BuyCarManager.CanBuyState.coin, buy.GetCanBuyState(1));
        // With max level 1, level 2 is already locked.
        Assert.Equal(BuyCarManager.CanBuyState.locked, buy.GetCanBuyState(2));
        Assert.Equal(400, buy.getCarCoinPrice(3));
        PlayerPrefs.SetInt("CarBuyCount3", 2);
        // The price grows with the saved buy count: level 3 costs 400 with no buys and 457 after
        // two.
        Assert.Equal(457, buy.getCarCoinPrice(3));
        buy.discount = 0.1f;
        // A 0.1 discount turns 100 into 90.
        Assert.Equal(90, buy.getCarCoinPrice(1));
        Assert.Equal(15, buy.getCarDiamondPrice(5));
        // CheckUpgradeCar gives -1 with 2 buys of level 3, 2 with 5 buys, and -1 for level 50 even
        // with 5 buys.
        Assert.Equal(-1, buy.CheckUpgradeCar(3));
        PlayerPrefs.SetInt("CarBuyCount3", 5);
        Assert.Equal(2, buy.CheckUpgradeCar(3));
        PlayerPrefs.SetInt("CarBuyCount50", 5);
        Assert.Equal(-1, buy.CheckUpgradeCar(50));
    }

    [Fact]
    public void MissionProgressUnlocksAndDailyReset()
    {
        // An old stamp in missionDataSingle makes startup reset progress, so missionData1 reads
        // 0-0-0 right after the load.
        LoadWith("missionData1", "5-1-1", "missionDataSingle", "2000,1,1");
        Assert.Equal("0-0-0", PlayerPrefs.GetString("missionData1"));
        CarGameController.EventDispatcher.DispatchEvent<int>("event_updatemission", 2);
        CarGameController.EventDispatcher.DispatchEvent<int>("event_updatemission", 3);
        // After one event for 3 the tip is still absent. After two more, it shows once the panel
        // is open.
        Assert.Null(GameObject.Find(Main + "taskTip"));
        CarGameController.EventDispatcher.DispatchEvent<int>("event_updatemission", 3);
        CarGameController.EventDispatcher.DispatchEvent<int>("event_updatemission", 3);
        Harness.Run("open TaskPanel", "frames 15");
        MissionItem first = GameObject.Find(Task + "achieveContent").transform.GetChild(0).GetComponent<MissionItem>();
        Assert.Equal(101, first.missionData.ID);
        Assert.Equal("2-1-0", first.saveData);
        Assert.NotNull(GameObject.Find(Main + "taskTip"));
        Harness.Load("Game", keepPrefs: true);
        // The second load does not reset again: missionData2 keeps its one event, shown as 1/3.
        Assert.Equal("1-0-0", PlayerPrefs.GetString("missionData2"));
        Assert.Contains("grogressTxt: (1/3)", Harness.Run("open TaskPanel", "show " + Task + "taskContent"));
    }
}
