/*
 * Exercises the slide racing scene: the menu, racing along followers, flying off by a drag, the
 * revive offer, the rank board, player names, pickups, camera shots and music. Most tests start a
 * race with StartRace, then use Until or WaitFor to step in 0.1 s waits until a state is reached.
 * Until fails the test if the condition still does not hold after 100 steps. Crowned reads whether
 * a racer's skin shows the crown, and it handles two kinds of skin.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class SlideTests
{
    const string StartBtn = "click Canvas/SlideMenu/StartBtn";
    // Drags far right (tilt past toFlyAngle: flight), then steers the glide off the slide.
    static readonly string[] FlyOff = { "mouse down 540 960", "mouse move 1080 960", "frames 3", "mouse move 0 960", "mouse up 0 960" };

    static GameController Gc { get { return GameController.Instance; } }
    static PlayerController Player { get { return PlayerController._Instance; } }

    /// <summary>
    /// Loads the scene and presses Start; the 2 s wait lets the start sequence play before the
    /// caller acts.
    /// </summary>
    static void StartRace()
    {
        Harness.Load("Game");
        Harness.Run(StartBtn, "wait 2");
    }

    // Runs 0.1 s steps (at most 10 s) until done() holds.
    static void Until(System.Func<bool> done)
    {
        for (int i = 0; i < 100 && !done(); i++)
        {
            Harness.Run("wait 0.1");
        }
        // Checking again here makes a wait that never finished fail at this point instead of at a
        // later, less clear assertion.
        Assert.True(done());
    }

    static void WaitFor(GameController.GameState state)
    {
        Until(() => GameController.gameState == state);
    }

    static bool Crowned(Transform racer)
    {
        // When the skin's first child has a Character_Pelvis, that object's active flag is read as
        // the crown. Otherwise the CrownShow component's Crown is read.
        Transform skin = racer.Find("Skin").GetChild(0);
        Transform pelvis = skin.GetChild(0).Find("Character_Pelvis");
        return pelvis != null ? pelvis.gameObject.activeSelf : skin.GetComponent<CrownShow>().Crown.activeSelf;
    }

    /// <summary>
    /// Space does not leave MENU. With no input, the race ends at level complete: GameLevel 1 is
    /// saved, rank 1 is shown, and the player sits at the pool's surface height within 12 units of
    /// it on z. Clicking the board swaps in the Slide2 map with a single theme start, and the next
    /// race logs level2 and saves GameLevel 2.
    /// </summary>
    [Fact]
    public void RacesWithoutInputEndInPoolAndTheNextRunsOnTheNextLevelsMap()
    {
        Harness.Load("Game");
        Assert.Contains("SlideMenu/NamePanel/NameInput/Text: 高手请改名", Harness.Run("key Space", "frames 2", "show Canvas/SlideMenu"));
        Assert.Equal(GameController.GameState.MENU, GameController.gameState);
        Assert.Contains("LevelStart level1", Harness.Run(StartBtn, "frames 2"));
        Harness.Run("wait 15");
        Until(() => Gc.uiRank.gameObject.activeSelf);
        Assert.Equal(GameController.GameState.LEVELCOMPLETE, GameController.gameState);
        string board = Harness.Run("wait 2", "show Canvas/SlideRank");
        Assert.Equal(1, PlayerPrefs.GetInt("GameLevel", 0));
        Assert.Contains("Row0/TextSort: 第1名", board);
        Transform pool = MapManager.Instance.GetCurMap().transform.Find("Pool");
        Assert.Equal(pool.GetChild(0).position.y, Player.transform.position.y, 1);
        Assert.InRange(Player.transform.position.z - pool.position.z, -12, 12);
        Assert.Equal(1f, Time.timeScale);

        Harness.Run("click Canvas/SlideRank", "frames 1");
        Assert.Equal("Slide2(Clone)", MapManager.Instance.GetCurMap().name);
        Assert.Equal(1, MapManager.Instance.themeStartParent.childCount);
        Assert.Contains("LevelStart level2", Harness.Run(StartBtn, "wait 15"));
        Until(() => Gc.uiRank.gameObject.activeSelf);
        Assert.Equal(2, PlayerPrefs.GetInt("GameLevel", 0));
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void BoardShowsTheOrderWhenThePlayerCrossesTheFinishLine()
    {
        StartRace();
        Harness.Run(FlyOff);
        WaitFor(GameController.GameState.REVIVE);
        Harness.Run("wait 3", "click Canvas/SlideRevive/ReviveBtn", "wait 3");
        // Racers ahead of the revived player have bled their speed down to 10.
        List<AIController> ais = AIManager.Instance.aIControllers;
        // Every AI behind or ahead is checked after the revive, each follower speed must be at
        // most 10.
        Assert.All(ais, a => Assert.True(a.follower.followSpeed <= 10));
        // Racers past the scene's finish line (percent 0.95) in crossing order, the player, then the rest by progress.
        List<string> order = new List<string>();
        for (int i = 0; i < 3000 && GameController.gameState == GameController.GameState.PLAYING; i++)
        {
            Harness.Run("frames 1");
            if (GameController.gameState == GameController.GameState.PLAYING)
            {
                // Collected each playing frame: AIs at or past 0.95 that are not listed yet are
                // added in descending percent. Two racers crossing in the same frame are therefore
                // ordered by how far each has gone.
                order.AddRange(ais.Where(a => a.follower.result.percent >= 0.95 && !order.Contains(a.nameText.text)).OrderByDescending(a => a.follower.result.percent).Select(a => a.nameText.text));
            }
        }
        Assert.NotEmpty(order);
        // The player follows those who crossed earlier, and the rest are sorted by progress. The
        // board's first five rows must match this order.
        order.Add(NameCreater.GetPlayerName());
        order.AddRange(ais.Where(a => !order.Contains(a.nameText.text)).OrderByDescending(a => a.follower.result.percent).Select(a => a.nameText.text));
        Until(() => Gc.uiRank.gameObject.activeSelf);
        string board = Harness.Run("wait 1", "show Canvas/SlideRank");
        for (int i = 0; i < 5; i++)
        {
            Assert.Contains("Row" + i + "/TextName: " + order[i], board);
        }
        Assert.Empty(Host.Errors);
    }

    /// <summary>
    /// Before Start, the four AIs have distinct names shown over them and a speed of 0. After Start
    /// each reaches at least 9.9, and at least one leans, its rotationOffset.z becoming non-zero.
    /// Boost lifts AI1 above 12. Each NPC's label shows its list index plus one followed by "th",
    /// so index 0 reads "1th".
    /// </summary>
    [Fact]
    public void RacersAreNamedReleasedAtTheStartAndRanked()
    {
        Harness.Load("Game");
        string before = Harness.Run("frames 5", "show AIManager");
        List<AIController> ais = AIManager.Instance.aIControllers;
        Assert.Equal(4, ais.Select(a => a.nameText.text).Distinct().Count());
        Assert.All(ais, a => Assert.Contains("Racer/Name: " + a.nameText.text, before));
        Assert.All(ais, a => Assert.Equal(0, a.follower.followSpeed));
        Harness.Run(StartBtn);
        bool turned = false;
        for (int i = 0; i < 30; i++)
        {
            Harness.Run("wait 0.2");
            turned |= ais.Any(a => a.follower.motion.rotationOffset.z != 0);
        }
        Assert.True(turned);
        Assert.All(ais, a => Assert.True(a.follower.followSpeed >= 9.9f));
        Harness.Run("send AIManager/AI1/Racer Boost", "frames 2");
        Assert.True(ais[1].follower.followSpeed > 12);
        string during = Harness.Run("show AIManager");
        List<PlayerRankData> ranks = Gc.NPCAndPlayerRankList;
        for (int i = 0; i < ranks.Count; i++)
        {
            if (ranks[i].PlayerTypeEnum == PlayerTypeEnum.NPC)
            {
                Assert.Contains(ranks[i].PlayerTransform.parent.name + "/Racer/Rank: " + (i + 1) + "th", during);
            }
        }
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void HudMarksTheLeaderAndTheBoardListsEveryRacerOnce()
    {
        StartRace();
        Harness.Run("wait 4");
        List<PlayerRankData> ranks = Gc.NPCAndPlayerRankList;
        Assert.Equal(5, ranks.Count);
        // The rank list must already be sorted by percent, and only the leader wears the crown.
        Assert.Equal(ranks.OrderByDescending(r => r.PlayerPercent).Select(r => r.PlayerName), ranks.Select(r => r.PlayerName));
        Assert.True(Crowned(ranks[0].PlayerTransform));
        Assert.All(ranks.Skip(1), r => Assert.False(Crowned(r.PlayerTransform)));
        UIProgress hud = Gc.uiProgress;
        Assert.Equal((float)Gc.followers[0].result.percent, hud.SliderProgress.value, 2);
        // The HUD maps progress 0–1 onto x from -400 to 400, so 0.5 gives 0 and 0.75 gives 200.
        Assert.Equal(-400 + 800 * (float)ranks[0].PlayerPercent, hud.FirstPlayer.transform.localPosition.x, 2.0);
        Assert.Equal(-400 + 800 * hud.SliderProgress.value, hud.Arrow.transform.localPosition.x, 2.0);

        Harness.Run("key F");
        Until(() => Gc.uiRank.gameObject.activeSelf);
        string board = Harness.Run("show Canvas/SlideRank");
        string[] names = new[] { NameCreater.GetPlayerName() }.Concat(AIManager.Instance.aIControllers.Select(a => a.nameText.text)).ToArray();
        // After key F ends the race, each of the five names appears on exactly one board line, in
        // rank-list order.
        Assert.All(names, n => Assert.Single(board.Split('\n'), l => l.EndsWith("TextName: " + n)));
        for (int i = 0; i < 5; i++)
        {
            Assert.Contains("Row" + i + "/TextName: " + Gc.NPCAndPlayerRankList[i].PlayerName, board);
        }
        Assert.Empty(Host.Errors);
    }

    /// <summary>
    /// The revive countdown shows 5. Reviving adds 3 diamonds, resumes PLAYING and reattaches the
    /// player to follower 0 within 0.005 of the old progress. A second fly-off ends the game with
    /// the progress truncated to a whole percent, so 0.437 shows 43%. Back returns to MENU, with
    /// the player 1 unit below follower 0.
    /// </summary>
    [Fact]
    public void FallIntoTheSeaRevivesOnceByAdThenEndsTheGame()
    {
        StartRace();
        Harness.Run(FlyOff);
        WaitFor(GameController.GameState.REVIVE);
        Assert.Contains("countText: 5", Harness.Run("wait 0.5", "show Canvas/SlideRevive"));
        double progress = Gc.Progress;
        decimal diamonds = GameData.Instance.diamondsNum;
        Harness.Run("wait 1", "click Canvas/SlideRevive/ReviveBtn", "frames 1");
        Assert.Equal(diamonds + 3, GameData.Instance.diamondsNum);
        Assert.Equal(GameController.GameState.PLAYING, GameController.gameState);
        Assert.Equal(Gc.followers[0].transform, Player.transform.parent);
        Assert.Equal(progress, Gc.followers[0].result.percent, 0.005);

        Harness.Run("wait 0.5");
        Harness.Run(FlyOff);
        WaitFor(GameController.GameState.GAMEOVER);
        Assert.Contains("CompleteText: " + (int)(Gc.Progress * 100) + "%", Harness.Run("show Canvas/SlideOver"));
        Assert.Null(GameObject.Find("Canvas/SlideRevive"));
        Harness.Run("click Canvas/SlideOver/BackBtn", "wait 2");
        Assert.Equal(GameController.GameState.MENU, GameController.gameState);
        Assert.Equal(Gc.followers[0].transform.position.y - 1, Player.transform.position.y, 0.01);
        Assert.Empty(Host.Errors);
    }

    /// <summary>
    /// No ad, a skip, or letting the offer time out all end in GAMEOVER with diamonds unchanged.
    /// </summary>
    [Theory]
    [InlineData("no ad")]
    [InlineData("skip")]
    [InlineData("timeout")]
    public void ReviveDeclinedShowsGameOver(string how)
    {
        StartRace();
        Harness.Run(FlyOff);
        WaitFor(GameController.GameState.REVIVE);
        SdkStandIn.AdAvailable = how != "no ad";
        decimal diamonds = GameData.Instance.diamondsNum;
        Harness.Run("wait 2.5", how == "skip" ? "click Canvas/SlideRevive/JumpBtn" : how == "no ad" ? "click Canvas/SlideRevive/ReviveBtn" : "wait 4");
        Assert.Equal(GameController.GameState.GAMEOVER, GameController.gameState);
        Assert.Equal(diamonds, GameData.Instance.diamondsNum);
        Assert.Contains("CompleteText: " + (int)(Gc.Progress * 100) + "%", Harness.Run("show Canvas/SlideOver"));
    }

    /// <summary>
    /// An empty name keeps the default, and a name matched by the sensitive list is refused. A
    /// valid name is saved and shows an interstitial. The first random name shows no ad and comes
    /// from nameList; the second shows one and changes the name.
    /// </summary>
    [Fact]
    public void NamePanelRefusesEmptyAndSensitiveNamesAndRandomSaves()
    {
        Harness.Load("Game");
        const string panel = "Canvas/SlideMenu/NamePanel";
        Harness.Run("frames 2", "type " + panel + "/NameInput", "click " + panel + "/OkBtn");
        Assert.Equal("高手请改名", PlayerPrefs.GetString("PlayerName"));
        Harness.Run("type " + panel + "/NameInput big ha ck", "click " + panel + "/OkBtn");
        Assert.Contains("NameInput/Text: 高手请改名", Harness.Run("show " + panel));
        Assert.Equal("高手请改名", PlayerPrefs.GetString("PlayerName"));
        Assert.Contains("TJAds.ShowNormal", Harness.Run("type " + panel + "/NameInput Speedy", "click " + panel + "/OkBtn"));
        Assert.Equal("Speedy", PlayerPrefs.GetString("PlayerName"));

        Assert.DoesNotContain("ShowNormal", Harness.Run("click " + panel + "/RandomBtn"));
        string name = PlayerPrefs.GetString("PlayerName");
        Assert.Contains(name, NameCreater.nameList);
        Assert.Contains("NameInput/Text: " + name, Harness.Run("show " + panel));
        Assert.Contains("TJAds.ShowNormal", Harness.Run("click " + panel + "/RandomBtn"));
        Assert.NotEqual(name, PlayerPrefs.GetString("PlayerName"));
    }

    /// <summary>
    /// GetName(19, 2) returns 19 distinct names, exactly two of them "player" plus a number of at
    /// least 10000, and never the saved player name. Spaced-out text still matches the sensitive
    /// list.
    /// </summary>
    [Fact]
    public void GetNameGivesFileAndNumberedNamesWithoutRepeats()
    {
        Harness.Load("Game");
        PlayerPrefs.SetString("PlayerName", "Ace Miller");
        List<string> names = NameCreater.GetName(19, 2);
        Assert.Equal(19, names.Count);
        Assert.Equal(19, names.Distinct().Count());
        Assert.Equal(2, names.Count(n => n.StartsWith("player") && int.Parse(n.Substring(6)) >= 10000));
        Assert.DoesNotContain("Ace Miller", names);
        Assert.True(NameCreater.CheckInSensitiveList("x a d m i n"));
        Assert.False(NameCreater.CheckInSensitiveList("Speedy"));
    }

    /// <summary>
    /// A stone placed 3 units ahead sets the follower speed to 6, and a speed pickup sets it to 18
    /// and shows the SpeedAdd effect. W detaches the player into flight. After 1.5 s the player is
    /// back on the follower at (0, -1, 0) with fallingSpeed 2, further along than at take-off.
    /// </summary>
    [Fact]
    public void StonesSlowPickupsBoostAndFlightLandsBack()
    {
        Harness.Load("Game");
        Harness.Run(StartBtn, "wait 0.5");
        Transform f = Gc.followers[0].transform;
        Object.Instantiate(Creat._instance.StonePropPrefab[0], f.position + f.forward * 3, f.rotation, null);
        Harness.Run("wait 0.4");
        Assert.Equal(6, Gc.followers[0].followSpeed);
        Harness.Run("wait 1");
        Object.Instantiate(f.GetComponent<SpeedAddCreat>().AddPrefab, f.position + f.forward * 3, f.rotation, null);
        Harness.Run("wait 0.4");
        Assert.Equal(18, Gc.followers[0].followSpeed);
        Assert.True(Player.SpeedAdd.activeSelf);

        Harness.Run("key W", "frames 2");
        Assert.Null(Player.transform.parent);
        double took = Gc.Progress;
        Harness.Run("wait 1.5");
        Assert.Equal(f, Player.transform.parent);
        Assert.Equal(new Vector3(0, -1, 0), Player.transform.localPosition);
        Assert.Equal(2f, Player.fallingSpeed);
        Assert.True(Gc.followers[0].result.percent > took);
        Assert.Equal(GameController.GameState.PLAYING, GameController.gameState);
        Assert.Empty(Host.Errors);
    }

    /// <summary>
    /// The camera starts at the menu anchor. At the start its field of view eases down toward 50,
    /// and it reaches 50 while following. It widens to 52–59 in flight. After the finish the camera
    /// goes from closeUp to swim and settles on the second pool anchor as the victory clip plays.
    /// The mini camera keeps 25 units above its target.
    /// </summary>
    [Fact]
    public void CameraShotsEaseFovAndSoundsPlayTheirClips()
    {
        Harness.Load("Game");
        Camera cam = Camera.main;
        Assert.Equal(CameraCtrl.Instance.menuTransform.position, cam.transform.position);
        Harness.Run(StartBtn, "frames 10");
        Assert.Equal("start", SoundManger.Instance.soundAudioSource.clip.name);
        Assert.InRange(cam.fieldOfView, 50.1f, 59f);
        Harness.Run("wait 3");
        Assert.Equal(CameraCtrl.CameraState.followRun, CameraCtrl.Instance.cameraState);
        Assert.Equal(50, cam.fieldOfView, 0);
        Assert.Equal(CameraCtrl.Instance.runFollowerTransform.GetChild(0).position, cam.transform.position);
        Harness.Run("key W", "wait 0.5");
        Assert.Equal(CameraCtrl.CameraState.followFly, CameraCtrl.Instance.cameraState);
        Assert.InRange(cam.fieldOfView, 52f, 59f);
        Harness.Run("wait 1.5", "key F");
        Until(() => CameraCtrl.Instance.cameraState == CameraCtrl.CameraState.closeUp);
        Until(() => CameraCtrl.Instance.cameraState == CameraCtrl.CameraState.swim);
        Harness.Run("wait 2");
        Assert.True((CameraCtrl.Instance.swimPoolAnchor2.position - cam.transform.position).magnitude < 0.01f);
        Assert.Equal("victory", SoundManger.Instance.soundAudioSource.clip.name);

        Transform mini = GameObject.Find("MiniCam").transform;
        Assert.True((new Vector3(0, 25, 0) - (mini.position - mini.GetComponent<CameraController>().target.position)).magnitude < 0.05f);
        Assert.Empty(Host.Errors);
    }

    /// <summary>
    /// Eight seeded instances of SoundManger together pick exactly the two background clips, and no
    /// other clip.
    /// </summary>
    [Fact]
    public void MusicIsOneOfTwo()
    {
        Harness.Load("Game");
        HashSet<string> music = new HashSet<string>();
        for (int seed = 0; seed < 8; seed++)
        {
            Random.InitState(seed);
            SoundManger s = Object.Instantiate(Resources.Load<GameObject>("SoundManger")).GetComponent<SoundManger>();
            Harness.Run("frames 1");
            music.Add(s.bgAudioSource.clip.name);
        }
        Assert.Equal(new HashSet<string> { "bg1", "bg2" }, music);
    }
}
