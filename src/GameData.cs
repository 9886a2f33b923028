/*
 * Holds the player's saved progress as public fields on one component. Awake reads every field
 * from PlayerPrefs, with a default for a first launch, and SaveData writes all of them back and
 * flushes. Other scripts change the fields directly, so a change persists only after they call
 * SaveData. Coin, diamond, currency and multiplier values are stored as strings in the invariant
 * culture, so the decimal separator does not depend on the device locale.
 */
using System.Globalization;
using UnityEngine;

/// <summary>
/// 赛车玩法的存档数据，挂在场景的 "Scripts" 物体上；Awake 时从 PlayerPrefs 读取，SaveData 写回
/// </summary>
public class GameData : MonoBehaviour
{
    static GameData _instance;
    public static GameData Instance
    {
        get
        {
            if (_instance == null)
            {
                // The component is looked up once, by the object name "Scripts". If that object is
                // missing, GetComponent is called on null and throws.
                _instance = GameObject.Find("Scripts").GetComponent<GameData>();
            }
            return _instance;
        }
    }

    public double coinNum;
    public decimal diamondsNum;
    public decimal currencyNum;
    //金币倍率（无尽模式每个金币 50 * coinSpeed）
    public decimal coinSpeed;
    public int currentLevelID;
    public int currentMultLevelID;
    //挑战次数（门票）
    public int challengTimes;
    public int maxCarLevel;
    public float roadLength;
    public int freeLotteryCount;
    //免费抽奖恢复时间（DateTime ticks）
    public string restorefreeTime;

    public ClodeController waterParkMessage = new ClodeController();

    /// <summary>
    /// 车辆最高等级 = 车辆表行数
    /// </summary>
    public int MaxLevel
    {
        get { return Table<CarItem>.values.Count; }
    }

    /// <summary>
    /// 声音开关，0 = 开
    /// </summary>
    public static int SoundOpen
    {
        // Any nonzero value mutes, and the default 0 means sound is on for a fresh install. The
        // setter does not call PlayerPrefs.Save itself.
        get { return PlayerPrefs.GetInt("SoundOpen", 0); }
        set { PlayerPrefs.SetInt("SoundOpen", value); }
    }

    void Awake()
    {
        // Set here so that Instance skips the Find lookup once this object has woken.
        _instance = this;
        // A new player starts with 1000 coins, 10 diamonds, 3 challenge tickets and 3 free lottery
        // draws.
        coinNum = double.Parse(PlayerPrefs.GetString("coinNum", "1000"), CultureInfo.InvariantCulture);
        diamondsNum = decimal.Parse(PlayerPrefs.GetString("diamondsNum", "10"), CultureInfo.InvariantCulture);
        currencyNum = decimal.Parse(PlayerPrefs.GetString("currencyNum", "0"), CultureInfo.InvariantCulture);
        coinSpeed = decimal.Parse(PlayerPrefs.GetString("coinSpeed", "1"), CultureInfo.InvariantCulture);
        currentLevelID = PlayerPrefs.GetInt("currentLevelID", 1);
        currentMultLevelID = PlayerPrefs.GetInt("currentMultLevelID", 1);
        challengTimes = PlayerPrefs.GetInt("challengTimes", 3);
        maxCarLevel = PlayerPrefs.GetInt("maxCarLevel", 1);
        roadLength = PlayerPrefs.GetFloat("roadLength", 0);
        freeLotteryCount = PlayerPrefs.GetInt("freeLotteryCount", 3);
        restorefreeTime = PlayerPrefs.GetString("restorefreeTime", "");
    }

    public void SaveData()
    {
        // The "R" round-trip format writes the double so that a reload parses back the same value.
        PlayerPrefs.SetString("coinNum", coinNum.ToString("R", CultureInfo.InvariantCulture));
        PlayerPrefs.SetString("diamondsNum", diamondsNum.ToString(CultureInfo.InvariantCulture));
        PlayerPrefs.SetString("currencyNum", currencyNum.ToString(CultureInfo.InvariantCulture));
        PlayerPrefs.SetString("coinSpeed", coinSpeed.ToString(CultureInfo.InvariantCulture));
        PlayerPrefs.SetInt("currentLevelID", currentLevelID);
        PlayerPrefs.SetInt("currentMultLevelID", currentMultLevelID);
        PlayerPrefs.SetInt("challengTimes", challengTimes);
        PlayerPrefs.SetInt("maxCarLevel", maxCarLevel);
        PlayerPrefs.SetFloat("roadLength", roadLength);
        PlayerPrefs.SetInt("freeLotteryCount", freeLotteryCount);
        PlayerPrefs.SetString("restorefreeTime", restorefreeTime);
        // Flushes to storage at once instead of relying on the application quitting normally.
        PlayerPrefs.Save();
    }
}
