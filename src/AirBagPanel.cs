/*
 * Offers one gift, picked at random on each enable, that the player claims by paying 3 diamonds or
 * by finishing a rewarded ad. OnEnter animates the panel in and calls ButtonState to pick which
 * claim button is visible. OnExit animates it out, then hides it and calls CheckShowAwardRoot on
 * mainPanel. Both claim paths grant the gift, copy it to mainPanel.lotteryGift and close the
 * panel. Closing blocks repeat exits and claims while the exit animation runs, and OnExit needs
 * the CG that OnEnter assigns.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using System;

public class AirBagPanel : BasePanel
{
    public Button rewardBtn;
    public Button freeBtn;

    public Button closeBtn;

    public LotteryPanel.LotteryGift lotteryGift;
    public GameObject CarX4;
    public GameObject SpeedUpX5;

    MainPanel mainPanel;
    CanvasGroup CG;
    public Transform panelRoot;

    private void Awake()
    {
        closeBtn.onClick.AddListener(CloseBtnClick);
        rewardBtn.onClick.AddListener(RewardBtnClick);
        freeBtn.onClick.AddListener(FreeBtnClick);
    }

    private void OnEnable()
    {
        //随机奖品
        lotteryGift =  UnityEngine.Random.Range(0, 2) == 0 ?  LotteryPanel.LotteryGift.CarX4 : LotteryPanel.LotteryGift.SpeedUpX5;

        // Range(0, 2) on ints returns 0 or 1, so each gift has even odds and exactly one of the
        // two gift objects stays active.
        CarX4.SetActive(lotteryGift == LotteryPanel.LotteryGift.CarX4);
        SpeedUpX5.SetActive(lotteryGift == LotteryPanel.LotteryGift.SpeedUpX5);

        mainPanel = UIManager.Instance.GetPanel(PanelType.MainPanel) as MainPanel;
    }

    private void CloseBtnClick()
    {
        SoundControl.Instance.PlaySoundUI("umenucl01");
        OnExit();
    }

    bool Closing = false;
    public override void OnEnter()
    {
        SoundControl.Instance.PlaySoundUI("level_up");
        gameObject.SetActive(true);
        panelRoot.localScale = Vector3.zero;

        CG = gameObject.GetOrAddComponent<CanvasGroup>();
        // Stops any fade still running from an earlier exit so it cannot pull alpha back down
        // during the new fade-in.
        CG.DOKill();
        CG.alpha = 0f;
        // SetUpdate(true) runs these tweens on unscaled time, so they still play while
        // Time.timeScale is 0.
        CG.DOFade(1, 0.2f).SetUpdate(true).SetEase(Ease.Linear);
        panelRoot.DOScale(Vector3.one, 0.2f).SetUpdate(true).SetEase(Ease.OutBack);
        Closing = false;
        // ButtonState below sets freeBtn's active state on every path, so its choice replaces this
        // one.
        CarGameController.Instance.AdObjActive(freeBtn.gameObject);
        MrAdManager.Instance.ShowBanner();
        ButtonState();
    }
    /// <summary>
    /// With ads unavailable only the diamond button shows, and with fewer than 3 diamonds only the
    /// ad button shows. Otherwise GaiLv picks, showing the ad button about two times in three.
    /// </summary>
    public void ButtonState()
    {
        if (!TJCfgHelp.TJCfgCanShowAD())
        {
            rewardBtn.gameObject.SetActive(true);
            freeBtn.gameObject.SetActive(false);
            return;
        }
        if (GameData.Instance.diamondsNum < 3)
        {
            rewardBtn.gameObject.SetActive(false);
            freeBtn.gameObject.SetActive(true);
            return;
        }
        if (GaiLv())
        {
            freeBtn.gameObject.SetActive(true);
            rewardBtn.gameObject.SetActive(false);
        }
        else
        {
            freeBtn.gameObject.SetActive(false);
            rewardBtn.gameObject.SetActive(true);
        }
    }
    public override void OnExit()
    {
        if (Closing)
        {
            return;
        }
        Closing = true;
        CG.DOKill();
        CG.DOFade(0, 0.2f).SetUpdate(true).SetEase(Ease.InBack);
        panelRoot.DOScale(0, 0.2f).SetUpdate(true).SetEase(Ease.InBack).OnComplete(() =>
        {
            gameObject.SetActive(false);
            Closing = false;
            mainPanel.CheckShowAwardRoot();
        });
        MrAdManager.Instance.CloseBanner();
    }

    /// <summary>
    /// Diamonds are checked again here because the count can change after ButtonState ran.
    /// </summary>
    private void RewardBtnClick()
    {
        if (Closing)
        {
            return;
        }
        if (GameData.Instance.diamondsNum < 3)
        {
            TipManager.ins.ShowText("钻石不足");
            return;
        }
        GameData.Instance.diamondsNum -= 3;
        SoundControl.Instance.PlaySoundUI("GetAward");
        switch (lotteryGift)
        {
            case LotteryPanel.LotteryGift.CarX4:
                CarGameController.Instance.AddFreeCar(4, 2);
                break;
            case LotteryPanel.LotteryGift.SpeedUpX5:
                CarGameController.Instance.Addup5SpeedTime();
                break;
        }
        mainPanel.lotteryGift = lotteryGift;
        OnExit();
        MrAdManager.Event("diaairz");
        MrAdManager.Event("allairz");
    }

    private void FreeBtnClick()
    {
        if (Closing)
        {
            return;
        }
        // The gift is granted only in the ad's completion callback, and that callback does not
        // recheck Closing.
        MrAdManager.Instance.ShowIncent(() =>
        {
            SoundControl.Instance.PlaySoundUI("GetAward");
            switch (lotteryGift)
            {
                case LotteryPanel.LotteryGift.CarX4:
                    CarGameController.Instance.AddFreeCar(4, 2);
                    break;
                case LotteryPanel.LotteryGift.SpeedUpX5:
                    CarGameController.Instance.Addup5SpeedTime();
                    break;
            }
            mainPanel.lotteryGift = lotteryGift;
            OnExit();
            MrAdManager.Event("allairz");
            MrAdManager.Event("advairz");
        });

    }
    int missesInRow = 0;
    /// <summary>
    /// Range(0, 3) yields 0, 1 or 2, so a roll returns true two times in three. After a false,
    /// missesInRow is 1 and the next call returns true outright, so two falses never come in a row.
    /// </summary>
    bool GaiLv()
    {
        if (missesInRow == 1)
        {
            missesInRow = 0;
            return true;
        }
        else
        {
            if (UnityEngine.Random.Range(0, 3) < 2)
            {
                missesInRow = 0;
                return true;
            }
            else
            {
                missesInRow = 1;
                return false;
            }
        }
    }
}
