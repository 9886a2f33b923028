/*
 * Central controller for the idle car game: Awake creates the shared event dispatcher and routes
 * coin and mission events to the panels, and Start opens the main panel, builds the car preview
 * and grants offline income. Each second Update adds slot output times the boost rate, saves it
 * with the current time, and dispatches the coin event that refreshes the panels. Boost end times
 * and the last online time are kept in PlayerPrefs as DateTime tick strings.
 */
using System;
using UnityEngine;

/// <summary>
/// 赛车游戏总控：事件分发、开场主界面、挂机收益与加速、车辆预览、比赛失败结算
/// </summary>
public class CarGameController : MonoBehaviour
{
    public static CarGameController Instance;
    public static GameEventDispatcher EventDispatcher;

    public MapCreater mapCreater;
    public GuidePanel guidePanel;
    public GuidePanelB GuidePanelB;
    //新手引导步骤
    public int isGuide;
    //渠道包类型，0时新车不奖励钻石
    public int packageType = 1;
    public int currentCarId;
    public float GameTimer;

    //预览转台（PreviewCam）与预览车模板（子物体CarLight下有Front1、Front2和烟雾粒子）
    public PreviewCam previewCam;
    public GameObject carPreview;
    GameObject previewCar;

    float incomeTime;

    void Awake()
    {
        Instance = this;
        EventDispatcher = new GameEventDispatcher();
        EventDispatcher.AddEventListener<GameEvent<double>>("event_updatecoin", UpdateCoin);
        EventDispatcher.AddEventListener<GameEvent<int>>("event_updatemission", UpdateMission);
        // SelectCarPanel 保存的是列表下标，比车id小1
        currentCarId = PlayerPrefs.GetInt("currentCarId", 0) + 1;
    }

    void Start()
    {
        UIManager.Instance.GetPanel(PanelType.MainPanel).OnEnter();
        (UIManager.Instance.GetPanel(PanelType.MainPanel) as MainPanel).ShowMainPanel();
        (UIManager.Instance.GetPanel(PanelType.TaskPanel) as TaskPanel).InitMission();
        UpdataCarPreView(null, false);
        //离线收益：离开至少1分钟，最多按3小时产量
        long lastTime = UtilTools.LongParse(PlayerPrefs.GetString("lastOnlineTime"), 0);
        // With the fallback 0, when no time has been saved, the offline reward is skipped.
        if (lastTime > 0)
        {
            // Capped at 10800 seconds; for example, 2 hours away at 5 coins/s gives 36000, while
            // under 60 seconds shows nothing. The base slot rate is used, without SpeedRate.
            double seconds = Math.Min((DateTime.Now - new DateTime(lastTime)).TotalSeconds, 3 * 60 * 60);
            double reward = Math.Floor(seconds * SlotPanel.Instance.UpdateOutccputSpeed());
            if (seconds >= 60 && reward > 0)
            {
                OfflineRewardPanel offlinePanel = UIManager.Instance.GetPanel(PanelType.OfflineRewardPanel) as OfflineRewardPanel;
                offlinePanel.SetReward(reward);
                offlinePanel.OnEnter();
            }
        }
    }

    /// <summary>
    /// 挂机收益：每秒加一次车位产量（加速时间内x2/x5）
    /// </summary>
    void Update()
    {
        incomeTime += Time.deltaTime;
        if (incomeTime >= 1)
        {
            // Subtracting instead of zeroing keeps the remainder; at most one payout happens per
            // frame, so a long frame is made up over the frames that follow.
            incomeTime -= 1;
            GameData.Instance.coinNum += SlotPanel.Instance.UpdateOutccputSpeed() * SpeedRate();
            GameData.Instance.SaveData();
            // Saved every second so Start can measure the time away on the next launch.
            PlayerPrefs.SetString("lastOnlineTime", DateTime.Now.Ticks.ToString());
            EventDispatcher.DispatchEvent<double>("event_updatecoin", GameData.Instance.coinNum);
        }
    }

    int SpeedRate()
    {
        int rate = 1;
        // The two boosts multiply: with both active the rate is 10.
        if (UtilTools.LongParse(PlayerPrefs.GetString("up2RateSpeedTarget"), 0) > DateTime.Now.Ticks)
        {
            rate *= 2;
        }
        if (UtilTools.LongParse(PlayerPrefs.GetString("up5RateSpeedTarget"), 0) > DateTime.Now.Ticks)
        {
            rate *= 5;
        }
        return rate;
    }

    /// <summary>
    /// 5倍产量加速2分钟，可叠加
    /// </summary>
    public void Addup5SpeedTime()
    {
        // Extends from whichever is later, now or the current end; with 1 minute left, the boost
        // ends 3 minutes from now.
        long target = Math.Max(UtilTools.LongParse(PlayerPrefs.GetString("up5RateSpeedTarget"), 0), DateTime.Now.Ticks);
        PlayerPrefs.SetString("up5RateSpeedTarget", (target + TimeSpan.TicksPerMinute * 2).ToString());
    }

    public void AddFreeCar(int level, int count)
    {
        for (int i = 0; i < count; i++)
        {
            SlotPanel.Instance.CreateCarItemByID(level, true);
        }
    }

    /// <summary>
    /// 金币变化：通知所有已创建的界面
    /// </summary>
    void UpdateCoin(GameEvent<double> evt)
    {
        foreach (PanelType type in Enum.GetValues(typeof(PanelType)))
        {
            // Only panels that IsGetPanel reports receive the new coin total.
            if (UIManager.Instance.IsGetPanel(type))
            {
                UIManager.Instance.GetPanel(type).UpdateCoin(evt.data);
            }
        }
    }

    void UpdateMission(GameEvent<int> evt)
    {
        (UIManager.Instance.GetPanel(PanelType.TaskPanel) as TaskPanel).UpdateMissionState(evt.data);
    }

    public bool GetAdBtnState()
    {
        return TJCfgHelp.TJCfgCanShowAD();
    }

    /// <summary>
    /// 能看广告时显示广告按钮
    /// </summary>
    public void AdObjActive(GameObject obj)
    {
        obj.SetActive(GetAdBtnState());
    }

    /// <summary>
    /// use为true时换成这辆车，false时显示当前使用的车
    /// </summary>
    public void UpdataCarPreView(CarItem car, bool use)
    {
        if (use)
        {
            currentCarId = car.ID;
        }
        else
        {
            // With use false the passed car is ignored and the current car is looked up; with use
            // true the car must be non-null.
            car = SlotManager.Instance.GetCarItemById(currentCarId);
        }
        // The old preview is destroyed before a fresh copy of the template is parented to the
        // preview camera and its CarLight child is handed to PreviewCam.Init.
        if (previewCar != null)
        {
            Destroy(previewCar);
        }
        previewCam.ClearEffect();
        previewCar = Instantiate(carPreview, previewCam.transform);
        previewCar.name = car.Name;
        previewCar.SetActive(true);
        previewCam.Init(previewCar.transform.Find("CarLight"));
    }

    /// <summary>
    /// 比赛失败（不续命）：按玩家车的模式打开结算界面
    /// </summary>
    public void GameOver()
    {
        // The result panel is chosen by the game mode of the map creator's car.
        if (mapCreater.car.gameModel == GameModel.Multiplayer)
        {
            (UIManager.Instance.GetPanel(PanelType.MultiResultPanel) as MultiResultPanel).ChallengeFail();
        }
        else
        {
            (UIManager.Instance.GetPanel(PanelType.ResultPanel) as ResultPanel).ChallengeFail();
        }
    }
}
