/*
 * Loads candidate names and sensitive words from two text assets into static lists during Awake,
 * then serves them through static helpers. GetName draws random unique names from the list and
 * pads the result with generated "player" plus number entries. The player's own name is kept in
 * PlayerPrefs under "PlayerName", and GetName removes it from the name pool. Because the lists are
 * only built in Awake, no static method should be called before this component has awoken.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class NameCreater : MonoBehaviour
{
    public TextAsset nameText;
    public TextAsset sensitiveText;

    public static List<string> nameList;


    public static List<string> sensitiveList;

    void Awake()
    {
        nameList = new List<string>();
        sensitiveList = new List<string>();
        // Names are one per line and sensitive words are comma separated; empty pieces are skipped
        // in both loops.
        string[] allname = nameText.text.Split('\n');
        for (int i = 0; i < allname.Length; i++)
        {
            if (!string.IsNullOrEmpty(allname[i]))
            {
                nameList.Add(allname[i]);
            }
        }

        allname = sensitiveText.text.Split(',');
        for (int i = 0; i < allname.Length; i++)
        {
            if (!string.IsNullOrEmpty(allname[i]))
            {
                sensitiveList.Add(allname[i]);
            }
        }

    }

    /// <summary>
    /// 获取玩家的名字，如果没有，就给个默认名字
    /// </summary>
    /// <returns></returns>
    public static string GetPlayerName()
    {
        // A missing or empty stored name is replaced by a fixed default, which is also saved so
        // later reads return it.
        string playername = PlayerPrefs.GetString("PlayerName");
        if (string.IsNullOrEmpty(playername))
        {
            playername = "高手请改名";
            PlayerPrefs.SetString("PlayerName", playername);
        }
        return playername;
    }
    /// <summary>
    /// 设置玩家名字
    /// </summary>
    /// <param name="name"></param>
    public static void SetPlayerName(string name)
    {
        PlayerPrefs.SetString("PlayerName", name);
    }

    /// <summary>
    /// 返回总数量的名字，比如总共20名，有19个NPC，1个player，那么
    /// count=19，randompercent是产生10%的随机数量，那么返回的list中
    /// 一般情况下，包含17个NPC，3个自由玩家，1个player
    /// </summary>
    /// <param name="count"></param>
    /// <param name="randompercent"></param>
    /// <returns></returns>
    public static List<string> GetName(int count, int randompercent)
    {
        // Removes the player's current name from the shared pool, so it is never drawn, for this
        // call or any later one.
        nameList.Remove(GetPlayerName());
        List<string> list = new List<string>();
        // Example: count 20 and randompercent 3 give 17 names drawn from the pool plus 3 generated
        // entries.
        int listcount = count - randompercent;// listcount的数量肯定大于0
        //随机不重复
        List<int> unrepeativelist = new List<int>();
        for (int i = 0; i < nameList.Count; i++)
        {
            unrepeativelist.Add(i);
        }
        // Each pick removes its index from the candidate list, so no pool entry is returned twice
        // in one call.
        for (int i = 0; i < listcount; i++)
        {
            int random = UnityEngine.Random.Range(0, unrepeativelist.Count);// unrepetivelist里面的每个数据，随意生成
            int nameid = unrepeativelist[random];
            list.Add(nameList[nameid]);
            unrepeativelist.RemoveAt(random);
        }
        //list添加剩余的，包装成playerxxxxx的样式
        List<int> otherids = new List<int>();
        int playerNumber = 0;
        // If the player's name is "player" followed by digits, that number is excluded below;
        // otherwise parsing fails, playerNumber stays 0, and nothing is excluded since 0 is below
        // the range.
        int.TryParse(GetPlayerName().Replace("player", ""), out playerNumber);
        for (int i = 0; i < count - listcount; i++)
        {
            // The upper bound is exclusive, so generated numbers run from 10000 to 99998.
            int random = UnityEngine.Random.Range(10000, 99999);
            while (otherids.Contains(random) || playerNumber == random)
            {
                random = UnityEngine.Random.Range(10000, 99999);
            }
            otherids.Add(random);
            list.Add("player" + random);
        }
        return list;
    }

    /// <summary>
    /// 确认名字是否在敏感词库中
    /// </summary>
    /// <param name="name"></param>
    /// <returns></returns>
    public static bool CheckInSensitiveList(string name)
    {
        // Spaces are stripped first, so a sensitive word split by spaces still matches as a
        // substring.
        name = name.Replace(" ", "");
        foreach (string sense in sensitiveList)
        {
            if (name.Contains(sense) && !string.IsNullOrEmpty(sense))
            {
                Debug.Log(sense);
                return true;
            }
        }
        return false;
    }
}
