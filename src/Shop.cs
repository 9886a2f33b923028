/*
 * Builds one shop button per configured ShopItem and drives each through Locked, Owned and
 * Selected states stored in GameDataManage's save list. Start instantiates the prefab under
 * Content, names each instance after its index and wires its three buttons. UpdateButtons later
 * parses that name back to look up the state. Each click handler first demotes any Selected entry
 * to Owned, then changes the clicked entry, redraws and saves, so at most one item stays selected.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class ShopItem
{
    public string ShopItemNmae;
    public float ShopItemPrice;//商品的价格
    public ShopType ShopItemType;//商品的状态
    public Sprite ShopItemSprite;//商品的图片
}

public class Shop : MonoBehaviour
{

    [Header("所有的商店里按钮")]
    public GameObject[] ShopItemGameobjects;
    [Header("商店里商店里元素的预制体")]
    public GameObject ShopItemPrefab;
    [Header("所有元素的父物体")]
    public GameObject Content;


    //实际的所有数据
    private int shopItemLenth;

    // Start is called before the first frame update
    void Start()
    {
        //初始化
        shopItemLenth = GameConfigData.Instance.ShopItemInfoData.Length;
        ShopItemGameobjects = new GameObject[shopItemLenth];
        for (int i = 0; i < shopItemLenth; i++)
        {
            // The index is copied because a for-loop variable is shared across iterations; each
            // lambda captures its own mIndex, so each button reports its own index.
            int mIndex = i;
            ShopItemGameobjects[mIndex] = Instantiate(ShopItemPrefab);
            ShopItemGameobjects[mIndex].transform.SetParent(Content.transform);
            // The name carries the index that UpdateButtons reads back with int.Parse, so renaming
            // these objects breaks the lookup.
            ShopItemGameobjects[mIndex].name = mIndex.ToString();
            ShopItemGameobjects[mIndex].GetComponent<ShopItemUpdataState>().ImgShow.sprite = GameConfigData.Instance.ShopItemInfoData[mIndex].ShopItemSprite;
            ShopItemGameobjects[mIndex].GetComponent<ShopItemUpdataState>().BtnOwned.onClick.AddListener(() =>
            {
                Debug.Log("状态已经拥有:----->" + mIndex);
                BtnOwnedClick(mIndex);
            });
            ShopItemGameobjects[mIndex].GetComponent<ShopItemUpdataState>().BtnLocked.onClick.AddListener(() =>
            {
                Debug.Log("状态锁住状态:----->" + mIndex);
                BtnLockedClick(mIndex);
            });
            ShopItemGameobjects[mIndex].GetComponent<ShopItemUpdataState>().BtnSelected.onClick.AddListener(() =>
            {
                Debug.Log("状态选择状态:----->" + mIndex);
                BtnSelectedClick(mIndex);
            });
            ShopItemGameobjects[mIndex].SetActive(true);
        }

        UpdateButtons();

    }

    //点击已经拥有的方法
    void BtnOwnedClick(int index)
    {
        //所有的选择对象状态改成拥有,将本物体这里进行激活
        for (int i = 0; i < shopItemLenth; i++)
        {
            // The loop runs over the config length, so the save list must be at least that long;
            // LoadGameData appends entries to ensure this.
            if (GameDataManage.Instance.mSavaData.mGameShopSavaData[i].ShopItemType == ShopType.Selected)
            {
                GameDataManage.Instance.mSavaData.mGameShopSavaData[i].ShopItemType = ShopType.Ownered;
            }
        }
        // Only an Owned entry becomes Selected; if the clicked entry is in another state, the
        // demotion above still leaves no item selected.
        if (GameDataManage.Instance.mSavaData.mGameShopSavaData[index].ShopItemType == ShopType.Ownered)
        {
            GameDataManage.Instance.mSavaData.mGameShopSavaData[index].ShopItemType = ShopType.Selected;

            Debug.Log("已选择...");
            Debug.Log("拥有状态的按钮状态改为选择状态:----->" + index);
        }

        UpdateButtons();
        // Saving after each click writes the new states to PlayerPrefs at once.
        GameDataManage.Instance.SavaGameData();
    }

    //点击锁住状态按钮
    void BtnLockedClick(int index)
    {
        Debug.Log("进行解锁:" + index);

        //所有的选择对象状态改成拥有,将本物体选择按钮进行激活
        for (int i = 0; i < shopItemLenth; i++)
        {
            if (GameDataManage.Instance.mSavaData.mGameShopSavaData[i].ShopItemType == ShopType.Selected)
            {
                GameDataManage.Instance.mSavaData.mGameShopSavaData[i].ShopItemType = ShopType.Ownered;
            }
        }
        // A Locked item goes straight to Selected without passing through Owned. For states
        // [Selected, Owned, Locked], a click on index 2 gives [Owned, Owned, Selected].
        if (GameDataManage.Instance.mSavaData.mGameShopSavaData[index].ShopItemType == ShopType.Locked)
        {
            GameDataManage.Instance.mSavaData.mGameShopSavaData[index].ShopItemType = ShopType.Selected;
            Debug.Log("已解锁");
            Debug.Log("将当前锁住的按钮状态改为选择:----->" + index);
        }

        UpdateButtons();
        GameDataManage.Instance.SavaGameData();
    }

    void BtnSelectedClick(int index)
    {
        Debug.Log("该商品本来就在选择使用中...");
    }

    //刷新数据列表
    void UpdateButtons()
    {
        foreach (var go in ShopItemGameobjects)
        {
            int index = int.Parse(go.name);
            // Any state other than Selected or Owned is drawn as Locked.
            if (GameDataManage.Instance.mSavaData.mGameShopSavaData[index].ShopItemType == ShopType.Selected)
            {
                Debug.Log("刷新已选择当前" + index);
                go.GetComponent<ShopItemUpdataState>().UpdateState(((int)ShopType.Selected));
            }
            else if (GameDataManage.Instance.mSavaData.mGameShopSavaData[index].ShopItemType == ShopType.Ownered)
            {
                Debug.Log("刷新解锁" + index);
                go.GetComponent<ShopItemUpdataState>().UpdateState(((int)ShopType.Ownered));
            }
            else
            {
                Debug.Log("刷新未解锁" + index);
                go.GetComponent<ShopItemUpdataState>().UpdateState(((int)ShopType.Locked));
            }

        }
    }

    // Update is called once per frame
    void Update()
    {

    }
}
