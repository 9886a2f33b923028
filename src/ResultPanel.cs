/*
 * Shows the end screen of a story level. ChallengeSuccess or ChallengeFail sets the victory or
 * fail image, the coin, diamond and level labels and the diamond reward, then reports the result
 * through MrAdManager. A win shows the single-reward button and, if AdObjActive allows it, the
 * triple button; a loss shows only the main button. Each button closes this panel and the game
 * panel and opens the main panel, and the reward buttons also credit rewardDiamondNum, the triple
 * one only after a rewarded ad. Wins also move currentLevelID on and count toward a ShowInsert
 * call on every fourth win.
 */
using UnityEngine;
using UnityEngine.UI;
public class ResultPanel : BasePanel
{
    public Text coinTxt;
    public Text diamondTxt;
    public Text levelTxt;
    public Button mainBtn;
    public Button rewardBtn;
    public Button tripleBtn;

    public Image victoryImg;
    public Image failImg;

    public GameObject rewardDiamondObj;//赢的时候显示钻石数的节点
    public Text rewardDiamondTxt;//奖励多少个钻石
    private int rewardDiamondNum;//可以奖励的钻石数量
    public Image hudongImg;
    public Button hudongBtn;
    public Button hudongCloseBtn;

   int insertTimes = 0;

    void Awake()
    {
        mainBtn.onClick.AddListener(MainBtnClick);
        rewardBtn.onClick.AddListener(RewardBtnClick);
        tripleBtn.onClick.AddListener(TripleBtnClick);
        // Hands this panel's image to the ad manager, which the two buttons below then show and
        // close.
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
        MrAdManager.Instance.CloseHuTui();
        MrAdManager.Instance.CloseBanner();
    }

    public override void UpdateCoin(double coin)
    {
        coinTxt.text = MyExtension.FormatNum((decimal)coin, 2);
        diamondTxt.text = MyExtension.FormatNum(GameData.Instance.diamondsNum, 2);
    }
    void MainBtnClick()
    {
        OnExit();
        UIManager.Instance.GetPanel(PanelType.GamePanel).OnExit();
        UIManager.Instance.GetPanel(PanelType.MainPanel).OnEnter();
        ((MainPanel)UIManager.Instance.GetPanel(PanelType.MainPanel)).ShowMainPanel();
        SoundControl.Instance.PlaySoundUI("umenucl01", 1f);
        SoundControl.Instance.StopWeatherBG();
        // Only this exit calls SetMenu; the reward buttons go back without it.
        GameController.Instance.SetMenu();
    }


    void RewardBtnClick()//单倍奖励
    {
        OnExit();
        UIManager.Instance.GetPanel(PanelType.GamePanel).OnExit();
        UIManager.Instance.GetPanel(PanelType.MainPanel).OnEnter();
        ((MainPanel)UIManager.Instance.GetPanel(PanelType.MainPanel)).ShowMainPanel();
        SoundControl.Instance.PlaySoundUI("umenucl01", 1f);
        SoundControl.Instance.StopWeatherBG();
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
        MrAdManager.Event("dia_get", "fromcard", rewardDiamondNum.ToString());
        MrAdManager.Event("reward1");
    }

    void TripleBtnClick()
    {
        MrAdManager.Instance.ShowIncent(delegate
        {
            OnExit();
            UIManager.Instance.GetPanel(PanelType.GamePanel).OnExit();
            UIManager.Instance.GetPanel(PanelType.MainPanel).OnEnter();
            ((MainPanel)UIManager.Instance.GetPanel(PanelType.MainPanel)).ShowMainPanel();
            SoundControl.Instance.PlaySoundUI("umenucl01", 1f);
            SoundControl.Instance.StopWeatherBG();
            CurrencyEffect.PlayEffect(CurrencyEffect.CurrencyType.diamond, 100, Vector3.zero, 0);
            // Pays three times the table amount, so 4 diamonds add 12, and that tripled number is
            // logged.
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

    public void ChallengeSuccess()
    {
        OnEnter();
        // Runs before the increment below, so the level label shows the level just won.
        UpdateCoinDiamond();
        rewardDiamondObj.SetActive(true);
        rewardDiamondNum = 0;
        roadData roadata = Table<roadData>.Find(GameData.Instance.currentLevelID);
        // With no table row the reward stays 0.
        if (roadata != null)
        {
            rewardDiamondNum = roadata.diamonds;
            rewardDiamondTxt.text = "x" + roadata.diamonds.ToString();
        }
        victoryImg.gameObject.SetActive(true);
        failImg.gameObject.SetActive(false);
        rewardBtn.gameObject.SetActive(true);
        CarGameController.Instance.AdObjActive(tripleBtn.gameObject);
        mainBtn.gameObject.SetActive(false);
        // Reported with the finished level's ID, such as "level12", before it is incremented.
        MrAdManager.LevelFinish("level" + GameData.Instance.currentLevelID);
        // Stops at 3000: 2999 becomes 3000, and later wins leave it there.
        if (GameData.Instance.currentLevelID < 3000)
        {
            GameData.Instance.currentLevelID++;
        }

        MrAdManager.Instance.EnableCommentPanel();
        // Counts wins on this panel instance. The fourth win resets the count to 0 and calls
        // ShowInsert, so the call comes on wins 4, 8, 12 and so on.
        insertTimes++;
        if (insertTimes >= 4)
        {
            insertTimes = 0;
            MrAdManager.Instance.ShowInsert();
        }
       

    }

    public void ChallengeFail()
    {
        SoundControl.Instance.PlaySound("Lose01", 1f);
        OnEnter();
        UpdateCoinDiamond();
        rewardDiamondObj.SetActive(false);
        rewardDiamondNum = 0;
        victoryImg.gameObject.SetActive(false);
        failImg.gameObject.SetActive(true);
        rewardBtn.gameObject.SetActive(false);
        tripleBtn.gameObject.SetActive(false);
        mainBtn.gameObject.SetActive(true);
        MrAdManager.LevelFail("level" + GameData.Instance.currentLevelID);
    }


    void UpdateCoinDiamond()
    {
        // coinNum is a double and is cast to decimal for FormatNum.
        coinTxt.text = MyExtension.FormatNum((decimal)GameData.Instance.coinNum, 2);
        diamondTxt.text = MyExtension.FormatNum(GameData.Instance.diamondsNum, 2);
        levelTxt.text = GameData.Instance.currentLevelID.ToString();
    }
}
