/*
 * Plays whole races: it starts story, multiplayer or challenge runs from MainPanel, steers with
 * Drive, and uses RunUntil to step until a condition holds. It then checks result panels, GameData
 * progress and rewards. Map always reads the current MapCreater from CarGameController. Drive and
 * RunUntil return the Harness output they collected, and the endless-race test searches that
 * output for pickup messages.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class RaceTests
{
    const string Main = "Canvas/Panel/MainPanel(Clone)/";

    static MapCreater Map { get { return CarGameController.Instance.mapCreater; } }

    // Taps (as a player would) when the car is speed x carContrl before each next corner's centre line.
    static string Drive(int corners)
    {
        CarController car = Map.car;
        string log = "";
        for (int k = 1; k <= corners && k < Map.roadCornerList.Count; k++)
        {
            RoadCorner c = Map.roadCornerList[k];
            // lead is the distance the car covers at max speed over carContrl. For a type-0
            // corner, the car travels toward +x and the centre is insidePoint.x plus half the road
            // width. Otherwise it travels toward -z and the centre is insidePoint.z minus half the
            // width. Example: insidePoint.x = 10, roadWidth = 4 and lead = 3 give a centre of 12,
            // so frames run until x reaches 9.
            float lead = car.roadMaxSpeed * car.carContrl, centre = c.turnCornerType == 0 ? c.insidePoint.x + c.roadWidth / 2 : c.insidePoint.z - c.roadWidth / 2;
            // The 1000-frame cap per corner ends the wait if the car never gets there. Corner 0 is
            // skipped because k starts at 1.
            for (int f = 0; f < 1000 && (c.turnCornerType == 0 ? car.transform.position.x < centre - lead : car.transform.position.z > centre + lead); f++)
            {
                log += Harness.Run("frames 1");
            }
            log += Harness.Run("mouse down 0 0", "mouse up 0 0");
        }
        return log;
    }

    /// <summary>
    /// Steps at most 2000 frames and does not assert itself; callers check the outcome afterwards.
    /// </summary>
    static string RunUntil(Func<bool> done)
    {
        string log = "";
        for (int f = 0; f < 2000 && !done(); f++)
        {
            log += Harness.Run("frames 1");
        }
        return log;
    }

    /// <summary>
    /// Sixty frames after Story, the countdown reads 2, and 65 more frames let it finish. A win
    /// shows x5 diamonds and advances currentLevelID to 2. The triple button leads to 25 diamonds
    /// on MainPanel. A second win advances to level 3 and returns to MENU with a time scale of 1.
    /// </summary>
    [Fact]
    public void StoryRaceWinPaysRowDiamondsTriplesByAdAndTheNextRaceWins()
    {
        Harness.Load();
        Assert.Contains("TimerTxt: 2", Harness.Run("frames 2", "click " + Main + "StoryBtn", "frames 60", "show Canvas/Panel/GamePanel(Clone)"));
        Harness.Run("frames 65");
        Drive(99);
        RunUntil(() => Map.car.isFinish);
        string shown = Harness.Run("frames 80", "show Canvas/Panel/ResultPanel(Clone)");
        Assert.Contains("victoryImg/Text: 胜利", shown);
        Assert.Contains("rewardDiamondTxt: x5", shown);
        Assert.Equal(2, GameData.Instance.currentLevelID);
        Assert.Contains("diamondTxt: 25", Harness.Run("click Canvas/Panel/ResultPanel(Clone)/tripleBtn", "frames 60", "show " + Main));
        Harness.Run("click " + Main + "StoryBtn", "frames 125");
        Drive(99);
        RunUntil(() => Map.car.isFinish);
        Assert.Contains("victoryImg/Text: 胜利", Harness.Run("frames 80", "show Canvas/Panel/ResultPanel(Clone)"));
        Assert.Equal(3, GameData.Instance.currentLevelID);
        Assert.Equal(GameController.GameState.MENU, GameController.gameState);
        Assert.Equal(1f, Time.timeScale);
        Assert.Empty(Host.Errors);
    }

    [Theory]
    [InlineData(1, 'D')]
    public void MultiplayerAiCarsDriveAndResultShowsRank(int level, char aiLevel)
    {
        Harness.Load();
        GameData.Instance.currentMultLevelID = level;
        Harness.Run("frames 2", "click " + Main + "MultiBtn", "frames 125");
        // An AI car knocked off the road before the first corner is put back and races on.
        Map.aiCars[0].transform.position += Vector3.forward * 20;
        Drive(99);
        RunUntil(() => Map.car.isFinish);
        // The player's rank is 1 plus the number of AI cars already finished when the player
        // finishes.
        int rank = 1 + Map.aiCars.Count(a => a.isFinish);
        RunUntil(() => Map.aiCars.All(a => a.isFinish));
        Assert.All(Map.aiCars, a => Assert.Equal(aiLevel, a.AILevel));
        Assert.All(Map.aiCars, a => Assert.Equal(Map.roadCornerList.Count, a.roadCornerIndex));
        string shown = Harness.Run("frames 80", "show Canvas/Panel/MultiResultPanel(Clone)");
        Assert.Contains("resultTxt: 第 " + rank + " 名", shown);
        Assert.Contains("rewardDiamondTxt: x5", shown);
        Assert.Equal(level + 1, GameData.Instance.currentMultLevelID);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void EndlessPicksCoinsKeepsThreeSegmentsAheadAndShowsResult()
    {
        Harness.Load();
        // Drive(6) through the endless map keeps four segments, with the car between segments 1
        // and 0 on z. The challenge count after starting is 2.
        GameData.Instance.coinSpeed = 3;
        string log = Harness.Run("frames 2", "click " + Main + "ChallengeBtn", "frames 125") + Drive(6);
        EndLessMapCreater endless = EndLessMapCreater.Instance;
        float z = Map.car.transform.position.z;
        Assert.Equal(4, endless.mapRoot.Count);
        Assert.InRange(z, endless.mapRoot[1].transform.position.z, endless.mapRoot[0].transform.position.z);
        Assert.Equal(2, GameData.Instance.challengTimes);
        log += RunUntil(() => GameObject.Find("ClgResultPanel(Clone)") != null);
        // Each pickup writes a trigger message to the log. Each coin counts 150, so getCoin must
        // equal 150 times the coin messages, and the shown text uses the same FormatNum rounding.
        int coins = Regex.Matches(log, "赛车触发器：Coin").Count, diamonds = Regex.Matches(log, "赛车触发器：Diamond").Count;
        Assert.True(coins > 10);
        Assert.Equal(150m * coins, endless.getCoin);
        Assert.Equal(diamonds, endless.getDiamond);
        string shown = Harness.Run("show Canvas/Panel/ClgResultPanel(Clone)");
        Assert.Contains("coinTxt: " + MyExtension.FormatNum(150m * coins, 2), shown);
        Assert.Contains("diamondTxt: " + diamonds, shown);
        float length = GameData.Instance.roadLength;
        Assert.True(length > 200);
        Assert.Contains("lengthTxt: " + MyExtension.DistanceToString(length), shown);
        Assert.Empty(Host.Errors);
    }

    /// <summary>
    /// Level 2 loads the road_2 texture and a camera colour that the box material copies.
    /// ChangeEnvironment(3) blends over time: after 25 frames the box colour differs from the
    /// camera, and by 55 it has reached its target. LoadEnvironment(99) still picks colours from
    /// the camColor and roadColor lists.
    /// </summary>
    [Fact]
    public void ColorHelperLoadsChangesAndRandomisesSchemes()
    {
        Harness.Load();
        GameData.Instance.currentLevelID = 2;
        Harness.Run("frames 2", "click " + Main + "StoryBtn", "frames 1");
        ColorHelper colors = Map.colorHelper;
        Assert.Equal("road_2", colors.m_roadMat.mainTexture.name);
        Assert.Equal(new Color(1f, 200 / 255f, 150 / 255f), colors.m_camera.backgroundColor);
        Assert.Equal(colors.m_camera.backgroundColor, colors.m_boxMat.color);
        colors.ChangeEnvironment(3);
        Harness.Run("frames 25");
        Assert.NotEqual(colors.m_camera.backgroundColor, colors.m_boxMat.color);
        Harness.Run("frames 30");
        Assert.Equal(new Color(190 / 255f, 230 / 255f, 190 / 255f), colors.m_boxMat.color);
        colors.LoadEnvironment(99);
        Assert.Contains(colors.m_camera.backgroundColor, colors.camColor);
        Assert.Contains(colors.m_roadMat.color, colors.roadColor);
        Assert.Empty(Host.Errors);
    }

    /// <summary>
    /// Once the car dies, the continue offer stays up for 140 frames without any result panel.
    /// Clicking continue sets continueTimes to 1 and the time scale to 1. With an ad the car is
    /// back and the timer restarts at 3; without one, a tip and the multiplayer fail text appear.
    /// </summary>
    [Theory]
    [InlineData("StoryBtn", true)]
    [InlineData("MultiBtn", false)]
    public void ContinueOfferLastsThreeSecondsThenResumesByAdOrEnds(string race, bool ad)
    {
        Harness.Load();
        SdkStandIn.AdAvailable = ad;
        Harness.Run("frames 2", "click " + Main + race);
        RunUntil(() => Map.car.isDie);
        Assert.Contains("continueBtn/Text: 继续游戏", Harness.Run("frames 1", "show Canvas/Panel/GamePanel(Clone)"));
        Harness.Run("frames 140");
        Assert.Null(GameObject.Find("ResultPanel(Clone)"));
        Assert.Null(GameObject.Find("MultiResultPanel(Clone)"));
        string shown = Harness.Run("click Canvas/Panel/GamePanel(Clone)/continuePanel/continueBtn", "frames 20", "show");
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(1, Map.car.continueTimes);
        if (ad)
        {
            Assert.True(Map.car.gameObject.activeSelf);
            Assert.Contains("GamePanel(Clone)/TimerTxt: 3", shown);
            Assert.DoesNotContain("失败", shown);
        }
        else
        {
            Assert.Contains("暂无广告", shown);
            Assert.Contains("MultiResultPanel(Clone)/failTxt: 失败", shown);
        }
        Assert.Empty(Host.Errors);
    }

    /// <summary>
    /// Nine diamonds cannot buy a ticket. Ten buy one and leave 0, and starting a challenge spends
    /// it. From level 2999, two successes stop at 3000 in both modes.
    /// </summary>
    [Fact]
    public void TicketsBuyOnlyWithTenDiamondsAndLevelsStopAt3000()
    {
        Harness.Load();
        GameData data = GameData.Instance;
        data.challengTimes = 0;
        data.diamondsNum = 9;
        const string buy = "click Canvas/Panel/BuyClgTimesPanel(Clone)/panel/buyBtn";
        Assert.Contains("钻石不足", Harness.Run("frames 2", "click " + Main + "ChallengeBtn", "frames 20", buy, "frames 2", "show"));
        Assert.Equal(0, data.challengTimes);
        data.diamondsNum = 10;
        Assert.Contains("challengeTxt: 1", Harness.Run(buy, "frames 20", "show " + Main));
        Assert.Equal(0m, data.diamondsNum);
        Harness.Run("click " + Main + "ChallengeBtn", "frames 2");
        Assert.Equal(0, data.challengTimes);
        Assert.NotNull(GameObject.Find("GamePanel(Clone)"));
        data.currentLevelID = data.currentMultLevelID = 2999;
        for (int i = 0; i < 2; i++)
        {
            ((ResultPanel)UIManager.Instance.GetPanel(PanelType.ResultPanel)).ChallengeSuccess();
            ((MultiResultPanel)UIManager.Instance.GetPanel(PanelType.MultiResultPanel)).ChallengeSuccess(1);
        }
        Assert.Equal(3000, data.currentLevelID);
        Assert.Equal(3000, data.currentMultLevelID);
    }

    /// <summary>
    /// rewardBtn pays 120 coins and 5 diamonds once; doubleBtn with an ad pays twice. With no ad,
    /// doubleBtn pays nothing and the panel stays open, while after any payout it is closed.
    /// </summary>
    [Theory]
    [InlineData("rewardBtn", true, 1)]
    [InlineData("doubleBtn", true, 2)]
    [InlineData("doubleBtn", false, 0)]
    public void ClgResultPaysOnceOrDoubleByAd(string button, bool ad, int times)
    {
        Harness.Load();
        SdkStandIn.AdAvailable = ad;
        GameData data = GameData.Instance;
        double coins = data.coinNum;
        decimal diamonds = data.diamondsNum;
        EndLessMapCreater.Instance.getCoin = 120;
        EndLessMapCreater.Instance.getDiamond = 5;
        ((ClgResultPanel)UIManager.Instance.GetPanel(PanelType.ClgResultPanel)).ChallengeEnd();
        Harness.Run("click Canvas/Panel/ClgResultPanel(Clone)/" + button);
        Assert.Equal(coins + 120 * times, data.coinNum);
        Assert.Equal(diamonds + 5 * times, data.diamondsNum);
        Assert.Equal(times == 0, GameObject.Find("ClgResultPanel(Clone)") != null);
    }
}
