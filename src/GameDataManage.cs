/*
 * Keeps the player's save data in PlayerPrefs as one JSON string under the key "SaveData". Awake
 * loads that string into mSavaData and reconciles the per-item shop list with GameConfigData's
 * item count. On first run it builds the list from config; otherwise it appends entries for items
 * added since the last save. Shop reads and changes the same mSavaData through Instance and calls
 * SavaGameData after each change.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using System;

//SaveData数据结构
[Serializable]
public class SaveData
{
    [Header("所有需要存储的数据")]
    public GameProgressSaveData mGameProgressSaveData;
    [Header("所有游戏商店数据")]
    public List<GameShopSavaData> mGameShopSavaData;

}

[Serializable]
public class GameShopSavaData
{
    [Header("商品的是否获得列表")]
    [SerializeField]
    public ShopType ShopItemType;
}

[Serializable]
public class GameProgressSaveData
{
    [Header("游戏声音")]
    public bool Sound;
    [Header("游戏积分")]
    public int Score;
}

public class GameDataManage : MonoBehaviour
{


    public static GameDataManage Instance;
    public SaveData mSavaData;

    /// <summary>
    /// Loading reads GameConfigData.Instance, so that component's Awake must already have run;
    /// otherwise the static is still null.
    /// </summary>
    private void Awake()
    {
        Instance = this;
        LoadGameData();
        Debug.Log("游戏分数:" + mSavaData.mGameProgressSaveData.Score);

    }

    public void LoadGameData()
    {

        if (PlayerPrefs.HasKey("SaveData"))
        {
            var json = PlayerPrefs.GetString("SaveData");
            // FromJsonOverwrite fills the existing mSavaData object in place, so it must be
            // non-null, and fields absent from the JSON keep their current values.
            JsonUtility.FromJsonOverwrite(json, mSavaData);

            if (mSavaData.mGameShopSavaData.Count < GameConfigData.Instance.ShopItemInfoData.Length)
            {
                Debug.LogError("检测保存的数据量小于配置的数据,可能增加新的配置数据,请检查............如果是确认要增加则忽略.");
                //增量进货增加回来了
                for (int i = 0; i < GameConfigData.Instance.ShopItemInfoData.Length; i++)
                {
                    // Saved entries keep their stored state, and only missing indices are appended
                    // with the config's type. For example, 3 saved entries and 5 configured items
                    // add entries 3 and 4.
                    if (i >= mSavaData.mGameShopSavaData.Count)
                    {
                        //自动添加回来并初始化
                        mSavaData.mGameShopSavaData.Add(new GameShopSavaData()
                        {
                            ShopItemType = GameConfigData.Instance.ShopItemInfoData[i].ShopItemType
                        });
                        Debug.LogError("自动新增加了数据:" + i + "如果不需要增加请检查数据.....");



                    }
                    else
                    {
                        Debug.Log("已经包含了:" + i);
                    }
                }


            }
            // Surplus saved entries are kept, not trimmed; only an error is logged.
            if (mSavaData.mGameShopSavaData.Count > GameConfigData.Instance.ShopItemInfoData.Length)
            {
                Debug.LogError("检测保存的数据量大于配置的数据,可能删除了部分配置数据,请检查.............如果是确认要删除则忽略");
            }

            Debug.Log("开始读取SaveData数据:" + json);
        }
        else
        {
            //初始化项目数据
            Debug.LogWarning("当前key不包含SaveData,加载默认数据");

            mSavaData.mGameShopSavaData = new List<GameShopSavaData>(GameConfigData.Instance.ShopItemInfoData.Length);

            for (int i = 0; i < GameConfigData.Instance.ShopItemInfoData.Length; i++)
            {
                mSavaData.mGameShopSavaData.Add(new GameShopSavaData()
                {
                    ShopItemType = GameConfigData.Instance.ShopItemInfoData[i].ShopItemType
                });
            }
        }
    }

    public void SavaGameData()
    {
        PlayerPrefs.SetString("SaveData", JsonUtility.ToJson(mSavaData));
        Debug.Log("保存商店数据:" + JsonUtility.ToJson(mSavaData));
        PlayerPrefs.Save();

        Debug.Log("SavaGameData");
    }

    void Update()
    {
        //按键保存数据
        if (Input.GetKeyUp(KeyCode.Q))
        {
            Debug.Log("按下按钮Q");
            SavaGameData();

        }

    }
}
