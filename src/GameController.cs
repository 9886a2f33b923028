/*
 * Runs the slide race round: SetMenu resets the player, AIs and camera and shows the menu, then
 * StartRace starts the player and releases the AIs. While racing, Update re-ranks racers by spline
 * progress and drives the progress bar. SetGameRevive offers a revive whose callback either
 * re-attaches the player or ends in SetGameover. Finishing calls SetLevelComplete, and the next
 * SetMenu loads a new map and theme. ShowUI keeps one of five screens active.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Dreamteck.Splines;

/// <summary>
/// Slide race flow: menu -> (start button) race -> revive / game over / level complete -> menu.
/// Also holds the few fields the car panels share.
/// </summary>
public class GameController : MonoBehaviour
{
    /// <summary>
    /// Each transition method below sets one of these states.
    /// </summary>
    public enum GameState { MENU, PLAYING, REVIVE, GAMEOVER, LEVELCOMPLETE }

    public static GameController Instance;
    /// <summary>
    /// Starts at MENU, the enum's first value, so the first SetMenu skips ReviveAttachToRoad.
    /// </summary>
    public static GameState gameState;
    public static int COINS;

    [Header(" 玩家 ")]
    public PlayerController player;
    public GameObject playerSkin;
    public GameObject[] aiSkins;
    //[0] 为玩家的跟随
    public SplineFollower[] followers;

    [Header(" UI ")]
    public GameObject menuUI;
    public GameObject gameUI;
    public UIProgress uiProgress;
    public UIGameRevive uiRevive;
    public UIGameOver uiGameOver;
    public UIRank uiRank;
    public GameObject killTip;
    public Text[] coinsTexts;

    [HideInInspector]
    public bool istart;
    public bool CanBuffStart;
    //飞出滑道时记录的进度，复活回到这里
    public double Progress;
    public int ReveiveCount;
    /// <summary>
    /// ReveiveCount is reset only in SetMenu, so each race allows one revive.
    /// </summary>
    public bool CanRevive { get { return ReveiveCount < 1; } }
    public List<PlayerRankData> NPCAndPlayerRankList = new List<PlayerRankData>();

    //车辆界面共用
    public int FillTurn;
    public bool IsChangeSkin;
    public int tryIndex;
    public CarItem currentCar;
    public bool GuideDaily;
    public bool ISGetReward = true;

    void Awake()
    {
        Instance = this;
        // followers[0] must be the player's follower; the progress bar and the ranking read it.
        player.parentFollower = followers[0];
    }

    void Start()
    {
        UpdateCoinsTexts();
        SetMenu();
    }

    void Update()
    {
        // Runs only while istart is set: from StartRace until SetLevelComplete or SetGameover.
        if (istart)
        {
            //过终点线后名次不再变
            if (gameState != GameState.LEVELCOMPLETE)
            {
                UpdateRank();
            }
            uiProgress.SliderProgress.value = (float)followers[0].result.percent;
        }
    }

    string LevelName()
    {
        return "level" + MapManager.Instance.CurShowLevel;
    }

    void ShowUI(GameObject ui)
    {
        // Passing an object that matches none of the five hides them all.
        menuUI.SetActive(ui == menuUI);
        gameUI.SetActive(ui == gameUI);
        uiRevive.gameObject.SetActive(ui == uiRevive.gameObject);
        uiGameOver.gameObject.SetActive(ui == uiGameOver.gameObject);
        uiRank.gameObject.SetActive(ui == uiRank.gameObject);
    }

    /// <summary>
    /// 回到开始界面：玩家和NPC回到起点，等待点击开始（过关后换成新关卡的地图和主题）
    /// </summary>
    public void SetMenu()
    {
        if (gameState == GameState.LEVELCOMPLETE)
        {
            MapManager map = MapManager.Instance;
            // Example: curLevel 9 with 3 maps and 2 themes gives map 0 and theme (9/4)%2 = 0; the
            // theme changes every fourth level.
            map.SetMap(map.curLevel % map.maps.Length);
            map.SetTheme(map.curLevel / 4 % map.themes.Length);
        }
        istart = false;
        ReveiveCount = 0;
        Progress = 0;
        NPCAndPlayerRankList.Clear();

        player.SetSkin(playerSkin);
        player.IsStart = false;
        // Halts automatic spline following while on the menu.
        followers[0].autoFollow = false;
        //比赛过后把玩家放回起点
        if (gameState != GameState.MENU)
        {
            player.ReviveAttachToRoad();
        }
        gameState = GameState.MENU;
        AIManager.Instance.Reset();
        CameraCtrl.Instance.InitMenu();
        killTip.SetActive(false);
        ShowUI(menuUI);
    }

    public void StartRace()
    {
        gameState = GameState.PLAYING;
        istart = true;
        ShowUI(gameUI);
        player.IsStart = true;
        player.Go(CanBuffStart);
        AIManager.Instance.ReleaseAIs();
        Creat._instance.CreatProps();
        CameraCtrl.Instance.StartRun();
        SoundManger.Instance.PlaySound("start");
        TGAnalyzeEventHelp.AnalyzeLevelStart(LevelName());
    }

    /// <summary>
    /// 按进度排序，第一名在前，进度相同（到了终点）的保持上一帧的先后；NPC头顶显示名次
    /// </summary>
    void UpdateRank()
    {
        // The previous frame's order is kept to break ties.
        List<PlayerRankData> last = new List<PlayerRankData>(NPCAndPlayerRankList);
        NPCAndPlayerRankList.Clear();
        NPCAndPlayerRankList.Add(new PlayerRankData { PlayerName = NameCreater.GetPlayerName(), PlayerPercent = followers[0].result.percent, PlayerTransform = player.transform, PlayerTypeEnum = PlayerTypeEnum.Player });
        foreach (AIController ai in AIManager.Instance.aIControllers)
        {
            NPCAndPlayerRankList.Add(new PlayerRankData { PlayerName = ai.nameText.text, PlayerPercent = ai.follower.result.percent, PlayerTransform = ai.transform, PlayerTypeEnum = PlayerTypeEnum.NPC });
        }
        // OrderBy is stable, and racers absent last frame get index -1; for example, two racers
        // both at percent 1 keep last frame's order, so whoever finished first stays ahead.
        NPCAndPlayerRankList = NPCAndPlayerRankList.OrderByDescending(r => r.PlayerPercent).ThenBy(r => last.FindIndex(l => l.PlayerTransform == r.PlayerTransform)).ToList();
        for (int i = 0; i < NPCAndPlayerRankList.Count; i++)
        {
            if (NPCAndPlayerRankList[i].PlayerTypeEnum == PlayerTypeEnum.NPC)
            {
                // Ranks are 1-based, and each NPC's transform needs an AiLogic component.
                NPCAndPlayerRankList[i].PlayerTransform.GetComponent<AiLogic>().SetRank(i + 1);
            }
        }
    }

    public void SetLevelComplete()
    {
        gameState = GameState.LEVELCOMPLETE;
        istart = false;
        // Logged before SetNextLevel runs, with the level name at that point.
        TGAnalyzeEventHelp.AnalyzeLevelFinish(LevelName());
        MapManager.Instance.SetNextLevel();
        ShowUI(uiRank.gameObject);
        uiRank.RefreshRankItem();
    }

    public void SetGameRevive()
    {
        gameState = GameState.REVIVE;
        ShowUI(uiRevive.gameObject);
        // The revive screen gets the progress saved when the player left the slide.
        uiRevive.Init(Progress);
    }

    public void ReviveCallBack(bool revive)
    {
        if (revive)
        {
            // Counting the revive makes CanRevive false for the rest of this race.
            ReveiveCount++;
            gameState = GameState.PLAYING;
            ShowUI(gameUI);
            player.ReviveAttachToRoad();
        }
        else
        {
            SetGameover();
        }
    }

    public void SetGameover()
    {
        gameState = GameState.GAMEOVER;
        istart = false;
        ShowUI(uiGameOver.gameObject);
        // The percent is truncated: Progress 0.437 shows 43.
        uiGameOver.SetCompleteText((int)(Progress * 100));
        SoundManger.Instance.PlaySound("fail");
        TGAnalyzeEventHelp.AnalyzeLevelFail(LevelName());
    }

    public void Vibrate()
    {
        Handheld.Vibrate();
    }

    /// <summary>
    /// 撞飞NPC
    /// </summary>
    public void KillShow()
    {
        Vibrate();
        SoundManger.Instance.PlaySound("Kill");
        killTip.SetActive(true);
        // Cancelling first restarts the one-second timer, so rapid kills keep the tip visible.
        CancelInvoke("HideKill");
        Invoke("HideKill", 1f);
    }

    void HideKill()
    {
        killTip.SetActive(false);
    }

    public void UpdateCoinsTexts()
    {
        foreach (Text text in coinsTexts)
        {
            text.text = COINS.ToString();
        }
    }

    public GameObject GetAISKin()
    {
        // Integer Random.Range excludes the upper bound, so every index is valid; an empty array
        // throws.
        return aiSkins[Random.Range(0, aiSkins.Length)];
    }
}
