/*
 * Shows one daily mission or achievement and keeps its progress, unlock flag and claimed flag in
 * PlayerPrefs as one "progress-unlock-claimed" string keyed by missionData.ID. InitData must run
 * first: it loads that string, resets it for daily types (missionType 1 or 2) when IsNewDay finds
 * a later date, then sets up the claim button and progress bar. UpdateMission adds one step and,
 * when the target is reached, unlocks the claim button and notifies TaskPanel. GetBtnClick marks
 * the mission claimed, pays the reward and notifies TaskPanel again. Every save also writes
 * today's date to the shared "missionDataSingle" key, which IsNewDay reads for every daily item.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class MissionItem : MonoBehaviour
{
    /// <summary>
    /// Only its ID is used here, as the suffix of the PlayerPrefs key.
    /// </summary>
    public missionsData missionData;

    public Image missionImg;
    public Image sliderImg;
    public Text grogressTxt;
    public Text rewardTxt;
    public Image rewardCoinImg;
    public Image rewardDiaImg;
    public Text missionContentTxt;
    public Button GetBtnObj;
    public GameObject getedTxt;

    /// <summary>
    /// Values up to 2 are daily: they reset on a new day, show a reward icon and use TaskPanel's
    /// mission list. Larger values use the achievement list. Type 2 is also passed to AdObjActive
    /// on enable, and the claim event name differs between type 1 and type 2.
    /// </summary>
    public int missionType;

    /// <summary>
    /// Any value other than 1 is treated as diamonds, both for the icon and for the payout.
    /// </summary>
    public int rewardType;//货币类型1=金币  2=钻石
    public int rewardCoinData; //金币
    public int rewardDiaData; //钻石

    public int grogressTarget;
    /// <summary>
    /// Restored from the save in InitData and raised only by UpdateMission, which stops at
    /// grogressTarget.
    /// </summary>
    public int grogressCurrent;

    /// <summary>
    /// These three mirror the parts of saveData, in the same order.
    /// </summary>
    int saveDataCurGro;
    int saveDataIsUnlock;
    int saveDataIsGeted;

    public int SavaDataIsUnlock { get { return saveDataIsUnlock; } }
    public int SaveDataIsGeted { get { return saveDataIsGeted; } }

    /// <summary>
    /// For example, "3-1-0" means progress 3, unlocked, not yet claimed.
    /// </summary>
    public string saveData;

    /// <summary>
    /// Holds "year,month,day" of the last save by any item, or "-" when nothing has been saved yet.
    /// </summary>
    string singleMissionData;

    private void OnEnable()
    {
        if (missionType == 2)
        {
            CarGameController.Instance.AdObjActive(gameObject);
        }
    }

    public void InitData()
    {
        //init data
        saveData = PlayerPrefs.GetString("missionData" + missionData.ID,"0-0-0");

        if(missionType<=2)
        {
            // The shared date is read only for daily types, so achievements never reset.
            singleMissionData = PlayerPrefs.GetString("missionDataSingle", "-");
            // The reset writes only this item's key and leaves the shared date unchanged until
            // SaveData runs. Every daily item initialised before the next save therefore also sees
            // a new day and resets.
            if (IsNewDay())
            {
                saveData = "0-0-0";
                PlayerPrefs.SetString("missionData" + missionData.ID, saveData);
            }

            // Achievements skip this branch, so their reward icons stay as set in the scene.
            if (rewardType == 1)
            {
                rewardCoinImg.gameObject.SetActive(true);
                rewardDiaImg.gameObject.SetActive(false);
            }
            else
            {
                rewardCoinImg.gameObject.SetActive(false);
                rewardDiaImg.gameObject.SetActive(true);
            }
        }

        // Needs exactly three integer parts. int.Parse throws if the stored string has any other
        // form.
        string[] tempDatas = saveData.Split('-');
        
        saveDataCurGro = int.Parse(tempDatas[0]);
        saveDataIsUnlock = int.Parse(tempDatas[1]);
        saveDataIsGeted = int.Parse(tempDatas[2]);

        grogressCurrent = saveDataCurGro;

        // A claimed item shows the claimed label and hides the button. Otherwise the button is
        // visible but clickable only once unlocked.
        if (saveDataIsGeted == 1)
        {
            getedTxt.SetActive(true);
            GetBtnObj.gameObject.SetActive(false);
        }
        else
        {
            GetBtnObj.gameObject.SetActive(true);
            if (saveDataIsUnlock == 1)
            {
                GetBtnObj.interactable = true;
            }
            else
            {
                GetBtnObj.interactable = false;
            }
        }
        UpdateState();
    }

    /// <summary>
    /// Returns true as soon as the current year, then month, then day is greater than the stored
    /// value. For example, with the same year and month stored, a stored day of 10 and a current
    /// day of 11 gives true. The "-" placeholder counts as a new day.
    /// </summary>
    bool IsNewDay()
    {
        if(singleMissionData=="-")
        {
            return true;
        }

        string[] tempDatas = singleMissionData.Split(',');

        int year = int.Parse(tempDatas[0]);
        int month = int.Parse(tempDatas[1]);
        int day = int.Parse(tempDatas[2]);

        if (DateTime.Now.Year > year)
        {
            return true;
        }
        if (DateTime.Now.Month > month)
        {
            return true;
        }
        if (DateTime.Now.Day > day)
        {
            return true;
        }
        return false;
    }

    void UpdateState()
    {
        // Fill is the fraction done. For example, 3 of 5 gives 0.6.
        sliderImg.fillAmount = grogressCurrent * 1f / grogressTarget;

        // Shows, for example, "(3/5)".
        grogressTxt.text = "(" + grogressCurrent + "/" + grogressTarget + ")";
    }

    /// <summary>
    /// Does nothing once progress equals the target. Otherwise it adds exactly one and saves.
    /// </summary>
    public void UpdateMission()
    {
        if (grogressCurrent < grogressTarget)
        {
            grogressCurrent++;

            UpdateState();

            // The unlock happens only on the step that reaches the target, and only if the item
            // was not already unlocked. This item is passed to TaskPanel as the second argument.
            if (grogressCurrent == grogressTarget && saveDataIsUnlock == 0)
            {
                saveDataIsUnlock = 1;
                GetBtnObj.interactable = true;
                if (missionType <= 2)
                {
                    Debug.Log("++++++++++++++++++++++++++++++++++++");
                    (UIManager.Instance.GetPanel(PanelType.TaskPanel) as TaskPanel).UpdateMissionItemPos(null, this);
                }
                else
                {
                    Debug.Log("------------------------------------");
                    ((TaskPanel)UIManager.Instance.GetPanel(PanelType.TaskPanel)).UpdateAchieveItemPos(null, this);
                }
            }

            // Saving here also refreshes the shared date.
            SaveData();
        }
    }

    /// <summary>
    /// Nothing here checks the unlock flag. Clicks are limited by the button being interactable
    /// only when unlocked, and hidden once claimed.
    /// </summary>
    public void GetBtnClick()
    {
        saveDataIsGeted = 1;

        getedTxt.SetActive(true);
        GetBtnObj.gameObject.SetActive(false);
        SoundControl.Instance.PlaySoundUI("GetAward");
        if (rewardType == 1)
        {
            GameData.Instance.coinNum += rewardCoinData;
            CurrencyEffect.PlayEffect(CurrencyEffect.CurrencyType.coin, 100, GetBtnObj.transform.position, 0f);
        }
        else
        {
            GameData.Instance.diamondsNum += rewardDiaData;
            CurrencyEffect.PlayEffect(CurrencyEffect.CurrencyType.diamond, 100, GetBtnObj.transform.position, 0f);
        }
        // Dispatched with the coin total even when the reward was diamonds.
        CarGameController.EventDispatcher.DispatchEvent<double>("event_updatecoin", GameData.Instance.coinNum);

        SaveData();

        // Passes this item as the first argument, the reverse of the unlock call in UpdateMission.
        if (missionType <= 2)
        {
            (UIManager.Instance.GetPanel(PanelType.TaskPanel) as TaskPanel).UpdateMissionItemPos(this, null);
            if (missionType == 1)
            {
                MrAdManager.Event("everydtask1");
            }
            else
            {
                MrAdManager.Event("everydtask12");
            }
        }
        else
        {
            (UIManager.Instance.GetPanel(PanelType.TaskPanel) as TaskPanel).UpdateAchieveItemPos(this, null);
        }

        (UIManager.Instance.GetPanel(PanelType.TaskPanel) as TaskPanel).UpdateTaskUnlockTip();
    }

    /// <summary>
    /// Writes this item's three values, then overwrites the shared date with today.
    /// </summary>
    private void SaveData()
    {
        saveData = grogressCurrent + "-" + saveDataIsUnlock + "-" + saveDataIsGeted;
        PlayerPrefs.SetString("missionData" + missionData.ID, saveData);

        // The parts have no zero padding, which matches the int.Parse calls in IsNewDay.
        singleMissionData = DateTime.Now.Year.ToString() + "," + DateTime.Now.Month.ToString() + "," + DateTime.Now.Day.ToString();
        PlayerPrefs.SetString("missionDataSingle", singleMissionData);
    }
}
