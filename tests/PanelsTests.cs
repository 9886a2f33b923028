/*
 * Drives the car game's menu panels through Harness. Each panel is opened by clicking a MainPanel
 * button, frames are run so it can appear, and then shown text, PlayerPrefs and component fields
 * are checked. LoadWith starts the game from chosen PlayerPrefs: it loads, lets the callback write
 * prefs, saves them and reloads with prefs kept. Tips reads the TipManager's shown text. Static
 * config that a test changes is restored in a finally block.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PanelsTests
{
    const string Main = "Canvas/Panel/MainPanel(Clone)/";
    const string Test = "Canvas/Panel/GameTestSetting/";

    /// <summary>
    /// The first Load gives a fresh game whose prefs the callback then changes. The second Load
    /// passes true for keeping prefs, so the game starts from the written values.
    /// </summary>
    static void LoadWith(Action prefs)
    {
        Harness.Load();
        prefs();
        PlayerPrefs.Save();
        Harness.Load("Game", true);
    }

    static string Tips()
    {
        return Harness.Run("show Canvas/Panel/TipManager");
    }

    /// <summary>
    /// With maxCarLevel 5, dragging from x 900 to x 200 snaps the list to a car shown as Lv.3, with
    /// no unlock hint. Items 0–4 are drawn white and item 5 black, because items above the max
    /// level are dark. Selecting stores currentCarId 2 while the preview shows CarItem 3, so the
    /// stored id is one below the table ID. The preview also turns, lights the front light and
    /// shows one smoke.
    /// </summary>
    [Fact]
    public void SelectCarSnapsToDraggedCarAndUsesIt()
    {
        LoadWith(() => PlayerPrefs.SetInt("maxCarLevel", 5));
        const string p = "Canvas/Panel/SelectCarPanel(Clone)";
        Harness.Run("click " + Main + "SelectCarPanelBtn", "frames 15", "mouse down 900 300", "mouse move 200 300", "mouse up 200 300", "frames 20");
        string shown = Harness.Run("show " + p);
        Assert.Contains("Lv.3", shown);
        Assert.DoesNotContain("合成更高等级的车解锁", shown);
        SelectCarPanel panel = GameObject.Find(p).GetComponent<SelectCarPanel>();
        Assert.Equal(50, panel.itemList.Count);
        Assert.Equal(Color.white, panel.itemList[4].Img.color);
        Assert.Equal(Color.black, panel.itemList[5].Img.color);
        Harness.Run("click " + p + "/selectBtn", "frames 60");
        Assert.Equal(2, PlayerPrefs.GetInt("currentCarId", 0));
        Transform cam = CarGameController.Instance.previewCam.transform;
        Assert.Equal(Table<CarItem>.Find(3).Name, cam.GetChild(0).name);
        Assert.NotEqual(0f, cam.eulerAngles.y);
        Assert.True(CarGameController.Instance.previewCam.frontLight1.gameObject.activeInHierarchy);
        Assert.Single(CarGameController.Instance.previewCam.carPreSmokes);
        Assert.Empty(Host.Errors);
    }

    /// <summary>
    /// The flag runs the opposite way to its name: sound off sets SoundOpen to 1 and saves a volume
    /// of 0, and sound on sets it to 0 and saves 1. The -1 default shows that the volume key was
    /// written.
    /// </summary>
    [Fact]
    public void SettingsTogglesSoundAndSavesVolume()
    {
        Harness.Load();
        const string p = "Canvas/Panel/SettingPanel(Clone)";
        Harness.Run("click " + Main + "SettingPanelBtn", "frames 15", "click " + p + "/changeSound", "frames 15");
        Assert.Contains("声音已关闭", Harness.Run("show " + p));
        Assert.Equal(1, GameData.SoundOpen);
        Assert.Equal(0f, PlayerPrefs.GetFloat("SoundVolume", -1f));
        Harness.Run("click " + p + "/changeSound", "frames 15");
        Assert.DoesNotContain("声音已关闭", Harness.Run("show " + p));
        Assert.Equal(0, GameData.SoundOpen);
        Assert.Equal(1f, PlayerPrefs.GetFloat("SoundVolume", -1f));
        Assert.Empty(Host.Errors);
    }

    /// <summary>
    /// A free lottery count of 0 with its restore time one minute in the past is refilled to 3 on
    /// load, which shows the lottery dot. maxCarLevel 4 shows the shop dot.
    /// </summary>
    [Fact]
    public void RedDotsShowRefilledLotteryAndAdBuyableCar()
    {
        LoadWith(() =>
        {
            PlayerPrefs.SetInt("maxCarLevel", 4);
            PlayerPrefs.SetInt("freeLotteryCount", 0);
            PlayerPrefs.SetString("restorefreeTime", DateTime.Now.AddMinutes(-1).Ticks.ToString());
        });
        string shown = Harness.Run("show " + Main);
        Assert.Contains("shopPoint/dot", shown);
        Assert.Contains("lotteryPoint/dot", shown);
        Assert.Equal(3, PlayerPrefs.GetInt("freeLotteryCount", 0));
        Assert.Empty(Host.Errors);
    }

    /// <summary>
    /// The test button is inactive unless TJCfg.testPrice is 1, which takes effect on the next
    /// Load. Each wait of 1.1 s comes before the next action. Confirming with empty inputs shows an
    /// invalid-parameter tip. Diamonds 99 and level 7 reach the MainPanel texts. After another 1.1
    /// s the tip text is empty again.
    /// </summary>
    [Fact]
    public void TestSettingsShowOnlyWithTestPriceAndSetValues()
    {
        Harness.Load();
        Assert.Contains("no active object", Harness.Run("wait 1.1", "click " + Test + "TestSettingBtn"));
        TJCfg.testPrice = 1;
        try
        {
            Harness.Load();
            Harness.Run("wait 1.1", "click " + Test + "TestSettingBtn", "click " + Test + "testSettingPanel/okBtn", "frames 2");
            Assert.Contains("非法参数设置", Tips());
            Harness.Run("wait 1.1", "type " + Test + "testSettingPanel/diamondInput 99", "type " + Test + "testSettingPanel/maxLevelInput 7", "click " + Test + "testSettingPanel/okBtn", "frames 2");
            Assert.Contains("设置成功", Tips());
            string shown = Harness.Run("show " + Main);
            Assert.Contains("levelTxt: 7", shown);
            Assert.Contains("diamondTxt: 99", shown);
            Harness.Run("wait 1.1");
            Assert.Equal("", Tips());
            Assert.Empty(Host.Errors);
        }
        finally
        {
            TJCfg.testPrice = 0;
        }
    }

    /// <summary>
    /// OkBtnClick clamps each input: 5e20 coins become 1e19, while 12 is kept. A max car of 0
    /// becomes 1 and 80 becomes 50. Level 4500 becomes 3000 and -3 becomes 1.
    /// </summary>
    [Theory]
    [InlineData("5e20", "0", "4500", 1e19, 1, 3000)]
    [InlineData("12", "80", "-3", 12, 50, 1)]
    public void TestSettingsClampValues(string coin, string car, string level, double coins, int maxCar, int levelId)
    {
        Harness.Load();
        GameTestSetting test = GameObject.Find("Canvas/Panel/GameTestSetting").GetComponent<GameTestSetting>();
        test.coinInput.text = coin;
        test.maxCarInput.text = car;
        test.maxLevelInput.text = level;
        test.OkBtnClick();
        Assert.Equal(coins, GameData.Instance.coinNum);
        Assert.Equal(maxCar, GameData.Instance.maxCarLevel);
        Assert.Equal(levelId, GameData.Instance.currentLevelID);
    }

    /// <summary>
    /// Three rerolls record two interstitial ads, and the offered car is above maxCarLevel. A free
    /// try with an ad switches to that car and sets IsChangeSkin. With no ad, a tip is shown and
    /// IsChangeSkin is cleared.
    /// </summary>
    [Fact]
    public void TryCarRerollsHigherCarsAndTriesOneByAd()
    {
        Harness.Load();
        const string p = "Canvas/Panel/TryCarPanel(Clone)/panelBg/panel/";
        Harness.Run("click " + Main + "TryCarPanelBtn", "frames 15", "click " + p + "ChangeBtn", "click " + p + "ChangeBtn", "click " + p + "ChangeBtn");
        Assert.Equal(2, SdkStandIn.Calls.Count(c => c == "TJAds.ShowNormal"));
        CarItem car = GameController.Instance.currentCar;
        Assert.True(car.ID > GameData.Instance.maxCarLevel);
        Harness.Run("click " + p + "FreeBtn", "frames 15");
        Assert.Equal(car.ID, CarGameController.Instance.currentCarId);
        Assert.True(GameController.Instance.IsChangeSkin);
        SdkStandIn.AdAvailable = false;
        Harness.Run("click " + Main + "TryCarPanelBtn", "frames 15", "click " + p + "FreeBtn", "frames 2");
        Assert.Contains("暂无广告", Tips());
        Assert.False(GameController.Instance.IsChangeSkin);
        Assert.Empty(Host.Errors);
    }

    /// <summary>
    /// On the "haoyou" channel, three rerolls record no interstitial.
    /// </summary>
    [Theory]
    [InlineData("haoyou", 0)]
    public void TryCarInterstitialFollowsChannel(string channel, int ads)
    {
        Harness.Load();
        TJApp.channel = channel;
        try
        {
            Harness.Run("click " + Main + "TryCarPanelBtn", "frames 15");
            for (int i = 0; i < 3; i++)
            {
                Harness.Run("click Canvas/Panel/TryCarPanel(Clone)/panelBg/panel/ChangeBtn");
            }
            Assert.Equal(ads, SdkStandIn.Calls.Count(c => c == "TJAds.ShowNormal"));
        }
        finally
        {
            TJApp.channel = "default";
        }
    }

    /// <summary>
    /// AddSpeed brings the speed to 2 within 60 frames. Over the next 40 frames the zhizhen
    /// pointer's z rotation passes 1 degree at least once. StopSpeed(100) invokes its callback
    /// exactly once within 400 frames, and the wheel comes to rest between 195 and 235 degrees.
    /// </summary>
    [Fact]
    public void WheelSpinsUpStopsNearDegreeAndWobblesPointer()
    {
        Harness.Load();
        RotateSelfPro wheel = GameObject.Find("Canvas/Panel/RotateSelfPro").GetComponent<RotateSelfPro>();
        Harness.Run("send Canvas/Panel/RotateSelfPro AddSpeed", "frames 60");
        Assert.Equal(2f, wheel.speed, 2);
        bool wobbled = false;
        for (int i = 0; i < 40; i++)
        {
            Harness.Run("frames 1");
            wobbled |= wheel.zhizhen.eulerAngles.z > 1f;
        }
        Assert.True(wobbled);
        int calls = 0;
        wheel.StopSpeed(100, () => calls++);
        Harness.Run("frames 400");
        Assert.Equal(1, calls);
        Assert.InRange(wheel.transform.eulerAngles.z, 195f, 235f);
        Assert.Empty(Host.Errors);
    }
}
