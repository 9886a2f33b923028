/*
 * Shows a card for a car level that was just reached. SetNewCar fills in the sprite, level and
 * control text, and it decides the diamond reward and which claim buttons appear. OnEnter fades
 * and scales the panel in with DOTween. The reward and close buttons add the reward once, while
 * the free button adds twice the reward after a rewarded ad; both paths then close the panel and
 * dispatch a coin update. The Closing flag blocks clicks and repeat exits while the closing tween
 * runs, and OnExit reuses the CanvasGroup fetched in OnEnter, so OnEnter must run first.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using DG.Tweening;
public class NewCarPanel : BasePanel
{
    public Text coinTxt;
    public Text currencyTxt;
    public Text diamondTxt;
    public Text CarNameTxt;
    public Text CarBilityTxt;
    public Image carImage;

    public GameObject diamondReward;
    Text diamondrewardTxt;
    public Button rewardBtn;
    public Button freeBtn;
    public Button CloseBtn;

    bool isLevelThreeOrAbove=false;
    public int diamondreward = 0;
    CanvasGroup CG;
    public Transform panelRoot;
    bool Closing = false;

    void Awake()
    {
        diamondrewardTxt = diamondReward.GetComponent<Text>();
        rewardBtn.onClick.AddListener(RewardBtnClick);
        freeBtn.onClick.AddListener(FreeBtnClick);
        // The close button shares the reward handler, so closing still pays the single reward.
        CloseBtn.onClick.AddListener(RewardBtnClick);
    }
    public void ClosePanel()
    {
        OnExit();
    }
    void OnEnable()
    {
        diamondTxt.text = MyExtension.FormatNum(GameData.Instance.diamondsNum, 2);
        currencyTxt.text = MyExtension.FormatNum(GameData.Instance.currencyNum, 2);
    }
    public void SetNewCar(CarItem carItem)
    {
        carImage.sprite = Resources.Load<Sprite>(carItem.SpritePath);
        carImage.SetNativeSize();
        CarNameTxt.text = "Lv." + carItem.ID;
        CarBilityTxt.text = "操控+" + carItem.desccontrol;

        //UNLOCK TIME PROPS AFTER CAR LEVEL 10
        if (carItem.ID >= 10)
        {
            ((MainPanel)UIManager.Instance.GetPanel(PanelType.MainPanel)).UnlockTimeProp();
        }


        if (carItem.ID >= 3)
        {
            isLevelThreeOrAbove = true;

            Debug.Log("TJCfg.adOpen" + TJCfg.adOpen+"@@@@@@@@@@@@");

            // A packageType of 0 gives no diamonds from level 3 up. Any other value pays
            // newcar_addiamond instead of newcar_diamond.
            if (CarGameController.Instance.packageType == 0)
            {
                diamondReward.SetActive(false);
                freeBtn.gameObject.SetActive(false);
                diamondreward = 0;
            }
            else
            {
                diamondreward = carItem.newcar_addiamond;
                diamondrewardTxt.text = diamondreward.ToString();
                diamondReward.SetActive(true);
                if (diamondreward > 0)
                {
                    // When the ad check fails, the free button is hidden and the plain reward
                    // button is shown. When it passes, only the free button is turned on, and the
                    // reward button keeps its current state.
                    if (TJCfgHelp.TJCfgCanShowAD())
                    {
                        freeBtn.gameObject.SetActive(true);
                    }
                    else
                    {
                        rewardBtn.gameObject.SetActive(true);
                        freeBtn.gameObject.SetActive(false);
                    }
                }
                else
                {
                    diamondReward.SetActive(false);
                    freeBtn.gameObject.SetActive(false);
                }
            }

        }
        else
        {
            isLevelThreeOrAbove = false;
            diamondreward = carItem.newcar_diamond;
            if (diamondreward > 0)
            {
                diamondReward.SetActive(true);
            }
            else
            {
                diamondReward.SetActive(false);
            }
            freeBtn.gameObject.SetActive(false);

        }
        // Runs after every branch so the label matches diamondreward, which is 0 or less wherever
        // the reward object is hidden.
        diamondrewardTxt.text = diamondreward.ToString();
        MrAdManager.Event("car_level", "owncarlevel", carItem.ID.ToString());
    }

    void CloseBtnClick()
    {
        RewardBtnClick();
        SoundControl.Instance.PlaySoundUI("umenucl01", 1f);
    }

    IEnumerator SingleButtonShow()
    {
        rewardBtn.gameObject.SetActive(false);
        yield return new WaitForSeconds(3f);
        rewardBtn.gameObject.SetActive(true);
    }

    public override void OnEnter()
    {
        SoundControl.Instance.PlaySoundUI("level_up", 1f);
        this.gameObject.SetActive(true);
        panelRoot.localScale = Vector3.zero;
        // SetUpdate(true) makes both tweens ignore Time.timeScale, so the panel still animates
        // while the game is paused.
        CG = this.gameObject.GetOrAddComponent<CanvasGroup>();
        CG.DOKill();
        CG.alpha = 0;
        CG.DOFade(1, 0.2f).SetUpdate(true).SetEase(Ease.Linear);
        panelRoot.DOScale(Vector3.one, 0.2f).SetUpdate(true).SetEase(Ease.OutBack);
        // Cleared so clicks work on the reopened panel.
        Closing = false;
        MrAdManager.Instance.ShowBanner();
    }

    public override void OnExit()
    {
        // A second call while closing returns at once. The object is deactivated, and Closing is
        // cleared, only when the 0.2 s scale tween completes.
        if (Closing) return;
        Closing = true;
        CG.DOKill();
        CG.DOFade(0, 0.2f).SetUpdate(true).SetEase(Ease.InBack);
        panelRoot.DOScale(Vector3.zero, 0.2f).SetUpdate(true).SetEase(Ease.InBack).OnComplete(() =>
        {
            this.gameObject.SetActive(false);
            Closing = false;

        });
        MrAdManager.Instance.CloseBanner();
    }

    void RewardBtnClick()
    {
        Debug.Log("GetAward new var");
        if (Closing) return;
        SoundControl.Instance.PlaySoundUI("GetAward", 1f);
        // A reward of 0 or less skips both the credit and the diamond effect.
        if (diamondreward > 0)
        {
            Debug.Log("GetAward new var");
            GameData.Instance.diamondsNum += diamondreward;

            CurrencyEffect.PlayEffect(CurrencyEffect.CurrencyType.diamond, 20, diamondReward.transform.position, 0);
        }
        OnExit();
        // Guide steps advance only while isGuide is below 2 and the saved guide flag is "1". An
        // isGuide of 0 becomes 1 and plays guide B, 1 becomes 2 and plays the first guide
        // animation, and at 2 nothing runs.
        if (CarGameController.Instance.isGuide < 2)
        {
            if (GameData.Instance.waterParkMessage.Guide == "1")
            {
                GameController.Instance.GuideDaily = false;
                if (CarGameController.Instance.isGuide > 0)
                {
                    CarGameController.Instance.isGuide++;
                    CarGameController.Instance.guidePanel.FirstGuideAnim();
                }
                else
                {
                    CarGameController.Instance.isGuide++;
                    CarGameController.Instance.GuidePanelB.PlayGuideBAnim();
                }
            
            }
        }

        CarGameController.EventDispatcher.DispatchEvent("event_updatecoin", GameData.Instance.coinNum);
        MrAdManager.Event("unlock1");

    }

    void FreeBtnClick()//看广告免费获取钻石
    {
        // Only the click is blocked while closing. The callback adds twice the reward, so 15
        // diamonds pay 30.
        if (Closing) return;
        MrAdManager.Instance.ShowIncent(delegate
        {
            SoundControl.Instance.PlaySoundUI("GetAward", 1f);
            if (diamondreward > 0)
            {
                CurrencyEffect.PlayEffect(CurrencyEffect.CurrencyType.diamond, 20, diamondReward.transform.position, 0);
            }
            GameData.Instance.diamondsNum += diamondreward * 2;
            OnExit();
            CarGameController.EventDispatcher.DispatchEvent("event_updatecoin", GameData.Instance.coinNum);
            MrAdManager.Event("unlock2");
        });
    }

    public override void UpdateCoin(double coinnum)
    {
        // Skipped while the panel is inactive; OnEnable refreshes only the diamond and currency
        // labels.
        if (gameObject.activeInHierarchy)

        {
            coinTxt.text = MyExtension.FormatNum((decimal)coinnum, 2);

        }

    }

}
