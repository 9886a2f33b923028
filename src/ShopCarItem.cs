/*
 * Shows one shop row for a car level. Init loads the car's name and sprite, then SyncItemState
 * gets the purchase state from BuyCarManager (locked, ad, coin or diamond). It then shows the
 * matching button, price and discount badge. Buy acts on the state cached by the last sync. Coin
 * and diamond purchases deduct currency only after SlotPanel creates the car, while the ad route
 * creates the car inside the ShowIncent callback. After the switch, a coin update is dispatched
 * and the data is saved.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class ShopCarItem : MonoBehaviour
{
    public Image carImage;
    public Text carName;

    public Text carLevelText;

    public Button canBuy;
    public GameObject adBuy;
    public GameObject canNotBuy;

    public Text diamondPrice;
    public Text coinPrice;


    private int carLevel;

    public Text recducePrice;

    private CarItem carItem;
    private double coinPriceCost;
    private int diamondPriceCost;

    /// <summary>
    /// Set by SyncItemState and read by Buy, so Buy uses the state from the most recent sync.
    /// </summary>
    private BuyCarManager.CanBuyState canBuyState;

    public ShopCarItem Init(int _carLevel)
    {
        this.carLevel = _carLevel;
        this.carLevelText.text = carLevel.ToString();

        // The level doubles as the car id.
        this.carItem = SlotManager.Instance.GetCarItemById(carLevel);
        this.carName.text = carItem.Name;

        this.carImage.sprite = Resources.Load<Sprite>(carItem.SpritePath);
        this.carImage.SetNativeSize();
        // This size replaces the native size set just above, so every sprite fits a 110 by 110
        // box.
        carImage.transform.GetComponent<RectTransform>().sizeDelta = new Vector2(110, 110);

        SyncItemState();

        gameObject.SetActive(true);

        return this;
    }

    /// <summary>
    /// 同步可购买状态并显示UI
    /// </summary>
    public void SyncItemState()
    { 
        // Every UI toggle below follows from this single state.
        canBuyState = BuyCarManager.Instance.GetCanBuyState(carLevel);

        // The normal buy button is shown for every state except locked and ad, which covers coin
        // and diamond.
        canBuy.gameObject.SetActive(canBuyState != BuyCarManager.CanBuyState.locked && canBuyState != BuyCarManager.CanBuyState.ad);

        adBuy.gameObject.SetActive(canBuyState == BuyCarManager.CanBuyState.ad);

        canNotBuy.gameObject.SetActive(canBuyState == BuyCarManager.CanBuyState.locked);

        diamondPrice.transform.parent.gameObject.SetActive(canBuyState == BuyCarManager.CanBuyState.diamon);

        coinPrice.transform.parent.gameObject.SetActive(canBuyState == BuyCarManager.CanBuyState.coin);

        carImage.color = canBuyState == BuyCarManager.CanBuyState.locked ? Color.black : Color.white;

        recducePrice.transform.parent.gameObject.SetActive(false);

        switch (canBuyState)
        {
            case BuyCarManager.CanBuyState.coin:
                    coinPriceCost = BuyCarManager.Instance.getCarCoinPrice(carLevel);
                    coinPrice.text = MyExtension.FormatNum((decimal)coinPriceCost, 2);
                    // Only coin purchases grey out when unaffordable. The diamond path checks the
                    // balance inside Buy instead.
                    canBuy.interactable = coinPriceCost <= GameData.Instance.coinNum;
                    // The discount is turned into a whole percent, truncated, then raised by one
                    // if it is not a multiple of 5. For example, 0.149999 becomes 14 and then 15.
                    // A result of 0 hides the badge.
                    int reduce = (int)(BuyCarManager.Instance.discount * 100);
                    if (reduce % 5 != 0)
                    {
                        reduce++;
                    }
                    recducePrice.transform.parent.gameObject.SetActive(reduce > 0);
                    recducePrice.text = UtilTools.StringBuilder(reduce, "%");
                break;
            case BuyCarManager.CanBuyState.diamon:
                diamondPriceCost = BuyCarManager.Instance.getCarDiamondPrice(carLevel);
                diamondPrice.text = diamondPriceCost.ToString();
                break;
            default:
                break;
        }
    }

    public void Buy()
    {
        switch (canBuyState)
        {
            case BuyCarManager.CanBuyState.coin:
                // Currency is taken only if the car was actually created. A false result leaves
                // the balance and the count unchanged.
                bool buySuccess = SlotPanel.Instance.CreateCarItemByID(carLevel,false);
                if (buySuccess)
                {
                    GameData.Instance.coinNum -= coinPriceCost;
                    TipManager.ins.ShowText("购买成功");
                    // A per-level purchase count is kept under "CarBuyCount" followed by the
                    // level, and it is saved before SyncItemState re-queries state and price.
                    var buyCount = PlayerPrefs.GetInt("CarBuyCount" + carLevel, 0);
                    buyCount++;
                    PlayerPrefs.SetInt("CarBuyCount" + carLevel, buyCount);
                    SyncItemState();
                    SoundControl.Instance.PlaySoundUI("BuyCar");
                    // -1 means no upgrade. Only then is the mission event sent, and only for
                    // levels above 2.
                    int levelUp = BuyCarManager.Instance.CheckUpgradeCar(carLevel);
                    if (levelUp != -1)
                    {
                        (UIManager.Instance.GetPanel(PanelType.UpgradeCarPanel) as UpgradeCarPanel).SetCar(carLevel, levelUp);
                    }
                    else
                    {
                        if (carLevel > 2)
                        {
                            CarGameController.EventDispatcher.DispatchEvent<int>("event_updatemission", carLevel);
                        }
                    }
                    MrAdManager.Event("car_level", "buylevel", carLevel.ToString());
                }
                break;
            case BuyCarManager.CanBuyState.diamon:
                // The balance is checked before creating the car, so a failed check creates
                // nothing.
                if (GameData.Instance.diamondsNum < diamondPriceCost)
                {
                    TipManager.ins.ShowText("钻石不足");
                    break;
                }
                bool createSuceess = SlotPanel.Instance.CreateCarItemByID(carLevel,false);
                if (createSuceess)
                {
                    GameData.Instance.diamondsNum -= diamondPriceCost;
                    SyncItemState();
                    SoundControl.Instance.PlaySoundUI("BuyCar");
                    TipManager.ins.ShowText("购买成功");
                    MrAdManager.Event("car_level", "buylevel", carLevel.ToString());
                    MrAdManager.Event("dia_buy", "buycar", diamondPriceCost.ToString());
                }
                break;
            case BuyCarManager.CanBuyState.ad:
                // The car is granted inside the callback, whenever ShowIncent invokes it. A tip
                // and sound play only if creation succeeds.
                MrAdManager.Instance.ShowIncent(() =>
                {                    
                    if (SlotPanel.Instance.CreateCarItemByID(carLevel,false))
                    {
                        TipManager.ins.ShowText("免费领取成功");
                        SyncItemState();
                        SoundControl.Instance.PlaySoundUI("BuyCar");                        
                    }
                    MrAdManager.Event("getadvcarz");
                }); 
                break;
        }

        // This runs for every state, including a locked state or a failed purchase.
        CarGameController.EventDispatcher.DispatchEvent<double>("event_updatecoin", GameData.Instance.coinNum);
        GameData.Instance.SaveData();
    }
}
