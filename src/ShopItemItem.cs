/*
 * Shows one upgrade card: speed (type 1) or discount (any other type) at a given level. Init fills
 * the text, sets the price to itemData.price × 10000 coins and syncs the state. SyncItemState
 * compares the card's level with BuyCarManager's maximum for that type: at or below is unlocked,
 * exactly one above can be unlocked, and anything higher is locked. Buy deducts coins, sets the
 * maximum to this level, saves and asks ShopPanel to refresh. GetSortValue supplies the ordering
 * key.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopItemItem : MonoBehaviour
{
    public GameObject speed;
    public GameObject disCount;
    public GameObject UnlockBtn;
    public GameObject LockedBtn;
    public GameObject UnLocked;
    
    public Text percent;
    public Text cardName;
    public Text cardDesc;
    public Text price;


    /// <summary>
    /// A coin amount, compared directly with GameData.Instance.coinNum in Buy.
    /// </summary>
    public double _price;

    private itemData itemData;

    public ShopItemState shopItemState;

    public enum ShopItemState { 
        unlocked,
        locked,
        canUnLock
    }

    public ShopItemItem Init(itemData _itemData)
    {
        this.itemData = _itemData;

        speed.SetActive(this.itemData.type == 1);
        disCount.SetActive(this.itemData.type == 2);

        // This "value%" text is reused inside both descriptions below.
        percent.text = UtilTools.StringBuilder($"{this.itemData.value}%");

        if (this.itemData.type == 1)
        {
            cardName.text = UtilTools.StringBuilder("增益卡等级" + this.itemData.level);
            cardDesc.text = UtilTools.StringBuilder("所有萌宠收益增加" + percent.text);
        }
        else
        {
            cardName.text = UtilTools.StringBuilder("打折卡等级" + this.itemData.level);
            cardDesc.text = UtilTools.StringBuilder("所有萌宠价格减少" + percent.text);
        }

       
        // For example, a price of 2.5 becomes 25000, which displays as "25.00k".
        _price = this.itemData.price * 10000;
        // _price is a double, so the double overload below formats it.
        price.text = NumToString(_price);

        SyncItemState();

        this.gameObject.SetActive(true);

        return this;
    }


    /// <summary>
    /// 同步可购买状态并显示UI
    /// </summary>
    public void SyncItemState()
    {

        if (this.itemData.type == 1)
        {
            // A level at or below the bought maximum counts as owned, so buying level 3 also marks
            // levels 1 and 2 as unlocked.
            if (itemData.level <= BuyCarManager.Instance.MaxSpeedlevel)
            {
                shopItemState = ShopItemState.unlocked;
            }
            else if (itemData.level == BuyCarManager.Instance.MaxSpeedlevel + 1)
            {
                shopItemState = ShopItemState.canUnLock;
            }
            else
            {
                shopItemState = ShopItemState.locked;
            }
        }
        else
        {
            if (itemData.level <= BuyCarManager.Instance.MaxDiscountlevel)
            {
                shopItemState = ShopItemState.unlocked;
            }
            else if (itemData.level == BuyCarManager.Instance.MaxDiscountlevel + 1)
            {
                shopItemState = ShopItemState.canUnLock;
            }
            else
            {
                shopItemState = ShopItemState.locked;
            }
        }

        // Exactly one of the three buttons is visible, matching the state.
        UnlockBtn.gameObject.SetActive(shopItemState == ShopItemState.canUnLock);

        LockedBtn.gameObject.SetActive(shopItemState == ShopItemState.locked);

        UnLocked.gameObject.SetActive(shopItemState == ShopItemState.unlocked);
    }

    /// <summary>
    /// 礼包金币显示
    /// </summary>
    /// <param name="num"></param>
    /// <returns></returns>
    private string NumToString(decimal num)
    {
        // Values are scaled by powers of 1000 with two decimals. For example, 1234567 becomes
        // "1.23m". Anything from 10^15 up, and any value not caught above, shows "999.00t".
        string _num = "";
        if (num < 1000)
        {
            // Below 1000 the value is rounded to a whole number with no suffix.
            _num = num.ToString("f0");
        }
        else if (num >= 1000 && num < 1000000)
        {
            _num = (num / 1000).ToString("f2") + "k";
        }
        else if (num >= 1000000 && num < 1000000000)
        {
            _num = (num / 1000000).ToString("f2") + "m";
        }
        else if (num >= 1000000000 && num < 1000000000000)
        {
            _num = (num / 1000000000).ToString("f2") + "b";
        }
        else if (num >= 1000000000000 && num < 1000000000000000)
        {
            _num = (num / 1000000000000).ToString("f2") + "t";
        }
        else
        {
            _num = 999.ToString("f2") + "t";
        }
        return _num;
    }

    /// <summary>
    /// 礼包金币显示
    /// </summary>
    /// <param name="num"></param>
    /// <returns></returns>
    private string NumToString(double num)
    {
        string _num = "";
        if (num < 1000)
        {
            _num = num.ToString("f0");
        }
        else if (num >= 1000 && num < 1000000)
        {
            _num = (num / 1000).ToString("f2") + "k";
        }
        else if (num >= 1000000 && num < 1000000000)
        {
            _num = (num / 1000000).ToString("f2") + "m";
        }
        else if (num >= 1000000000 && num < 1000000000000)
        {
            _num = (num / 1000000000).ToString("f2") + "b";
        }
        else if (num >= 1000000000000 && num < 1000000000000000)
        {
            _num = (num / 1000000000000).ToString("f2") + "t";
        }
        else
        {
            _num = 999.ToString("f2") + "t";
        }
        return _num;
    }

    public void Buy()
    {
        // Only a price strictly above the balance is refused, so an exact balance can buy.
        if (_price > GameData.Instance.coinNum)
        {
            TipManager.ins.ShowText("金币不足");
            return;
        }
        GameData.Instance.coinNum -= _price;

        this.itemData.active = "1";
        if (itemData.type == 1)
        {
            // The maximum is set to this card's level rather than raised by one. Buying is offered
            // only in the canUnLock state, which is exactly one above the current maximum.
            BuyCarManager.Instance.MaxSpeedlevel = itemData.level;
            BuyCarManager.Instance.SyncSpeed();
        }
        else
        {
            BuyCarManager.Instance.MaxDiscountlevel = itemData.level;
            BuyCarManager.Instance.SyncDisCount();
        }

        // ShopPanel refreshes every card, since this purchase changes which level can be unlocked
        // next.
        GameData.Instance.SaveData();
        (UIManager.Instance.GetPanel(PanelType.ShopPanel) as ShopPanel).RefreshItemState();
    }

    /// <summary>
    /// 获取权重值排序
    /// 可解锁(先收益 再折扣)
    /// 已锁(先收益 再折扣)
    /// 已解锁(先收益 再折扣 并按等级排序)
    /// </summary>
    /// <returns></returns>
    public int GetSortValue()
    {
        // Speed cards come before discount cards within each state. canUnLock gives 0 or 1, locked
        // gives 2 or 3, and unlocked gives 4 + level or 1004 + level.
        if (shopItemState == ShopItemState.canUnLock)
        {
            if (itemData.type == 1)
            {
                return 0;
            }
            else
            {
                return 1;
            }
        }
        else if(shopItemState == ShopItemState.locked)
        {
            if (itemData.type == 1)
            {
                return 2;
            }
            else
            {
                return 3;
            }
        }
        else if (shopItemState == ShopItemState.unlocked)
        {
            if (itemData.type == 1)
            { 
                // For example, speed level 3 gives 7 and discount level 3 gives 1007. Speed cards
                // stay ahead up to speed level 1000.
                return 4 + itemData.level;
            }
            else
            {
                //折扣卡排在所有等级的收益卡之后
                return 1004 + itemData.level;
            }
        }
        else
        {
            return -1;
        }
    }
}
