/*
 * Tracks a red-dot GameObject and a visibility action for each PointType. SyncPointState runs the
 * action on the dot when CarGameController reports the ad button state as true, and hides the dot
 * otherwise. AddPointAction syncs immediately, so AddPoint must have been called first.
 * SyncLottery and SyncShop are the checks for the two point types. The instance is looked up
 * lazily on a GameObject named "Scripts".
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// 红点管理类
/// </summary>
public class RedPointManager : MonoBehaviour
{
    static RedPointManager _instance;
    public static RedPointManager Instance
    {
        get {
            if (_instance == null)
            {
                // The first access needs a GameObject named "Scripts" carrying this component. The
                // result is cached afterwards.
                _instance = GameObject.Find("Scripts").GetComponent<RedPointManager>();
            }
            return _instance;
        }
    }


    public enum PointType { 
        freeLottery,
        freeShop,
    }


    /// <summary>
    /// Created on the first AddPoint call. The matching action dictionary is created on the first
    /// AddPointAction call.
    /// </summary>
    public Dictionary<PointType, GameObject> redPointGO;

    public Dictionary<PointType, Action<GameObject>> redPointActions;


    /// <summary>
    /// 记录红点
    /// </summary>
    public void AddPoint(PointType poimtType,GameObject point)
    {
        if (redPointGO == null)
        {
            redPointGO = new Dictionary<PointType, GameObject>();
        }

        // Dictionary.Add throws ArgumentException if this type is already registered.
        redPointGO.Add(poimtType, point);
    }


    /// <summary>
    /// 记录红点action
    /// </summary>
    public void AddPointAction(PointType pointType, Action<GameObject> pointAction)
    {
        if (redPointActions == null)
        {
            redPointActions = new Dictionary<PointType, Action<GameObject>>();
        }
        // The same duplicate rule applies: each type can have only one action.
        redPointActions.Add(pointType, pointAction);
        SyncPointState(pointType);
    }


    /// <summary>
    /// 同步红点
    /// </summary>
    public void SyncPointState(PointType pointType)
    {
        // AddPoint must have run at least once before this, because redPointGO is created there.
        if (!redPointGO.ContainsKey(pointType))
        {
            return;
        }
        if (!redPointActions.ContainsKey(pointType))
        {
            return;
        }
        // When the ad button state is false, the dot is hidden whatever the action would decide.
        if (CarGameController.Instance.GetAdBtnState())
        {
            redPointActions[pointType].Invoke(redPointGO[pointType]);
        }
        else
        {
            redPointGO[pointType].SetActive(false);
        }
        
    }

    /// <summary>
    /// 检测and同步红点  免费奖池
    /// </summary>
    /// <param name="lottertFreeBtn"></param>
    public void SyncLottery(GameObject lottertFreeBtn)
    {
        // The restore time is checked only when no free draws remain. It is read as DateTime
        // ticks, and once it has passed, the count is set to 3, the time is cleared and the data
        // is saved.
        if (GameData.Instance.freeLotteryCount == 0)
        {
            long restoreTick = UtilTools.LongParse(GameData.Instance.restorefreeTime, 0);
            TimeSpan spaceTime = new DateTime(restoreTick) - DateTime.Now;
            if (spaceTime.TotalSeconds <= 0)
            {
                GameData.Instance.freeLotteryCount = 3;
                GameData.Instance.restorefreeTime = string.Empty;
                GameData.Instance.SaveData();
            }
        }
        // The button shows whenever at least one free draw remains.
        lottertFreeBtn.SetActive(GameData.Instance.freeLotteryCount != 0);
    }

    /// <summary>
    /// 检测and同步红点  免费商店
    /// </summary>
    /// <param name="shopFreeBtn"></param>
    public void SyncShop(GameObject shopFreeBtn)
    {
        bool canBuy = false;
        // Checks car ids 1 to 50. Any one in the ad state is enough to show the dot.
        for (int i = 0; i < 50; i++)
        {
            if (BuyCarManager.Instance.GetCanBuyState(i + 1) == BuyCarManager.CanBuyState.ad)
            {
                canBuy = true;
            }
        }

        shopFreeBtn.SetActive(canBuy);
    }
}
