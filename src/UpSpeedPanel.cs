/*
 * Shows a speed-up reward popup that fades and scales in, displays a countdown read from
 * PlayerPrefs, and grants half an hour of coin output. OnEnter draws the countdown once, then
 * registers a named one-second repeating timer that keeps calling SyncTime until OnExit's closing
 * tween destroys it. The Closing flag is set by OnExit and cleared when its tween completes, and
 * while it is set the buttons ignore clicks. Only one of the diamond or advertisement buttons is
 * shown, chosen by whether ads may be shown.
 */
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.UI;
public class UpSpeedPanel : BasePanel
{
    //领取按钮
    public Button rewardBtn;
    //翻倍领取
    public Button doubleBtn;
    //关闭按钮
    public Button closeBtn;

    //3小时文本
    public Text timeText;
    public Slider timeSlider;
    //恭喜获得
    public Text Get30;


    /// <summary>
    /// Set in OnEnter, which has to run before OnExit uses it.
    /// </summary>
    private CanvasGroup CG;
    public Transform panelRoot;

    /// <summary>
    /// True from the start of OnExit until its closing tween finishes, blocking repeat exits and
    /// button clicks meanwhile.
    /// </summary>
    private bool Closing;

    void Awake()
    {
        closeBtn.onClick.AddListener(CloseBtnClick);
        rewardBtn.onClick.AddListener(RewardBtnClick);
        doubleBtn.onClick.AddListener(DoubleBtnClick);

    }

    void OnEnable()
    {

    }

    /// <summary>
    /// 关闭按钮点击
    /// </summary>
    private void CloseBtnClick()
    {
        OnExit();
        SoundControl.Instance.PlaySoundUI("umenucl01",1);
    }

    #region 进场出场动画
    public override void OnEnter()
    {
        // Draws the countdown right away instead of waiting for the repeating timer's first call.
        SyncTime(null);
        gameObject.SetActive(true);
        TimerManager.AddTimerRepeat("UpSpeedPanelShowTime", 1, SyncTime);
        panelRoot.localScale = Vector3.zero;

        CG = this.gameObject.GetOrAddComponent<CanvasGroup>();

        CG.DOKill();
        CG.alpha = 0;
        // SetUpdate(true) runs this and the scale tween on unscaled time, so they still play when
        // Time.timeScale is zero.
        CG.DOFade(1, 0.2f).SetUpdate(true).SetEase(Ease.Linear);

        var OutPut = SlotPanel.Instance.UpdateOutccputSpeed();
        // Shows speed × 30 × 60: a speed of 5 gives 9000, the same amount both claim buttons add.
        Get30.text = MyExtension.FormatNum((OutPut) *30*60, 2);
        
        panelRoot.DOScale(Vector3.one, 0.2f).SetUpdate(true).SetEase(Ease.OutBack);
        Closing = false;



        CarGameController.Instance.AdObjActive(doubleBtn.gameObject);
        // Exactly one claim button stays visible: the ad button when ads may be shown, otherwise
        // the diamond button.
        if (TJCfgHelp.TJCfgCanShowAD())
        {
            doubleBtn.gameObject.SetActive(true);
            rewardBtn.gameObject.SetActive(false);

        }
        else 
        {
            rewardBtn.gameObject.SetActive(true);
            doubleBtn.gameObject.SetActive(false);
        }
    }
    public override void OnExit()
    {
        // A second call during the fade-out is ignored, so the tweens and the timer removal happen
        // only once.
        if (Closing)
            return;

        Closing = true;
        CG.DOKill();

        CG.DOFade(0, 0.2f).SetUpdate(true).SetEase(Ease.InSine);


        panelRoot.DOScale(Vector3.zero, 0.2f).SetUpdate(true).SetEase(Ease.InSine).OnComplete(() => {

            this.gameObject.SetActive(false);
            Closing = false;
            // The countdown timer lives only while the panel is shown and is removed once the
            // panel is hidden.
            TimerManager.Destroy("UpSpeedPanelShowTime");
        });
    }
    #endregion
    /// <summary>
    /// 3小时时间同步
    /// </summary>
    private void SyncTime(object[] args)
    {

        
        // The stored value is a DateTime tick count kept as a string; an absent or empty entry
        // shows a zero countdown.
        string up2rateTargetString = PlayerPrefs.GetString("up2RateSpeedTarget");
        if (string.IsNullOrEmpty(up2rateTargetString))
        {
            timeText.text = "00:00";
            timeSlider.value = 0;
            return;
        }
        long up2rateTargetTicks = UtilTools.LongParse(up2rateTargetString, 0);
        DateTime up2rateTarget = new DateTime(up2rateTargetTicks);
        // Seconds left until the target; this becomes negative once the target has passed.
        int upSpeedSecond = (int)(up2rateTarget - DateTime.Now).TotalSeconds;
        // The slider spans 1800 seconds (30 minutes): 900 seconds left gives 0.5.
        timeSlider.value = upSpeedSecond / 1800f;
        timeText.text = UtilTools.TimeFormatWithoutHour(upSpeedSecond);

        
    }

    /// <summary>
    /// 领取按钮点击
    /// </summary>
    private void RewardBtnClick()
    {
        if (Closing)
            return;

        SoundControl.Instance.PlaySoundUI("GetAward",1);

        // Costs 10 diamonds: with 12 the balance drops to 2, with 9 only the tip shows; the sound
        // above plays in both cases.
        if (GameData.Instance.diamondsNum < 10)//钻石不足
        {
            TipManager.ins.ShowText ("钻石不足");
            return;
        }
        else //扣除钻石
            GameData.Instance.diamondsNum -= 10;

        SyncTime(null);
        
        MrAdManager.Event("diaspeedz");
        //产量
        double outcoinSpeed = SlotPanel.Instance.UpdateOutccputSpeed();
        CurrencyEffect.PlayEffect(CurrencyEffect.CurrencyType.coin, 100, Vector3.zero, 0);
        // Adds speed × 0.5 × 3600, i.e. speed × 1800, the amount shown in Get30; the panel stays
        // open afterwards.
        GameData.Instance.coinNum += (outcoinSpeed) * 0.5f * 60 * 60;


    }
    
    private void DoubleBtnClick()
    {
        if (Closing)
            return;
        // The reward is granted only when the ad callback reports success; otherwise nothing
        // changes.
        TJADHelp.ShowIncent((ok) => { 
            if(ok)
            {
                //产量
                double outcoinSpeed = SlotPanel.Instance.UpdateOutccputSpeed();
                CurrencyEffect.PlayEffect(CurrencyEffect.CurrencyType.coin, 100, Vector3.zero, 0);
                GameData.Instance.coinNum += (outcoinSpeed) * 0.5f * 60 * 60;
                MrAdManager.Event("advspeedz");
            }
        });
    }
}
