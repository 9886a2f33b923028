/*
 * Main menu panel. It shows coins, diamonds, the story level and the ticket count from GameData,
 * and registers the shop and lottery red dots with RedPointManager in Awake. Buttons open other
 * panels by name or start one of MapCreater's three race types. The airdrop gift button is hidden
 * and then rescheduled through Invoke, so it comes back awardTime seconds later.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 主界面：金币、钻石、关卡、挑战次数、任务提示；按钮打开其它界面或开始比赛
/// </summary>
public class MainPanel : BasePanel
{
    public Text coinTxt;
    public Text diamondTxt;
    public Text levelTxt;
    public Text challengeTxt;
    //任务可领取提示
    public GameObject taskTip;
    //时间道具按钮，10级车解锁
    public GameObject timePropBtn;
    //空投礼包按钮，领取或关闭后隐藏，awardTime秒后再出现
    public GameObject awardRoot;
    public float awardTime = 60;
    //红点
    public GameObject shopPoint;
    public GameObject lotteryPoint;

    //空投礼包最后领取的奖品
    public LotteryPanel.LotteryGift lotteryGift;

    void Awake()
    {
        // The time prop button appears only once a level 10 car has been reached. UnlockTimeProp
        // turns it on later without reloading.
        timePropBtn.SetActive(GameData.Instance.maxCarLevel >= 10);
        RedPointManager.Instance.AddPoint(RedPointManager.PointType.freeShop, shopPoint);
        RedPointManager.Instance.AddPointAction(RedPointManager.PointType.freeShop, RedPointManager.Instance.SyncShop);
        RedPointManager.Instance.AddPoint(RedPointManager.PointType.freeLottery, lotteryPoint);
        RedPointManager.Instance.AddPointAction(RedPointManager.PointType.freeLottery, RedPointManager.Instance.SyncLottery);
    }

    public override void OnEnter()
    {
        gameObject.SetActive(true);
        UpdateCoin(GameData.Instance.coinNum);
    }

    public override void OnExit()
    {
        gameObject.SetActive(false);
    }

    public override void UpdateCoin(double coin)
    {
        // Every coin update also redraws diamonds. Both use two decimals with k/m/b/t suffixes
        // above 1000.
        coinTxt.text = MyExtension.FormatNum((decimal)coin, 2);
        diamondTxt.text = MyExtension.FormatNum(GameData.Instance.diamondsNum, 2);
    }

    /// <summary>
    /// 回到主界面时刷新
    /// </summary>
    public void ShowMainPanel()
    {
        UpdateLevelTxt();
        UpdateChallenge();
        RedPointManager.Instance.SyncPointState(RedPointManager.PointType.freeShop);
        RedPointManager.Instance.SyncPointState(RedPointManager.PointType.freeLottery);
        SoundControl.Instance.PlaySoundBG("bensound-dance");
    }

    public void UpdateChallenge()
    {
        challengeTxt.text = GameData.Instance.challengTimes.ToString();
    }

    public void UpdateLevelTxt()
    {
        levelTxt.text = GameData.Instance.currentLevelID.ToString();
    }

    public void UnlockTimeProp()
    {
        timePropBtn.SetActive(true);
    }

    public void UpdateTaskUnlockTip(bool show)
    {
        taskTip.SetActive(show);
    }

    public void CheckShowAwardRoot()
    {
        awardRoot.SetActive(false);
        // Any pending reappearance is cancelled first, so repeated calls restart the timer instead
        // of queuing several. With awardTime 60, the button returns 60 s after the last call.
        CancelInvoke("ShowAwardRoot");
        Invoke("ShowAwardRoot", awardTime);
    }

    void ShowAwardRoot()
    {
        awardRoot.SetActive(true);
    }

    /// <summary>
    /// 按钮：打开界面，参数为PanelType名
    /// </summary>
    public void OpenPanel(string panelName)
    {
        SoundControl.Instance.PlaySoundUI("umenucl01");
        // The button's string must match a PanelType name exactly, including case. Enum.Parse
        // throws on any other text.
        UIManager.Instance.GetPanel((PanelType)System.Enum.Parse(typeof(PanelType), panelName)).OnEnter();
    }

    public void StartStory()
    {
        CarGameController.Instance.mapCreater.StarGame();
    }

    public void StartMulti()
    {
        CarGameController.Instance.mapCreater.MultiStarGame();
    }

    public void StartChallenge()
    {
        CarGameController.Instance.mapCreater.StarChallenge();
    }
}
