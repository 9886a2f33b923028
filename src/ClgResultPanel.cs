/*
 * Result screen for a challenge run. ChallengeSuccess or ChallengeEnd opens it and stores pending
 * rewards in rewardDiamondNum and rewardCoinNum. Nothing is credited until the player presses
 * rewardBtn for the plain amounts, or doubleBtn for twice the amounts after a rewarded ad. Either
 * choice closes this panel and the game panel, opens the main panel, stops the weather audio,
 * credits the currencies, plays their effects and saves. Awake also hands the HuTui image and
 * buttons to MrAdManager.
 */
using UnityEngine;
using UnityEngine.UI;

public class ClgResultPanel : BasePanel
{
    public Text coinTxt;
    public Text diamondTxt;
    public Text lengthTxt;
    public Button rewardBtn;

    public Button doubleBtn;

    decimal rewardDiamondNum;
    decimal rewardCoinNum;

    public Image hudongImg;
    public Button hudongBtn;
    public Button hudongCloseBtn;

    /// <summary>
    /// Counts successes: every fourth ChallengeSuccess resets it to 0 and calls ShowInsert, so
    /// successes 1 to 3 skip the call and the 4th makes it.
    /// </summary>
    int insertTimes;
    private void Awake()
    {
        rewardBtn.onClick.AddListener(RewardBtnClick);
        doubleBtn.onClick.AddListener(DoubleBtnClick);
        // This runs in Awake, so MrAdManager.Instance must already exist when this panel wakes.
        MrAdManager.Instance.hutuiImg = hudongImg;
        hudongBtn.onClick.AddListener(MrAdManager.Instance.ShowHuTui);
        hudongCloseBtn.onClick.AddListener(MrAdManager.Instance.CloseHuTui);
    }
    private void CloseBtnClick()
    {
        OnExit();
    }

    public override void OnEnter()
    {
        gameObject.SetActive(true);
        MrAdManager.Instance.ActiveHuTui();
        CarGameController.Instance.AdObjActive(doubleBtn.gameObject);
        MrAdManager.Instance.ShowBanner();
    }

    public override void OnExit()
    {
        gameObject.SetActive(false);
        MrAdManager.Instance.CloseHuTui();
        MrAdManager.Instance.CloseBanner();
    }


    public override void UpdateCoin(double coin)
    {
        // Shows the coin value passed in, while diamonds are read straight from GameData.
        coinTxt.text = MyExtension.FormatNum((decimal)coin, 2);
        diamondTxt.text = MyExtension.FormatNum(GameData.Instance.diamondsNum, 2);
    }

    private void RewardBtnClick()
    {
        OnExit();
        UIManager.Instance.GetPanel(PanelType.GamePanel).OnExit();
        UIManager.Instance.GetPanel(PanelType.MainPanel).OnEnter();
        (UIManager.Instance.GetPanel(PanelType.MainPanel) as MainPanel).ShowMainPanel();
        SoundControl.Instance.PlaySoundUI("umenucl01");
        SoundControl.Instance.StopWeatherBG();

        GameData.Instance.diamondsNum += rewardDiamondNum;
        // coinNum is a double, so the decimal reward is cast before it is added.
        GameData.Instance.coinNum += (double)rewardCoinNum;
        // Effects play only for nonzero amounts. After a success the coin reward is 0, so only the
        // diamond effect can play.
        if (rewardDiamondNum > 0)
        {
            CurrencyEffect.PlayEffect(CurrencyEffect.CurrencyType.diamond, 100);
        }
        if (rewardCoinNum > 0)
        {
            CurrencyEffect.PlayEffect(CurrencyEffect.CurrencyType.coin, 100);
        }
        GameData.Instance.SaveData();
    }

    private void DoubleBtnClick()
    {
        MrAdManager.Instance.ShowIncent(() =>
        {
            OnExit();
            UIManager.Instance.GetPanel(PanelType.GamePanel).OnExit();
            UIManager.Instance.GetPanel(PanelType.MainPanel).OnEnter();
            (UIManager.Instance.GetPanel(PanelType.MainPanel) as MainPanel).ShowMainPanel();

            SoundControl.Instance.PlaySoundUI("umenucl01");
            SoundControl.Instance.StopWeatherBG();

            // Both amounts are doubled, so a pending 5 diamonds credits 10.
            GameData.Instance.diamondsNum += rewardDiamondNum * 2;
            GameData.Instance.coinNum += (double)rewardCoinNum * 2;
            if (rewardDiamondNum > 0)
            {
                CurrencyEffect.PlayEffect(CurrencyEffect.CurrencyType.diamond, 100);
            }
            if (rewardCoinNum > 0)
            {
                CurrencyEffect.PlayEffect(CurrencyEffect.CurrencyType.coin, 100);
            }
            GameData.Instance.SaveData();
        });
    }

    public void ChallengeSuccess()
    {

        OnEnter();

        // Success pays gems from the road table and no coins.
        rewardDiamondNum = 0;
        rewardCoinNum = 0;
        // Looks up the road table row for the level just played; if there is no row, both rewards
        // stay 0.
        roadData roadtable = Table<roadData>.Find(GameData.Instance.currentLevelID);
        if (roadtable != null)
        {
            rewardDiamondNum = roadtable.diamonds;
        }

        rewardBtn.gameObject.SetActive(true);
        CarGameController.Instance.AdObjActive(doubleBtn.gameObject);
        // Reports the finished level before its ID is advanced.
        MrAdManager.LevelFinish("level" + GameData.Instance.currentLevelID.ToString());
        // Advances the level ID up to a cap: 2999 becomes 3000, and 3000 stays 3000.
        if (GameData.Instance.currentLevelID < 3000)
        {
            GameData.Instance.currentLevelID++;
        }
        MrAdManager.Instance.EnableCommentPanel();
        insertTimes++;
        if (insertTimes >= 4)
        {
            insertTimes = 0;
            MrAdManager.Instance.ShowInsert();
        }
    }

    public void ChallengeEnd()
    {
        SoundControl.Instance.PlaySound("Lose01");
        OnEnter();

        // Pending rewards here are the coins and diamonds that EndLessMapCreater counted during
        // the run.
        rewardCoinNum = EndLessMapCreater.Instance.getCoin;
        rewardDiamondNum = EndLessMapCreater.Instance.getDiamond;

        coinTxt.text = MyExtension.FormatNum(rewardCoinNum, 2);
        diamondTxt.text = MyExtension.FormatNum(rewardDiamondNum, 2);

        // Copies the distance that GamePanel stored in roadLength so it is saved with the data.
        GameData.Instance.roadLength = (UIManager.Instance.GetPanel(PanelType.GamePanel) as GamePanel).roadLength;
        lengthTxt.text = MyExtension.DistanceToString(GameData.Instance.roadLength);

        GameData.Instance.SaveData();
        MrAdManager.Event("cha_end", "distance", lengthTxt.text);
    }
}
