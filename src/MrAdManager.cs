/*
 * Wraps the ad, analytics and cross-promotion SDK calls behind one lazily created plain object.
 * The static methods forward analytics events and level start, finish and fail. The instance
 * methods show or remove banners, interstitials and rewarded videos, and drive the promotion icon.
 * hutuiImg must be assigned before ActiveHuTui or CloseHuTui is called.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 赛车玩法的广告与统计入口：横幅、插屏、激励视频走 TJADHelp，统计走 TJGsa，互推走 WXMiniController
/// </summary>
public class MrAdManager
{
    static MrAdManager _instance;
    public static MrAdManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new MrAdManager();
            }
            return _instance;
        }
    }

    //互推图标（结算界面设置）
    public Image hutuiImg;

    public static void Event(string name, string key = null, string value = null)
    {
        // Parameters are sent only when a key is given. An empty key sends the event with a null
        // dictionary, and the value may be null.
        Dictionary<string, string> dic = null;
        if (!string.IsNullOrEmpty(key))
        {
            dic = new Dictionary<string, string>() { { key, value } };
        }
        TGAnalyzeEventHelp.AnalyzeEvent(name, dic);
    }

    public static void LevelStart(string name)
    {
        TGAnalyzeEventHelp.AnalyzeLevelStart(name);
    }

    public static void LevelFinish(string name)
    {
        TGAnalyzeEventHelp.AnalyzeLevelFinish(name);
    }

    public static void LevelFail(string name)
    {
        TGAnalyzeEventHelp.AnalyzeLevelFail(name);
    }

    public void ShowBanner()
    {
        TJADHelp.ShowUpBanner();
    }

    public void CloseBanner()
    {
        TJADHelp.RemoveBanner();
    }

    public void ShowInsert()
    {
        TJADHelp.ShowNormal();
    }

    /// <summary>
    /// 激励视频：看完调用 onReward（并推进“观看视频”每日任务），没有广告时提示；之后都调用 onClose。
    /// showNormal 为 false 时不附带插屏
    /// </summary>
    public void ShowIncent(Action onReward, Action onClose = null, bool showNormal = true)
    {
        // One callback handles both outcomes. On success it rewards and reports mission event 2,
        // and on failure it shows a no-ad tip; onClose runs after either. onReward must not be
        // null, since it is invoked without a check.
        Action<bool> act = (ok) =>
        {
            if (ok)
            {
                onReward();
                CarGameController.EventDispatcher.DispatchEvent<int>("event_updatemission", 2);
            }
            else
            {
                TipManager.ins.ShowText("暂无广告");
            }
            if (onClose != null)
            {
                onClose();
            }
        };
        if (showNormal)
        {
            TJADHelp.ShowIncent(act);
        }
        else
        {
            TJADHelp.ShowIncentWithoutShowNormal(act);
        }
    }

    /// <summary>
    /// 有互推数据时显示互推图标
    /// </summary>
    public void ActiveHuTui()
    {
        WXMiniPromo promo = BelviNia.TJIOS.MonoSingleton<WXMiniController>.Instance.GetPromoData();
        bool show = promo != null && promo.texture2D != null;
        if (show)
        {
            // The sprite covers the whole texture, with its pivot at the centre.
            hutuiImg.sprite = Sprite.Create(promo.texture2D, new Rect(0, 0, promo.texture2D.width, promo.texture2D.height), new Vector2(0.5f, 0.5f));
        }
        // The icon is hidden when there is no promo data or it has no texture.
        hutuiImg.gameObject.SetActive(show);
    }

    public void ShowHuTui()
    {
        BelviNia.TJIOS.MonoSingleton<WXMiniController>.Instance.ClickPromo();
    }

    public void CloseHuTui()
    {
        hutuiImg.gameObject.SetActive(false);
    }

    /// <summary>
    /// 好评引导：本工程没有好评面板，只记录一次
    /// </summary>
    public void EnableCommentPanel()
    {
        Debug.Log("EnableCommentPanel");
    }
}
