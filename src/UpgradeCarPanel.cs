/*
 * Shows a car upgrade popup that compares the car just produced with a higher-level car and lets
 * the player claim the upgrade for diamonds or by watching a rewarded ad. SetCar is the entry
 * point: it fills both items, then opens the panel through OnEnter, which picks the visible claim
 * button, shows a bottom banner and plays the enter tweens. Either claim path puts the upgraded
 * car into SlotPanel's current creation slot, closes the panel and dispatches a coin event and,
 * from level 3, a mission event. OnExit removes the banner and, guarded by Closing, plays the
 * fade-out.
 */
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 升级小车弹窗
/// </summary>
public class UpgradeCarPanel : BasePanel
{
    //升级前后图
    public Text CarNameTxt;
    public Image carImage;
    public Text CarNameTxt2;
    public Image carImage2;
    //领取按钮
    public Button rewardBtn;
    //免费领取
    public Button freeBtn;

    //关闭按钮
    public Button closeBtn;

    public Image arrorImage;

    public Transform imageStart;
    public Transform imageEnd;

    //升级前小车
    private CarItem carItem;
    //升级后小车
    private CarItem upItem;

    /// <summary>
    /// Set in OnEnter, which has to run before OnExit uses it.
    /// </summary>
    private CanvasGroup CG;
    public Transform panelRoot;

    /// <summary>
    /// True from the start of OnExit's fade-out until it completes; both claim buttons ignore
    /// clicks while it is set.
    /// </summary>
    private bool Closing;

    void Awake()
    {
        closeBtn.onClick.AddListener(CloseBtnClick);
        rewardBtn.onClick.AddListener(RewardBtnClick);
        freeBtn.onClick.AddListener(FreeBtnClick);
    }

    void OnEnable()
    {

    }
 
    /// <summary>
    /// The target is the current item's ID plus levelUp, capped at MaxLevel: ID 8 with levelUp 3
    /// and MaxLevel 10 gives 10.
    /// </summary>
    public void SetCar(int currentlevel, int levelUp)//当前产生的等级 升级的等级
    {
        //设置升级前
        carItem = SlotManager.Instance.GetCarItemById(currentlevel);
        carImage.sprite = Resources.Load<Sprite>(carItem.SpritePath);
        carImage.SetNativeSize();
        CarNameTxt.text = "Lv." + carItem.ID;

        //设置升级后
        int next = carItem.ID + levelUp;
        if (next > GameData.Instance.MaxLevel)
            next = GameData.Instance.MaxLevel;
        
        upItem = SlotManager.Instance.GetCarItemById(next);
        carImage2.sprite = Resources.Load<Sprite>(upItem.SpritePath);
        carImage2.SetNativeSize();
        CarNameTxt2.text = "Lv." + upItem.ID;

        CarGameController.Instance.AdObjActive(freeBtn.gameObject);
        // upItem is assigned only above, and both claim handlers hand it to the slot, so SetCar
        // has to run before either button is clicked.
        OnEnter();
    }

    /// <summary>
    /// 关闭按钮点击
    /// </summary>
    private void CloseBtnClick()
    {
        SoundControl.Instance.PlaySoundUI("umenucl01", 1);
        OnExit();
    }

    #region 进场出场动画
    public override void OnEnter()
    {
        // The claim button is chosen before the panel becomes visible, so the right one is already
        // in place as it fades in.
        ButtonState();
        TJADHelp.ShowDownBanner();

        SoundControl.Instance.PlaySoundUI("level_up",1);

        gameObject.SetActive(true);

        panelRoot.localScale = Vector3.zero;

        CG = this.gameObject.GetOrAddComponent<CanvasGroup>();

        CG.DOKill();
        CG.alpha = 0;
        CG.DOFade(1, 0.2f).SetUpdate(true).SetEase(Ease.Linear);

        // The arrow starts moving only after the scale-in has finished.
        panelRoot.DOScale(Vector3.one, 0.2f).SetUpdate(true).SetEase(Ease.OutBack).OnComplete(() => {

            arrorImage.transform.position = imageStart.position;
            // SetLoops(-1) repeats forever; each loop snaps the arrow back to imageEnd's start
            // point and slides again. The loops of an earlier showing are killed first.
            arrorImage.transform.DOKill();
            arrorImage.DOKill();
            arrorImage.transform.DOMove(imageEnd.position, .5f).SetLoops(-1);
            // Resets to opaque white because a fade killed mid-way on an earlier showing can leave
            // the arrow partly transparent.
            arrorImage.color = Color.white;
            arrorImage.DOFade(0, .5f).SetLoops(-1);

        });
        Closing = false;

        MrAdManager.Event("findcarupz");
    }

    public override void OnExit()
    {
        // The banner is removed before the Closing check, so every call hides it, even one made
        // while a fade-out is already running.
        TJADHelp.RemoveBanner();
        if (Closing)
            return;

        Closing = true;
        CG.DOKill();

        CG.DOFade(0, 0.2f).SetUpdate(true).SetEase(Ease.InSine);


        panelRoot.DOScale(Vector3.zero, 0.2f).SetUpdate(true).SetEase(Ease.InSine).OnComplete(() => {

            this.gameObject.SetActive(false);
            Closing = false;

        });
    }
    #endregion
    /// <summary>
    /// 领取按钮点击
    /// </summary>
    private void RewardBtnClick()
    {
        if (Closing)
            return;
        
      
        SoundControl.Instance.PlaySoundUI("GetAward",1);

        // Costs 3 diamonds; the sound above plays even when only the tip is shown.
        if (GameData.Instance.diamondsNum < 3)//钻石不足
        {

            TipManager.ins.ShowText ("钻石不足");
            return;
        }
        else //扣除钻石
        {
            GameData.Instance.diamondsNum -= 3;
        }


        //领取升级后小车
        if (SlotPanel.Instance.currentCreateSlot != null && SlotPanel.Instance.currentCreateSlot.carItemUI != null)
        {
            //小车产生格得到小车
            SlotPanel.Instance.currentCreateSlot.carItemUI.SetItem(upItem);
            SlotPanel.Instance.playEffect(SlotPanel.Instance.currentCreateSlot.transform.position);
        }
        
        //隐藏面板
        OnExit();
        //显示当前金币
        CarGameController.EventDispatcher.DispatchEvent<double>("event_updatecoin", GameData.Instance.coinNum);
        //开启任务
        if (upItem.ID >= 3)
        {
            // Sent only for upgraded cars of level 3 and above; an upgrade to ID 2 sends none.
            CarGameController.EventDispatcher.DispatchEvent<int>("event_updatemission", upItem.ID);
        }


        MrAdManager.Event("diaupz");
    }
    private void FreeBtnClick()
    {
        if (Closing)
            return;

        // The callback takes no success flag and the whole claim runs inside it. Unlike
        // RewardBtnClick, no diamonds are spent and the panel starts closing before the car is
        // placed.
        MrAdManager.Instance.ShowIncent(() => {

            SoundControl.Instance.PlaySoundUI("GetAward",1);

            //隐藏面板
            OnExit();
            //显示当前金币
            CarGameController.EventDispatcher.DispatchEvent<double>("event_updatecoin", GameData.Instance.coinNum);

            //领取升级后小车
            if (SlotPanel.Instance.currentCreateSlot != null && SlotPanel.Instance.currentCreateSlot.carItemUI != null)
            {
                //小车产生格得到小车
                SlotPanel.Instance.currentCreateSlot.carItemUI.SetItem(upItem);
                SlotPanel.Instance.playEffect(SlotPanel.Instance.currentCreateSlot.transform.position);
            }
            //开启任务
            if (upItem.ID >= 3)
            {
                CarGameController.EventDispatcher.DispatchEvent<int>("event_updatemission", upItem.ID);
            }

            MrAdManager.Event("adupz");
        });
       
       
        
    }
    /// <summary>
    /// 金币更新
    /// </summary>
    /// <param name="coinnum"></param>
    public override void UpdateCoin(double coinnum)
    {
        // Does nothing while the panel is inactive in the hierarchy.
        if (this.gameObject.activeInHierarchy)
        {

            MyExtension.FormatNum((decimal)coinnum, 2);
        }
    }
    /// <summary>
    /// Without ads only the diamond button shows; with fewer than 5 diamonds, for example 4, only
    /// the ad button shows. Otherwise the buttons change only when GameController's ISGetReward
    /// flag is set: GaiLv picks the button and the flag is cleared, and while the flag stays unset
    /// the buttons keep whatever state they last had.
    /// </summary>
    public void ButtonState()
    {
        if (!TJCfgHelp.TJCfgCanShowAD()) {
            rewardBtn.gameObject.SetActive(true);
            freeBtn.gameObject.SetActive(false);
            return;
        }
        if (GameData.Instance.diamondsNum < 5)
        {
            rewardBtn.gameObject.SetActive(false);
            freeBtn.gameObject.SetActive(true);
        }
        else
        {
            if (GameController.Instance.ISGetReward)
            {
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

                GameController.Instance.ISGetReward = false;
            }

        }

    }
    /// <summary>
    /// 1 right after GaiLv returned false, otherwise 0.
    /// </summary>
    int missesInRow;
    /// <summary>
    /// Returns true with even odds, but never false twice in a row: after a false the next call
    /// returns true without rolling. Random.Range(0, 2) on ints yields 0 or 1, and the roll counts
    /// as true on 0, so false, true, true, false is possible but false, false is not.
    /// </summary>
    bool GaiLv()
    {
        if (missesInRow == 1)
        {
            missesInRow = 0;
            return true;
        }
        if (UnityEngine.Random.Range(0, 2) < 1)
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
