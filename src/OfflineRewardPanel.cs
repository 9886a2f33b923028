/*
 * Shows the coins earned while away. SetReward stores the amount and its label. OnEnter fades and
 * scales the panel in and holds back the claim button for a second. The claim button or the
 * ad-backed double button then adds the coins and closes the panel. OnExit sets Closing and
 * ignores repeat calls, the claim handlers return while the flag is set, and the close tween
 * clears it; CG is fetched in OnEnter, so OnExit needs OnEnter to have run.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using DG.Tweening;
public class OfflineRewardPanel : BasePanel
{
    public Button rewardBtn;
    public Button doubleBtn;
    public Button closeBtn;
    public Text rewardText;
    public Transform coinFactory;

    CanvasGroup CG;
    public Transform panelRoot;
    bool Closing = false;
    double reward;
    void Awake()
    {
        closeBtn.onClick.AddListener(CloseBtnClick);
        rewardBtn.onClick.AddListener(RewardBtnClick);
        doubleBtn.onClick.AddListener(DoubleBtnClick);
    }
    void OnEnable()
    {
    }

    IEnumerator WaitForShowGetBtn()
    {
        rewardBtn.gameObject.SetActive(false);
        yield return new WaitForSeconds(1f);
        rewardBtn.gameObject.SetActive(true);
    }

    void CloseBtnClick()
    {
        OnExit();
        SoundControl.Instance.PlaySoundUI("umenucl01", 1f);
    }

    public override void OnEnter()
    {
        this.gameObject.SetActive(true);
        // Started by name, this hides the claim button for one second after opening.
        StartCoroutine("WaitForShowGetBtn");
        panelRoot.localScale = Vector3.zero;
        CG = this.gameObject.GetOrAddComponent<CanvasGroup>();
        CG.DOKill();
        CG.alpha = 0;
        CG.DOFade(1, 0.2f).SetUpdate(true).SetEase(Ease.Linear);
        panelRoot.DOScale(Vector3.one, 0.2f).SetUpdate(true).SetEase(Ease.OutBack);
        Closing = false;

        CarGameController.Instance.AdObjActive(doubleBtn.gameObject);
        MrAdManager.Event("downprofit4");
        MrAdManager.Instance.ShowBanner();
    }

    public override void OnExit()
    {
        if (Closing) return;
        Closing = true;
        CG.DOKill();
        CG.DOFade(0, 0.2f).SetUpdate(true).SetEase(Ease.InBack);
        panelRoot.DOScale(Vector3.zero, 0.2f).SetUpdate(true).SetEase(Ease.InBack).OnComplete(() =>
            {
                this.gameObject.SetActive(false);
                Closing = false;
                // The named timer is removed only after the panel has fully faded out.
                TimerManager.Destroy("UpSpeedPanelShowTime");
            });
        MrAdManager.Event("downprofit3");
        MrAdManager.Instance.CloseBanner();
    }

    public void SetReward(double _reward)
    {
        // Must be set before either claim button is pressed, since both handlers read this stored
        // value.
        reward = _reward;
        rewardText.text = MyExtension.FormatNum((decimal)reward, 2);
    }

    void RewardBtnClick()
    {
        if (Closing) return;
        SoundControl.Instance.PlaySoundUI("GetAward", 1f);
        CurrencyEffect.PlayEffect(CurrencyEffect.CurrencyType.coin, 100, coinFactory.position, 0);
        GameData.Instance.coinNum += reward;
        OnExit();
        MrAdManager.Event("downprofit1");
    }

    void DoubleBtnClick()
    {
        if (Closing) return;
        MrAdManager.Instance.ShowIncent(delegate
        {
            SoundControl.Instance.PlaySoundUI("GetAward", 1f);
            CurrencyEffect.PlayEffect(CurrencyEffect.CurrencyType.coin, 100, coinFactory.position, 0);
            // Paid only when ShowIncent runs the callback, at twice the stored amount.
            GameData.Instance.coinNum += reward*2;
            OnExit();
            MrAdManager.Event("downprofit2");
        });
    }

    #region tools
    /// <summary>
    /// Shortens a number with a k, m, b or t suffix and two decimals. For example, 1500 gives
    /// "1.50k" and 2345678 gives "2.35m". Values under 1000 print unchanged, and anything from
    /// 10^15 up prints "999.00t".
    /// </summary>
    string NumToString(double num)
    {
        string resultStr = "";
        if (num < 1000)
        {
            resultStr = num.ToString();
        }
        else if (num < 1000000)
        {
            resultStr = (num / 1000).ToString("f2") + "k";
        }
        else if (num < 1000000000)
        {
            resultStr = (num / 1000000).ToString("f2") + "m";
        }
        else if (num < 1000000000000)
        {
            resultStr = (num / 1000000000).ToString("f2") + "b";
        }
        else if (num < 1000000000000000)
        {
            resultStr = (num / 1000000000000).ToString("f2") + "t";
        }
        else
        {
            resultStr = 999.ToString("f2") + "t";
        }
        return resultStr;
    }
    #endregion
}
