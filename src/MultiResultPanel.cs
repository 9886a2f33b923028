/*
 * Shows the end screen of a multiplayer race. ChallengeSuccess or ChallengeFail fills in the
 * result, picks which buttons appear and sets the diamond reward. One of the three buttons then
 * closes this panel and the game panel, opens the main panel and, on a win, credits the reward.
 * The amount waits in rewardDiamondNum between the result call and the button press, so a result
 * call must come first. The double button pays only from the callback passed to
 * MrAdManager.ShowIncent, and every exit goes through OnExit.
 */
using UnityEngine;
using UnityEngine.UI;
public class MultiResultPanel : BasePanel
{
    public Text resultTxt;
    public Button mainBtn;
    public Button rewardBtn;
    public Button doubleBtn;
    public Text victoryTxt;
    public Text failTxt;

    public GameObject rewardDiamondObj;//赢的时候显示钻石数的节点
    public Text rewardDiamondTxt;//奖励多少个钻石
    private int rewardDiamondNum;//可以奖励的钻石数量
    public Image hudongImg;
    public Button hudongBtn;
    public Button hudongCloseBtn;
    int insertTimes=0;

    void Awake()
    {
        mainBtn.onClick.AddListener(MainBtnClick);
        rewardBtn.onClick.AddListener(RewardBtnClick);
        doubleBtn.onClick.AddListener(DoubleBtnClick);
        // The ad manager is handed this panel's image, so ShowHuTui and CloseHuTui, wired to the
        // two buttons below, act on it.
        MrAdManager.Instance.hutuiImg = hudongImg;
        hudongBtn.onClick.AddListener(MrAdManager.Instance.ShowHuTui);
        hudongCloseBtn.onClick.AddListener(MrAdManager.Instance.CloseHuTui);
    }

    void CloseBtnClick()
    {
        OnExit();
    }

    public override void OnEnter()
    {

        gameObject.SetActive(true);
        MrAdManager.Instance.ActiveHuTui();
    }

    public override void OnExit()
    {
        gameObject.SetActive(false);
        // Each exit path in this class runs through here, so the road map is torn down whenever
        // the result screen closes.
        CarGameController.Instance.mapCreater.DestroyRoads();
        MrAdManager.Instance.CloseHuTui();
        MrAdManager.Instance.CloseBanner();
    }


    void MainBtnClick()
    {
        OnExit();
        UIManager.Instance.GetPanel(PanelType.GamePanel).OnExit();
        UIManager.Instance.GetPanel(PanelType.MainPanel).OnEnter();
        ((MainPanel)UIManager.Instance.GetPanel(PanelType.MainPanel)).ShowMainPanel();
        SoundControl.Instance.PlaySoundUI("umenucl01", 1f);
        SoundControl.Instance.StopWeatherBG();
    }


    void RewardBtnClick()//单倍奖励
    {
        OnExit();
        UIManager.Instance.GetPanel(PanelType.GamePanel).OnExit();
        UIManager.Instance.GetPanel(PanelType.MainPanel).OnEnter();
        ((MainPanel)UIManager.Instance.GetPanel(PanelType.MainPanel)).ShowMainPanel();
        SoundControl.Instance.PlaySoundUI("umenucl01", 1f);
        SoundControl.Instance.StopWeatherBG();
        // Adds the amount set by ChallengeSuccess. After ChallengeFail it is 0, and that path
        // hides this button.
        GameData.Instance.diamondsNum += rewardDiamondNum;
        // Data is saved here only while isGuide is below 2 and the guide flag reads "1".
        if (CarGameController.Instance.isGuide < 2)
        {
            if (GameData.Instance.waterParkMessage.Guide == "1")
            {
                GameData.Instance.SaveData();
            }
        }
        CurrencyEffect.PlayEffect(CurrencyEffect.CurrencyType.diamond, 100, Vector3.zero, 0);
        MrAdManager.Event("dia_get", "fromcard",rewardDiamondNum.ToString());
        MrAdManager.Event("reward1");
    }

    void DoubleBtnClick()
    {
        // Nothing happens until ShowIncent runs the callback. Inside it the table amount is paid
        // three times over: 5 diamonds add 15, and 15 is logged.
        MrAdManager.Instance.ShowIncent(delegate
        {
            OnExit();
            UIManager.Instance.GetPanel(PanelType.GamePanel).OnExit();
            UIManager.Instance.GetPanel(PanelType.MainPanel).OnEnter();
            ((MainPanel)UIManager.Instance.GetPanel(PanelType.MainPanel)).ShowMainPanel();
            SoundControl.Instance.PlaySoundUI("umenucl01", 1f);
            SoundControl.Instance.StopWeatherBG();
            CurrencyEffect.PlayEffect(CurrencyEffect.CurrencyType.diamond, 100, Vector3.zero, 0);
            GameData.Instance.diamondsNum += rewardDiamondNum * 3;
            if (CarGameController.Instance.isGuide < 2)
            {
                if (GameData.Instance.waterParkMessage.Guide == "1")
                {
                    GameData.Instance.SaveData();
                }
            }
            MrAdManager.Event("dia_get", "fromcard", (rewardDiamondNum * 3).ToString());
            MrAdManager.Event("reward2");
        });
    }

    public void ChallengeSuccess(int rankResult)
    {
        OnEnter();
        resultTxt.text = "第 " + rankResult.ToString() + " 名";
        rewardDiamondObj.SetActive(true);
        // Cleared first, so a level missing from the table pays 0 and shows "x0" instead of an
        // earlier race's amount.
        rewardDiamondNum = 0;
        // The reward is looked up for the finished multiplayer level, as the story result does.
        roadData roadata = Table<roadData>.Find(GameData.Instance.currentMultLevelID);
        if (roadata != null)
        {
            rewardDiamondNum = roadata.diamonds;
        }
        rewardDiamondTxt.text = "x" + rewardDiamondNum.ToString();
        victoryTxt.gameObject.SetActive(true);
        failTxt.gameObject.SetActive(false);
        rewardBtn.gameObject.SetActive(true);
        // Whether the ad-backed button shows is left to CarGameController.AdObjActive.
        CarGameController.Instance.AdObjActive(doubleBtn.gameObject);
        mainBtn.gameObject.SetActive(false);
        // The lookup above must run before this increment so the reward matches the level just
        // finished. The ID stops rising at 3000: 2999 becomes 3000 and then stays.
        if (GameData.Instance.currentMultLevelID < 3000)
        {
            GameData.Instance.currentMultLevelID++;
        }
    }

    public void ChallengeFail()
    {
        SoundControl.Instance.PlaySound("Lose01", 1f);
        OnEnter();
        
        rewardDiamondObj.SetActive(false);
        // Zeroed so no amount from an earlier win can be paid after a loss.
        rewardDiamondNum = 0;
        victoryTxt.gameObject.SetActive(false);
        failTxt.gameObject.SetActive(true);
        rewardBtn.gameObject.SetActive(false);
        doubleBtn.gameObject.SetActive(false);
        mainBtn.gameObject.SetActive(true);
    }
}
