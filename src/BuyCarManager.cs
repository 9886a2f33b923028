/*
 * Decides how each car level can be bought, prices it in coins or diamonds, and applies the best
 * owned boost and discount cards. Awake restores the owned card levels and loads the card table,
 * and Start turns them into GameData.coinSpeed and the local discount. getCarCoinPrice reads that
 * discount, so SyncDisCount must run again whenever MaxDiscountlevel changes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 商店购车规则与增益卡/打折卡
/// 购买方式：高于最高车等级锁住；最高等级和低一级用钻石；低两级看广告（不能看广告时用钻石）；更低的用金币（1级总是金币）
/// 金币价格 100*2^(等级-1)，该等级每买一次涨7%，再按折扣减少；钻石价格 等级*3
/// </summary>
public class BuyCarManager : MonoBehaviour
{
    static BuyCarManager _instance;
    public static BuyCarManager Instance
    {
        get
        {
            if (_instance == null)
            {
                // Looked up lazily on the scene object named "Scripts"; the lookup fails if that
                // object is missing.
                _instance = GameObject.Find("Scripts").GetComponent<BuyCarManager>();
            }
            return _instance;
        }
    }

    public enum CanBuyState
    {
        coin,
        diamon,
        ad,
        locked
    }

    //打折卡折扣 0.1 = 10%
    public float discount;
    //已购买的增益卡/打折卡最高等级
    public int MaxSpeedlevel;
    public int MaxDiscountlevel;
    //商店里的卡
    public List<itemData> activeItems;

    void Awake()
    {
        MaxSpeedlevel = PlayerPrefs.GetInt("MaxSpeedlevel", 0);
        MaxDiscountlevel = PlayerPrefs.GetInt("MaxDiscountlevel", 0);
        activeItems = Table<itemData>.values;
    }

    void Start()
    {
        SyncSpeed();
        SyncDisCount();
    }

    public CanBuyState GetCanBuyState(int level)
    {
        int max = GameData.Instance.maxCarLevel;
        // Example with max 6: levels 1–3 use coins, 4 uses an ad (diamonds when no ad can show),
        // 5–6 use diamonds and 7 and up are locked; level 1 is tested first, so it is always coin.
        if (level == 1 || level <= max - 3)
        {
            return CanBuyState.coin;
        }
        if (level > max)
        {
            return CanBuyState.locked;
        }
        if (level == max - 2 && CarGameController.Instance.GetAdBtnState())
        {
            return CanBuyState.ad;
        }
        return CanBuyState.diamon;
    }

    public double getCarCoinPrice(int level)
    {
        int buyCount = PlayerPrefs.GetInt("CarBuyCount" + level, 0);
        // Example: level 3 bought twice before, with discount 0.1, gives floor(400 × 1.1449 × 0.9)
        // = 412.
        return Math.Floor(100 * Math.Pow(2, level - 1) * Math.Pow(1.07, buyCount) * (1 - Math.Round(discount, 2)));
    }

    public int getCarDiamondPrice(int level)
    {
        return level * 3;
    }

    /// <summary>
    /// 每个等级第5、10...次金币购买时弹出升级（+2级），否则-1
    /// </summary>
    public int CheckUpgradeCar(int level)
    {
        // Returns 2 whenever the stored count for the level is a multiple of five, zero included,
        // and the level is below GameData.MaxLevel.
        if (level < GameData.Instance.MaxLevel && PlayerPrefs.GetInt("CarBuyCount" + level, 0) % 5 == 0)
        {
            return 2;
        }
        return -1;
    }

    /// <summary>
    /// 增益卡：收益倍数 = 1 + 卡的百分比
    /// </summary>
    public void SyncSpeed()
    {
        PlayerPrefs.SetInt("MaxSpeedlevel", MaxSpeedlevel);
        itemData card = activeItems.Find(t => t.type == 1 && t.level == MaxSpeedlevel);
        // A card of value 20 gives 1.2; with no matching card, level 0 included, the rate stays 1.
        GameData.Instance.coinSpeed = card == null ? 1 : 1 + (decimal)card.value / 100;
    }

    public void SyncDisCount()
    {
        PlayerPrefs.SetInt("MaxDiscountlevel", MaxDiscountlevel);
        itemData card = activeItems.Find(t => t.type == 2 && t.level == MaxDiscountlevel);
        discount = card == null ? 0 : (float)card.value / 100;
    }
}
