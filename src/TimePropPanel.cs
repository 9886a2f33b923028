/*
 * Sells stretches of idle coin income for diamonds. Opening the panel pops it in and computes
 * three rewards, each equal to the current per-second output from SlotPanel times 4, 24 or 48
 * hours. These are stored in fields and shown formatted. Each buy button checks the diamond
 * balance, deducts its price, adds the stored reward to the coin total and dispatches
 * event_updatecoin with the new total; with too few diamonds it only shows a tip. The buttons
 * grant the amounts computed at the last OnEnter, so output changes while the panel is open are
 * not reflected.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
/*
 * 时间道具界面脚本
 * Date : 2021/02/04
 */
public class TimePropPanel : BasePanel
{
    public Button closeBtn;
    public Transform panel;
    public Text rewardCoinTxt1,rewardCoinTxt2,rewardCoinTxt3;


    /// <summary>
    /// Set only in OnEnter and read by the buy buttons; before the first OnEnter they are 0.
    /// </summary>
    decimal reward1;
    decimal reward2;
    decimal reward3;
    private void Awake()
    {
        closeBtn.onClick.AddListener(CloseBtnClick);
    }

    void CloseBtnClick()
    {
        OnExit();
    }

    public override void OnEnter()
    {
        // The dialog pops from zero scale on unscaled time, so it animates even while
        // Time.timeScale is 0.
        panel.localScale = Vector3.zero;
        gameObject.SetActive(true);
        panel.DOScale(Vector3.one, 0.2f).SetUpdate(true).SetEase(Ease.OutBack);
        rewardCoinTxt1.text  = GetReward4Hour();
        rewardCoinTxt2.text = GetReward1Day();
        rewardCoinTxt3.text = GetReward2Day();
    }
    //4小时获得产量
    string GetReward4Hour()
    {
        double outcoinSpeed = SlotPanel.Instance.UpdateOutccputSpeed();
        // 4 × 60 × 60 = 14400 seconds, so at 2.5 coins per second the reward is 36000. The cast
        // from double to decimal throws OverflowException if the product is NaN or outside
        // decimal's range.
        reward1 = (decimal)(outcoinSpeed * 4 * 60 * 60);
        return reward1.FormatNum(2);
    }
    //1天获得产量
    string GetReward1Day()
    {
        double outcoinSpeed = SlotPanel.Instance.UpdateOutccputSpeed();
        // 86400 seconds: 2.5 coins per second gives 216000.
        reward2 = (decimal)(outcoinSpeed * 24 * 60 * 60);
        return reward2.FormatNum(2);
    }
    //2天获得产量
    string GetReward2Day()
    {
        double outcoinSpeed = SlotPanel.Instance.UpdateOutccputSpeed();
        // 172800 seconds: 2.5 coins per second gives 432000.
        reward3 = (decimal)(outcoinSpeed * 48 * 60 * 60);
        return reward3.FormatNum(2);
    }

    public override void OnExit()
    {
        // The object is deactivated only once the shrink finishes.
        panel.DOScale(Vector3.zero, 0.2f).SetUpdate(true).SetEase(Ease.InBack).OnComplete(() =>
        {
            gameObject.SetActive(false);
        });
    }

    /// <summary>
    /// 数字转换为字符串功能，数字大于1000转换为k 大于1000000转换为m
    /// </summary>
    /// <param name="num"></param>
    /// <returns></returns>
    private string NumToString(decimal num)
    {
        string str = "";
        if (num < 1000)
        {
            str = num.ToString("f0");
        }
        else if (num < 1000000)
        {
            str = (num / 1000).ToString("f2") + "k";
        }
        else if (num < 1000000000)
        {
            str = (num / 1000000).ToString("f2") + "m";
        }
        else if (num < 1000000000000)
        {
            str = (num / 1000000000).ToString("f2") + "b";
        }
        else if (num < 1000000000000000)
        {
            str = (num / 1000000000000).ToString("f2") + "t";
        }
        else
        {
            str = 999.ToString("f2") + "t";
        }
        return str;
    }

    /// <summary>
    /// 4小时购买按钮
    /// </summary>
    public void BuyBtn1Click()
    {
        // Price is 55 diamonds, deducted before the coins are added; a balance of exactly 55 is
        // enough and leaves 0.
        if (GameData.Instance.diamondsNum >= 55)
        {
            SoundControl.Instance.PlaySoundUI("GetAward");
            GameData.Instance.diamondsNum -= 55;
            CurrencyEffect.PlayEffect(CurrencyEffect.CurrencyType.coin, 100, Vector3.zero);
            GameData.Instance.coinNum+=(double)reward1;
            CarGameController.EventDispatcher.DispatchEvent("event_updatecoin", GameData.Instance.coinNum);
        }
        else
        {
            TipManager.ins.ShowText("钻石不足");
        }
    }
    /// <summary>
    ///24小时购买按钮
    /// </summary>
    public void BuyBtn2Click()
    {
        if (GameData.Instance.diamondsNum >= 255)
        {
            SoundControl.Instance.PlaySoundUI("GetAward");
            GameData.Instance.diamondsNum -= 255;
            CurrencyEffect.PlayEffect(CurrencyEffect.CurrencyType.coin, 100, Vector3.zero);
            GameData.Instance.coinNum += (double)reward2;
            CarGameController.EventDispatcher.DispatchEvent("event_updatecoin", GameData.Instance.coinNum);
        }
        else
        {
            TipManager.ins.ShowText("钻石不足");
        }
    }
    /// <summary>
    ///48小时购买按钮
    /// </summary>
    public void BuyBtn3Click()
    {
        // Same flow at a price of 430 diamonds for the 48-hour amount.
        if (GameData.Instance.diamondsNum >= 430)
        {
            SoundControl.Instance.PlaySoundUI("GetAward");
            GameData.Instance.diamondsNum -= 430;
            CurrencyEffect.PlayEffect(CurrencyEffect.CurrencyType.coin, 100, Vector3.zero);
            GameData.Instance.coinNum += (double)reward3;
            CarGameController.EventDispatcher.DispatchEvent("event_updatecoin", GameData.Instance.coinNum);
        }
        else
        {
            TipManager.ins.ShowText("钻石不足");
        }
    }



}
