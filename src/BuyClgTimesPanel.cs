/*
 * Sells one extra challenge attempt for 10 diamonds or for a rewarded ad. Either path increments
 * challengTimes, refreshes the main panel's challenge display, closes the panel and saves. OnEnter
 * and OnExit fade the backdrop and scale the panel in or out over 0.2 seconds, and show or close
 * the banner.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class BuyClgTimesPanel : BasePanel
{
    public Image recttransImg;
    public Transform panel;
    public Button buyBtn;
    public Button freeBtn;
    public Button closeBtn;

    private void Awake()
    {
        buyBtn.onClick.AddListener(BuyBtnClick);
        freeBtn.onClick.AddListener(FreeBtnClick);
        closeBtn.onClick.AddListener(CloseBtnClick);
    }

    public override void OnEnter()
    {
        gameObject.SetActive(true);
        // Alpha starts at 0 so the backdrop rises to 0.9 from nothing.
        recttransImg.color = new Color(0f, 0f, 0f, 0f);
        panel.localScale = Vector3.zero;

        // The backdrop fade uses scaled time, while the panel scale below is set to unscaled time.
        recttransImg.DOFade(0.9f, 0.2f);
        panel.DOScale(1, 0.2f).SetEase(Ease.OutBack).SetUpdate(true).OnComplete(() =>
        {
            return;
        });
        MrAdManager.Instance.ShowBanner();
    }

    public override void OnExit()
    {
        recttransImg.DOFade(0, 0.2f);
        panel.DOScale(0, 0.2f).SetEase(Ease.InBack).SetUpdate(true).OnComplete(() =>
        {
            gameObject.SetActive(false);
        });
        MrAdManager.Instance.CloseBanner();
    }

    private void BuyBtnClick()
    {
        // Because the test is >=, exactly 10 diamonds are enough and leave 0.
        if (GameData.Instance.diamondsNum >=10)
        {
            GameData.Instance.diamondsNum -= 10;
            GameData.Instance.challengTimes++;
            (UIManager.Instance.GetPanel(PanelType.MainPanel) as MainPanel).UpdateChallenge();
            OnExit();
            GameData.Instance.SaveData();
            TipManager.ins.ShowText("购买成功");
            MrAdManager.Event("coin_ticket");
        }
        else
        {
            TipManager.ins.ShowText("钻石不足");
        }
    }

    private void FreeBtnClick()
    {
        // Nothing is granted unless the ad's completion callback runs.
        MrAdManager.Instance.ShowIncent(() =>
        {
            GameData.Instance.challengTimes++;
            (UIManager.Instance.GetPanel(PanelType.MainPanel) as MainPanel).UpdateChallenge();
            OnExit();
            GameData.Instance.SaveData();
            MrAdManager.Event("ad_ticket");
        });

    }
    
    private void CloseBtnClick()
    {
        OnExit();
    }
}
