/*
 * Backs a name-entry input field with the name kept by NameCreater. Submit saves the typed name
 * only when it is non-empty and contains no sensitive word; otherwise the field reverts to the
 * stored name. RandomName saves a name drawn from the pool right away, and a static click counter
 * calls TJADHelp.ShowNormal each time it exceeds a threshold read from GameData.
 */
using UnityEngine.UI;
using UnityEngine;

public class NamePanel : MonoBehaviour
{
    /// <summary>
    /// 玩家名字
    /// </summary>
    public InputField inputField;

    public void Start()
    {
        inputField.text = NameCreater.GetPlayerName();
    }

    //提交，判断下是否为空，如果为空，回滚到原有名字。否则，判断是否敏感词汇，是的话，回滚，否则，提交
    public void Submit()
    {
        if (string.IsNullOrEmpty(inputField.text))
        {
            Debug.Log("名字不能为空");
            inputField.text = NameCreater.GetPlayerName();
            return;
        }
        if (NameCreater.CheckInSensitiveList(inputField.text))
        {
            Debug.Log("名字包含敏感词汇");
            inputField.text = NameCreater.GetPlayerName();
            return;
        }
        NameCreater.SetPlayerName(inputField.text);
        TGAnalyzeEventHelp.AnalyzeEvent("name", null);
        // After a successful save, TJADHelp.ShowNormal runs for every channel except "haoyou".
        if (TJApp.channel != "haoyou")
        {
            TJADHelp.ShowNormal();
        }
    }
    /// <summary>
    /// Static, so clicks are counted across all panel instances and persist until the threshold
    /// resets them.
    /// </summary>
    private static int RandomClikNameCount = 0;

    public void RandomName()
    {
        // GetName(1, 0) yields exactly one pool name and no generated entries; this name skips the
        // sensitive-word check.
        string name = NameCreater.GetName(1, 0)[0];
        inputField.text = name;
        NameCreater.SetPlayerName(name);
        TGAnalyzeEventHelp.AnalyzeEvent("randomName", null);
        RandomClikNameCount++;
        // With a threshold of 3, the fourth click passes, resets the counter and, outside the
        // "haoyou" channel, calls ShowNormal.
        if (RandomClikNameCount > int.Parse(GameData.Instance.waterParkMessage.randomName))
        {
            RandomClikNameCount = 0;
            if (TJApp.channel != "haoyou")
            {
                TJADHelp.ShowNormal();
            }
        }
    }
}
