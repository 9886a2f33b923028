/*
 * 任务界面脚本
 * Date : 2021/02/04
 * FEATURE : 任务系统
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class TaskPanel : BasePanel
{
    /// <summary>
    /// Full-screen backdrop whose alpha is faded up on open and down to zero on close.
    /// </summary>
    public Image taskRecttransImg;
    /// <summary>
    /// Dialog body; its scale is tweened from 0 to 1 on open and back to 0 on close.
    /// </summary>
    public Transform panel;
    //任务类型图标，日常任务0，成长任务1，可获得任务id对应表
    public Sprite[] missionIcons;
    /// <summary>
    /// Filled in Awake from missionIcons, keyed by each sprite's asset name. CreateMissionItem
    /// looks up every row's mission_icon here, so an icon name with no matching sprite throws
    /// KeyNotFoundException.
    /// </summary>
    public Dictionary<string, Sprite> missionIconDic = new Dictionary<string, Sprite>();

    public Transform taskContent, achieveContent;
    public MissionItem missionItem, achieveItem;
    public List<MissionItem> missionItemList =  new List<MissionItem>();
    public List<MissionItem> achieveItemList =  new List<MissionItem>();
    public ScrollRect missionRect, achieveRect;
    public Button closeBtn;
    public string[] saveMissionData;
    //任务完成组
    List<MissionItem> missionFinishList = new List<MissionItem>();
    /// <summary>
    /// The finish lists hold items whose SaveDataIsGeted is 1; they are kept sorted by ascending
    /// mission ID and moved to the bottom of their scroll content.
    /// </summary>
    List<MissionItem> achieveFinishList = new List<MissionItem>();
    //任务未解锁组
    List<MissionItem> missionUnLockList = new List<MissionItem>();
    /// <summary>
    /// The unlock lists hold items that are unlocked but not yet claimed; they are moved to the top
    /// of their content, and their counts drive the tip markers in UpdateTaskUnlockTip.
    /// </summary>
    List<MissionItem> achieveUnLockList = new List<MissionItem>();

    public Image missionTipImg;
    public Image achieveTipImg;

    /// <summary>
    /// Rows of the mission table as last read by InitMission.
    /// </summary>
    List<missionsData> missionList;

    /// <summary>
    /// Runs when the prefab is instantiated: indexes the icons, wires the close button and hides
    /// the panel until OnEnter shows it. Two sprites with the same name make Dictionary.Add throw
    /// ArgumentException.
    /// </summary>
    private void Awake()
    {
        if (missionIcons.Length > 0)
        {
            for (int i = 0; i < missionIcons.Length; i++)
            {
                missionIconDic.Add(missionIcons[i].name, missionIcons[i]);
            }
        }
        closeBtn.onClick.AddListener(CloseBtnClick);
        Debug.Log("任务界面初始化");
        gameObject.SetActive(false);
    }

    // Start is called before the first frame update
    void Start()
    {
        
    }
    void CloseBtnClick()
    {
        OnExit();
    }
    public override void OnEnter()
    {
        // Vertical scrolling is switched off while the pop-in tween runs and switched back on in
        // its OnComplete callback.
        missionRect.vertical = false;
        achieveRect.vertical = false;
        gameObject.SetActive(true);
        // The backdrop is set straight to about two-thirds opacity, then tweened to 0.7 over 0.2
        // seconds.
        taskRecttransImg.color = new Color(0, 0, 0, 0.6666667f);

        panel.localScale = Vector3.zero;
        taskRecttransImg.DOFade(0.7f, 0.2f);
        // SetUpdate(true) runs the tween on unscaled time, so the animation still plays when
        // Time.timeScale is 0; Ease.OutBack makes the scale overshoot 1 slightly before settling.
        panel.DOScale(1, 0.2f).SetEase(Ease.OutBack).SetUpdate(true).OnComplete(
            () =>
            {
                missionRect.vertical = true;
                achieveRect.vertical = true;
            }
            );
        MrAdManager.Instance.ShowBanner();
    }
    public override void OnExit()
    {
        // The fade and shrink start together, and the banner is closed at once. The object is
        // deactivated only in OnComplete, so the 0.2-second close animation stays visible.
        taskRecttransImg.DOFade(0, 0.2f);
        panel.DOScale(0, 0.2f).SetEase(Ease.InBack).SetUpdate(true).OnComplete(
            () =>
            {
                gameObject.SetActive(false);
            }
            );
        MrAdManager.Instance.CloseBanner();
    }
    /// <summary>
    /// 初始化任务项
    /// </summary>
    public void InitMission()
    {
        // All six lists are emptied first, then one item is created per table row in table order.
        // Each CreateMissionItem call re-sorts both tabs and refreshes the tip, so with n rows the
        // sorting runs n times.
        missionItemList.Clear();
        achieveItemList.Clear();
        missionFinishList.Clear();
        achieveFinishList.Clear();
        missionUnLockList.Clear();
        achieveUnLockList.Clear();

        missionList = Table<missionsData>.values;

        for (int i = 0; i < missionList.Count; i++)
        {
            CreateMissionItem(missionList[i]);
        }
    }
    /// <summary>
    /// Creates one item for a row: task_type 1 goes to the daily list under taskContent, any other
    /// value to the achievement list under achieveContent. comm_award is read as "type|amount",
    /// where type "1" means coins and anything else means diamonds. complete_condition needs two
    /// integer parts: with no '|' Split leaves one element and indexing [1] throws, and non-numeric
    /// text makes int.Parse throw.
    /// </summary>
    private void CreateMissionItem(missionsData missiondata)
    {
        foreach (var item in missionIconDic.Keys)
        {
        }

        if (missiondata.task_type == 1)
        {
            // A copy of the template item; SetParent with false keeps the copy's local layout
            // instead of its world position.
            MissionItem missionitem = Instantiate(missionItem.GetComponent<MissionItem>());
            missionitem.gameObject.SetActive(true);
            missionitem.transform.SetParent(taskContent, false);
            missionitem.missionData = missiondata;
            missionitem.missionImg.sprite = missionIconDic[missiondata.mission_icon];

            //任务奖励数据
            string[] reward = missiondata.comm_award.Split('|');
            //任务进度条数据
            string[] grogress = missiondata.complete_condition.Split('|');

            if (reward[0] == "1")
            {
                missionitem.rewardType = 1;
                missionitem.rewardCoinData = int.Parse(reward[1]);
                // Daily coin rewards use the abbreviated form, e.g. 2500 shows as "2.50k";
                // achievement coin rewards further down show the raw number.
                missionitem.rewardTxt.text = NumToString(missionitem.rewardCoinData);
                missionitem.missionContentTxt.text = "勤劳的饲养员" + "\n" + "<size=23>" + "合成5只萌宠" + "</size> ";
                // Daily missionType is 1 for coin-reward rows and 2 otherwise; UpdateMissionState
                // routes any value of 2 or less to the daily list.
                missionitem.missionType = 1;
            }
            else
            {
                missionitem.rewardType = 2;
                missionitem.rewardDiaData = int.Parse(reward[1]);
                missionitem.rewardTxt.text = missionitem.rewardDiaData.ToString();
                missionitem.missionContentTxt.text = "观看视频" + "\n" + "<size=23>" + "观看任意视频广告3次" + "</size> ";
                missionitem.missionType = 2;
            }

            missionitem.sliderImg.fillAmount = 0;
            // For daily rows the condition is "current|target": "0|5" gives current 0, target 5
            // and the text "(0/5)".
            missionitem.grogressTarget = int.Parse(grogress[1]);
            missionitem.grogressCurrent = int.Parse(grogress[0]);
            missionitem.grogressTxt.text = "(" + grogress[0] + "/" + grogress[1] + ")";
            missionitem.GetBtnObj.interactable = false;

            // InitData is called only after every field above has been assigned, and the saved
            // claim and unlock flags are read right after it.
            missionitem.InitData();
            missionItemList.Add(missionitem);
            // An item goes in the finish list when claimed, in the unlock list when unlocked but
            // unclaimed, and in neither otherwise. The Contains checks keep an item from being
            // listed twice.
            if (missionitem.SaveDataIsGeted == 1 && !missionFinishList.Contains(missionitem))
            {
                missionFinishList.Add(missionitem);
            }
            if (missionitem.SaveDataIsGeted != 1 && missionitem.SavaDataIsUnlock == 1 && !missionUnLockList.Contains(missionitem))
            {
                missionUnLockList.Add(missionitem);
            }
        }
        else
        {
            MissionItem achieveitem = Instantiate(achieveItem.GetComponent<MissionItem>());
            achieveitem.gameObject.SetActive(true);
            achieveitem.transform.SetParent(achieveContent, false);
            achieveitem.missionData = missiondata;
            achieveitem.missionImg.sprite = missionIconDic[missiondata.mission_icon];
            // Achievement icons are resized to the sprite's native pixel size, unlike daily icons.
            achieveitem.missionImg.SetNativeSize();
            //任务奖励数据
            string[] reward = missiondata.comm_award.Split('|');
            //任务进度条数据
            string[] grogress = missiondata.complete_condition.Split('|');

            if (reward[0] == "1")
            {
                achieveitem.rewardType = 1;
                achieveitem.rewardCoinData = int.Parse(reward[1]);
                achieveitem.rewardTxt.text = achieveitem.rewardCoinData.ToString();
                achieveitem.missionContentTxt.text = "勤劳的老司机" + "\n" + "<size=23>" + "合成5只萌宠" + "</size> ";
            }
            else
            {
                achieveitem.rewardType = 2;
                achieveitem.rewardDiaData = int.Parse(reward[1]);
                achieveitem.rewardTxt.text = achieveitem.rewardDiaData.ToString();
                achieveitem.missionContentTxt.text = missiondata.task_name_eng + "\n" + "<size=23>" + "获得过至少" + grogress[1] + "只" + grogress[0] + "级萌宠" + "</size> ";
            }

            achieveitem.sliderImg.fillAmount = 0;
            // For achievements the condition is "level|count". "3|5" gives target 5, progress
            // shown as "(0/5)" whatever the save holds, and missionType 3, which is the value
            // UpdateMissionState matches against.
            achieveitem.grogressTarget = int.Parse(grogress[1]);
            achieveitem.grogressCurrent = 0;
            achieveitem.grogressTxt.text = "(" + 0 + "/" + grogress[1] + ")";
            achieveitem.missionType = int.Parse(grogress[0]);
            achieveitem.GetBtnObj.interactable = false;

            achieveitem.InitData();
            achieveItemList.Add(achieveitem);
            if (achieveitem.SaveDataIsGeted == 1 && !achieveFinishList.Contains(achieveitem))
            {
                achieveFinishList.Add(achieveitem);
            }
            if (achieveitem.SaveDataIsGeted != 1 && achieveitem.SavaDataIsUnlock == 1 && !achieveUnLockList.Contains(achieveitem))
            {
                achieveUnLockList.Add(achieveitem);
            }
        }

        // Both tabs are re-sorted with no arguments, which only reorders the lists and the sibling
        // order.
        UpdateAchieveItemPos();
        UpdateMissionItemPos();

        UpdateTaskUnlockTip();
    }
    /// <summary>
    /// 更新成就任务项状态
    /// </summary>
    /// <param name="getedmission"></param>
    /// <param name="unlockmission"></param>
    public void UpdateAchieveItemPos(MissionItem getedmission = null, MissionItem unlockmission = null)
    {
        // A claimed item is added to the finish list once; it is taken out of the unlock list
        // after the finish list is sorted. Calling with no arguments only re-sorts.
        if (getedmission != null && achieveFinishList.Contains(getedmission) == false)
        {
            achieveFinishList.Add(getedmission);
        }
        //排序已完成组
        MissionItem tempGetedmission = null;
        // Selection sort by ascending missionData.ID: each pass finds the smallest ID from
        // position i on and swaps it into i, e.g. IDs [5, 2, 9] become [2, 5, 9] after the first
        // pass.
        for (int i = 0; i < achieveFinishList.Count; i++)
        {
            MissionItem tempitem = achieveFinishList[i];
            int tempindex = i;
            for (int j = i + 1; j < achieveFinishList.Count; j++)
            {
                if (tempitem.missionData.ID > achieveFinishList[j].missionData.ID)
                {
                    tempitem = achieveFinishList[j];
                    tempindex = j;
                }
            }
            tempGetedmission = achieveFinishList[i];
            achieveFinishList[i] = achieveFinishList[tempindex];
            achieveFinishList[tempindex] = tempGetedmission;
        }

        if (getedmission != null)
        {
            if (achieveUnLockList.Contains(getedmission) == true)
            {
                achieveUnLockList.Remove(getedmission);
            }
        }
        // A newly unlocked item is appended once, then sorted with the others.
        if (unlockmission != null && achieveUnLockList.Contains(unlockmission) == false)
        {
            achieveUnLockList.Add(unlockmission);
        }
        //排序未完成组
        MissionItem tempUnlockmission = null;
        for (int i = 0; i < achieveUnLockList.Count; i++)
        {
            MissionItem tempitem = achieveUnLockList[i];
            int tempindex = i;
            for (int j = i + 1; j < achieveUnLockList.Count; j++)
            {
                if (tempitem.missionData.ID > achieveUnLockList[j].missionData.ID)
                {
                    tempitem = achieveUnLockList[j];
                    tempindex = j;
                }
            }
            tempUnlockmission = achieveUnLockList[i];
            achieveUnLockList[i] = achieveUnLockList[tempindex];
            achieveUnLockList[tempindex] = tempUnlockmission;

        }

        //把已解锁任务置顶
        if (achieveUnLockList.Count > 0)
        {
            // Walks the sorted unlock list from the end and moves each item to the first sibling
            // slot, so the smallest ID ends on top. For IDs [3, 7], 7 is placed first, then 3 in
            // front of it, giving 3, 7, then every other item.
            for (int i = achieveUnLockList.Count; i > 0; i--)
            {
                achieveUnLockList[i-1].transform.SetAsFirstSibling();
            }
        }
        //把已完成任务置底
        for (int i = 0; i < achieveFinishList.Count; i++)
        {
            // Moving each finished item to the last slot in ascending order leaves the finish
            // group at the bottom, largest ID last; items in neither list stay in between.
            achieveFinishList[i].transform.SetAsLastSibling();
        }
    }
    /// <summary>
    /// Same steps as the achievement version, applied to the daily lists under taskContent.
    /// </summary>
    public void UpdateMissionItemPos(MissionItem getedmission = null, MissionItem unlockmission = null)
    {
        if (getedmission != null && missionFinishList.Contains(getedmission) == false)
        {
            missionFinishList.Add(getedmission);
        }
        //排序已完成组
        MissionItem tempGetedmission = null;
        for (int i = 0; i < missionFinishList.Count; i++)
        {
            MissionItem tempitem = missionFinishList[i];
            int tempindex = i;
            for (int j = i + 1; j < missionFinishList.Count; j++)
            {
                if (tempitem.missionData.ID > missionFinishList[j].missionData.ID)
                {
                    tempitem = missionFinishList[j];
                    tempindex = j;
                }
            }
            tempGetedmission = missionFinishList[i];
            missionFinishList[i] = missionFinishList[tempindex];
            missionFinishList[tempindex] = tempGetedmission;
        }

        if (getedmission != null)
        {
            if (missionUnLockList.Contains(getedmission) == true)
            {
                missionUnLockList.Remove(getedmission);
            }
        }
        if (unlockmission != null && missionUnLockList.Contains(unlockmission) == false)
        {
            missionUnLockList.Add(unlockmission);
        }
        //排序未完成组
        MissionItem tempUnlockmission = null;
        for (int i = 0; i < missionUnLockList.Count; i++)
        {
            MissionItem tempitem = missionUnLockList[i];
            int tempindex = i;
            for (int j = i + 1; j < missionUnLockList.Count; j++)
            {
                if (tempitem.missionData.ID > missionUnLockList[j].missionData.ID)
                {
                    tempitem = missionUnLockList[j];
                    tempindex = j;
                }
            }
            tempUnlockmission = missionUnLockList[i];
            missionUnLockList[i] = missionUnLockList[tempindex];
            missionUnLockList[tempindex] = tempUnlockmission;

        }

        //把已解锁任务置顶
        if (missionUnLockList.Count > 0)
        {
            // Reverse walk so the lowest ID ends as the first child.
            for (int i = missionUnLockList.Count; i > 0; i--)
            {
                missionUnLockList[i - 1].transform.SetAsFirstSibling();
            }
        }
        //把已完成任务置底
        for (int i = 0; i < missionFinishList.Count; i++)
        {
            missionFinishList[i].transform.SetAsLastSibling();
        }

    }

    /// <summary>
    /// Abbreviates coin amounts with two decimals. Below 1000 it gives the plain integer; below one
    /// million it divides by 1000 and adds "k" (2500 gives "2.50k"); below one billion it divides
    /// by one million and adds "m" (3400000 gives "3.40m"). From one billion up it shows "999.00m".
    /// The decimal separator follows the current culture.
    /// </summary>
    private string NumToString(int num)
    {
        string str = "";
        if (num < 1000)
        {
            str = num.ToString("f0");
        }
        else if (num < 1000000)
        {
            str = (num / 1000f).ToString("f2") + "k";
        }
        else if (num < 1000000000)
        {
            str = (num / 1000000f).ToString("f2") + "m";
        }
        else
        {
            str = 999.ToString("f2") + "m";
        }
        return str;
    }

    /// <summary>
    /// 更新任务状态
    /// </summary>
    /// <param name="missionType"></param>
    public void UpdateMissionState(int missionType)
    {
        // Values of 2 or less are the daily types set in CreateMissionItem; larger values are
        // achievement levels. Every item with a matching type gets UpdateMission, then the tip
        // markers are refreshed.
        Debug.Log("更新任务状态" + missionType);
        if (missionType <= 2)
        {
            foreach (var item in missionItemList)
            {
                if (item.missionType == missionType)
                {
                    item.UpdateMission();
                }
            }
        }
        else
        {
            foreach (var item in achieveItemList)
            {
                if (item.missionType == missionType)
                {
                    item.UpdateMission();
                }
            }
        }

        UpdateTaskUnlockTip();
    }

    /// <summary>
    /// 更新任务解锁
    /// </summary>
    public void UpdateTaskUnlockTip()
    {
        // The main panel's indicator is on when either tab has unlocked, unclaimed items, and each
        // tab marker reflects only its own list. GetPanel creates the main panel if it does not
        // exist yet, and the as-cast yields null if that panel is not a MainPanel.
        if (missionUnLockList.Count > 0 || achieveUnLockList.Count > 0)
        {
            (UIManager.Instance.GetPanel(PanelType.MainPanel) as MainPanel).UpdateTaskUnlockTip(true);
            missionTipImg.enabled = missionUnLockList.Count > 0;
            achieveTipImg.enabled = achieveUnLockList.Count > 0;
        }
        else
        {
            (UIManager.Instance.GetPanel(PanelType.MainPanel) as MainPanel).UpdateTaskUnlockTip(false);
            missionTipImg.enabled = false;
            achieveTipImg.enabled = false;
        }
    }

    public void AchieveToggleClick(Toggle t)
    {

    }
    
}
