/*
 * Holds the game-facing SDK wrapper and the mini-game cross-promotion classes. LORVOTEC forwards
 * each call either to LORVOTECBase or to a platform singleton, logging a readable line before most
 * ad calls. Its private result handlers pass raw result strings on to the pay, share and
 * awake-hint helpers. WXMiniController receives a JSON promo config through the ad-location
 * callback it registers in Start, parses it into WXMiniPromo objects sorted by weight, starts an
 * image download for each and hands them out in rotation. Exposure and click reports go through
 * ReYunAnalysis, which posts small JSON bodies over HTTP. InitWXMini must run before OpenMini or
 * any report call, because it creates both the reporter and the native bridge.
 */
using LitJson;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
using DG.Tweening;
using System.Linq;
using System.Text;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using BelviNia.TJRender.Res;

public class LORVOTEC : LORVOTECBase
{
    public const string version = "2018111201";

    /// <summary>
    /// Runs once before the first scene's Awake calls, so the base instance is set up before any
    /// scene script calls into the SDK.
    /// </summary>
    [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.BeforeSceneLoad)]
    public static void Init()
    {
        LORVOTECBase.Instance.Setup();
    }

    /// <summary>
    /// IOS支付
    /// </summary>
    public void PayIOS(string goodID, Action<string, bool> callBack)
    {
        // Writing base. sends the call to the LORVOTECBase member, so this public method with the
        // same signature does not call itself.
        base.PayIOS(goodID, callBack);
    }

    /// <summary>
    /// 回复支付
    /// </summary>
    public void RestorePay(Action<string, bool> callBack)
    {
        base.RestorePay(callBack);
    }

    #region ios 
    public void ShowIOSBanner(BelviNia.TJIOS.CallBackInfo cb = null)
    {
        // The ad calls in this region go straight to the iOS ad singleton rather than through
        // LORVOTECBase.
        BelviNia.TJIOS.TJHeyzap.Instance.ShowBanner(cb);
    }
    public void HideBanner()
    {
        BelviNia.TJIOS.TJHeyzap.Instance.HideBanner();
    }
    public bool IsVideoReady()
    {
        return BelviNia.TJIOS.TJHeyzap.Instance.IsVideoReady();
    }
    public void ShowVideo()
    {
        BelviNia.TJIOS.TJHeyzap.Instance.ShowVideo();
    }
    public bool IsIncentivizedReady()
    {
        return BelviNia.TJIOS.TJHeyzap.Instance.IsIncentivizedReady();
    }
    public void ShowIncentivized(BelviNia.TJIOS.CallBackInfo cb)
    {
        BelviNia.TJIOS.TJHeyzap.Instance.ShowIncentivized(cb);
    }
    public bool IsInterstitialReady()
    {
        return BelviNia.TJIOS.TJHeyzap.Instance.IsInterstitialReady();
    }
    public void ShowInterstitial(BelviNia.TJIOS.CallBackInfo cb)
    {
        BelviNia.TJIOS.TJHeyzap.Instance.ShowInterstitial(cb);
    }

    public void AuthorizePlatform(Platform platform, System.Action<string, int, Dictionary<string, string>> callBack)
    {
        // Authorization goes to the share singleton, and the callback receives the string, int and
        // dictionary that singleton delivers.
        TJUmengShare.Instance.AuthorizePlatform(platform, callBack);
    }

    public void DeleteAuthorizePlatform(Platform platform, System.Action<string, int, Dictionary<string, string>> callBack)
    {
        TJUmengShare.Instance.DeleteAuthorizePlatform(platform, callBack);
    }

    public bool IsAuthorized(Platform platform)
    {
        return TJUmengShare.Instance.IsAuthorized(platform);
    }
    public void RemoveLocalNotification()
    {
        BelviNia.TJIOS.LocalPush.Instance.CancelLocalNotification();
    }
    public void AddLocalNotification(int notifyTime, string message)
    {
        // notifyTime is passed through unchanged, so its unit is whatever the push singleton
        // expects.
        BelviNia.TJIOS.LocalPush.Instance.RegisterLocalNotification(notifyTime, message);
    }

    /// <summary>
    /// 自定义事件分析
    /// </summary>
    /// <param name="event_name">自定义事件名</param>
    /// <param name="dict">自定义事件参数</param>
    public void AnalyzeEvent(string event_name, Dictionary<string, string> dict = null)
    {
        base.AnalyzeEvent(event_name, dict);
    }

    /// <summary>
    /// 计时事件开始
    /// </summary>
    /// <param name="event_name">自定义事件名</param>
    public void AnalyzeEventBegin(string event_name)
    {
        base.AnalyzeEventBegin(event_name);
    }

    /// <summary>
    /// 计时事件结束
    /// </summary>
    /// <param name="event_name">自定义事件名</param>
    public void AnalyzeEventEnd(string event_name)
    {
        base.AnalyzeEventEnd(event_name);
    }

    /// <summary>
    /// 记录关卡开始
    /// </summary>
    /// <param name="level">关卡名</param>
    public void AnalyzeStartLevel(string level)
    {
        base.AnalyzeStartLevel(level);
    }

    /// <summary>
    /// 记录关卡完成
    /// </summary>
    /// <param name="level">关卡名</param>
    public void AnalyzeFinishLevel(string level)
    {
        base.AnalyzeFinishLevel(level);
    }

    /// <summary>
    /// 记录关卡失败
    /// </summary>
    /// <param name="level">关卡名</param>
    public void AnalyzeFailLevel(string level)
    {
        base.AnalyzeFailLevel(level);
    }

    /// <summary>
    /// 记录支付事件 
    /// </summary>
    /// <param name="price">产品价格</param>
    /// <param name="productDes">产品名</param>
    /// <param name="productAmount">产品数量</param>
    public void AnalyzePay(string price, string productDes, string productAmount = null)
    {
        base.AnalyzePay(price, productDes, productAmount);
    }

    /// <summary>
    /// 记录虚拟货币购买事件
    /// </summary>
    /// <param name="itemName">物品名</param>
    /// <param name="itemAmount">物品数量</param>
    /// <param name="itemTotalPrice">总价</param>
    public void AnalyzeEconomy(string itemName, string itemAmount, string itemTotalPrice)
    {
        base.AnalyzeEconomy(itemName, itemAmount, itemTotalPrice);
    }

    /// <summary>
    /// 记录任务事件
    /// </summary>
    public void AnalyzeQuest(string questId, string questStatu, string questType)
    {
        base.AnalyzeEconomy(questId, questStatu, questType);
    }

    private void OnADCallBack(string result)
    {
        // Private handler that hands the raw ad result string to the base class.
        base.OnADCallBack(result);
    }

    public void OnRecieveLog(string logStr)
    {
        base.OnRecieveLog(logStr);
    }

    /// <summary>
    /// 横幅广告是否可用
    /// </summary>
    /// <returns>true 可用  false 不可用</returns>
    public bool IsBannerReady()
    {
        return base.IsBannerReady();
    }

    /// <summary>
    /// 展示自定义信息流
    /// </summary>
    /// <param name="act">回调</param>
    public void ShowNative(Action<bool> act = null)
    {
        base.ShowNative(act);
    }

    /// <summary>
    /// 关闭自定义信息流
    /// </summary>
    public void CloseNative()
    {
        base.CloseNative();
    }

    public void ShowAwake(Action<bool> act = null)
    {
        base.ShowAwake(act);
    }

    public void RemoveAd()
    {
        base.RemoveAd();
    }

    public void PayAndroid(string moneyAmount, string productName, string productDesc, Action<bool> payCallBack)
    {
        base.PayAndroid(moneyAmount, productName, productDesc, payCallBack);
    }

    private void OnPayResult(string result)
    {
        // Both payment result entry points log and then pass the raw string to the same pay
        // helper, so it sees every result whichever path delivered it.
        TJLog("支付回调:" + result);
        pay.OnPayResult(result);
    }

    public void OnPayReciever(string result)
    {
        TJLog("OnPayReciever 支付回调:" + result);
        pay.OnPayResult(result);
    }

    public void LoginPayAccount()
    {
        TJLog("登录");
        // Login and account switching are handled by the same pay helper that receives the payment
        // results.
        pay.OnLoginGame();
    }

    public void SwitchPayAccount()
    {
        TJLog("切换账号");
        pay.OnSwitchAccount();
    }

    public BelviNia.TJAndroid.Ads.AdLocation.AdLocState GetAdLocState()
    {
        return base.GetAdLocState();
    }

    public void SetAdLocCallBack(BelviNia.TJAndroid.Ads.AdLocation.ConfigType configType, System.Action<string> act)
    {
        base.SetAdLocCallBack(configType, act);
    }

    private void OnADLocCallBack(string result)
    {
        base.OnADLocCallBack(result);
    }

    public void SetAwakeTime(int time)
    {
        // awakeHint is a base-class member; this sets its time, and OnAwakeResult below reports
        // results to the same object.
        awakeHint.SetTime(time);
    }

    private void OnAwakeResult(string result)
    {
        awakeHint.OnAwakeResult(result);
    }

    /// <summary>
    /// 打开url
    /// </summary>
    public void OpenUrl(string url)
    {
        // These tool helpers call the Android tools singleton directly instead of going through
        // LORVOTECBase.
        BelviNia.TJAndroid.Tools.TJTools.Instance.OpenUrl(url);
    }
    /// <summary>
    /// 打开游戏
    /// </summary>
    public void OpenApp(string packageName)
    {
        BelviNia.TJAndroid.Tools.TJTools.Instance.OpenApp(packageName);
    }

    /// <summary>
    /// 打开游戏--带activity
    /// </summary>
    public void OpenApp(string packageName, string activityName)
    {
        // Overload that also names the activity to launch inside the package.
        BelviNia.TJAndroid.Tools.TJTools.Instance.OpenApp(packageName, activityName);
    }

    /// <summary>
    /// 弹出Toast提示
    /// </summary>
    public void ShowToast(string message)
    {
        BelviNia.TJAndroid.Tools.TJTools.Instance.ShowToast(message);
    }

    /// <summary>
    /// 复制内容到剪切板
    /// </summary>
    public void CopyString(string message)
    {
        BelviNia.TJAndroid.Tools.TJTools.Instance.CopyString(message);
    }

    public void RateGame(BelviNia.Rate.RateApp.Channel channel)
    {
        BelviNia.Rate.RateApp.RateGame(channel);
    }

    /// <summary>
    /// 分享到市场
    /// </summary>
    /// <param name="marketName">应用市场</param>
    /// <param name="marketPackageName">应用包名</param>
    public void RateGameAndroid(string marketName, string marketPackageName, string downloadUrl)
    {
        // All three strings pass through unchanged to the rate helper.
        BelviNia.Rate.RateApp.RateGameAndroid(marketName, marketPackageName, downloadUrl);
    }
    #endregion

    public void Share(string title, string content, string imagePath, string url, System.Action<bool> shareCallBack = null, System.Action closeCallBack = null)
    {
        // The three Share overloads differ only in their extra arguments: separate share and close
        // callbacks, an isSame flag, or a target platform. Each one forwards to the matching base
        // overload.
        base.Share(title, content, imagePath, url, shareCallBack, closeCallBack);
    }

    public void Share(string title, string content, string imagePath, string url, bool isSame, System.Action<bool> act = null)
    {
        base.Share(title, content, imagePath, url, isSame, act);
    }

    public void Share(Platform platform, string title, string content, string imagePath, string url, System.Action<bool> act = null)
    {
        base.Share(platform, title, content, imagePath, url, act);
    }

    public void SetShare(Platform platform, string title, string content, string imagePath, string url)
    {
        // Only stores content for a platform; it takes no callback and shows nothing.
        base.SetShare(platform, title, content, imagePath, url);
    }

    private void OnShareResult(string result)
    {
        // Share results arrive as a raw string and go to the share helper from the base class.
        share.OnShareResult(result);
    }

    public void AuthenticateGameCenter(BelviNia.TJIOS.CallBackInfo cb = null)
    {
        // The Game Center calls below are static calls on the GameCenter helper, with callbacks
        // passed through as given.
        BelviNia.GameCenter.TJGameCenter.AuthenticateGameCenter(cb);
    }

    public void LoadAchievements(Action<UnityEngine.SocialPlatforms.IAchievement[]> onDone = null)
    {
        BelviNia.GameCenter.TJGameCenter.LoadAchievements(onDone);
    }

    public void ReportProgress(string achievementId, double progress, Action<bool> onDone = null)
    {
        BelviNia.GameCenter.TJGameCenter.ReportProgress(achievementId, progress, onDone);
    }

    public void ShowAchievements()
    {
        BelviNia.GameCenter.TJGameCenter.ShowAchievements();
    }

    public void ReportScore(string leaderboardId, long score)
    {
        BelviNia.GameCenter.TJGameCenter.ReportScore(leaderboardId, score);
    }

    public void ShowLeaderboard()
    {
        BelviNia.GameCenter.TJGameCenter.ShowLeardBoard();
    }

    public void ShowBanner(Action<bool> act = null, BelviNia.TJIOS.CallBackInfo cb = null)
    {
        // The ad wrappers from here down log a line before delegating, which makes the order of
        // readiness checks and shows visible in the log.
        TJLog("展示横幅广告");
        base.ShowBanner(act, cb);
    }
    public void CloseBanner()
    {
        TJLog("关闭横幅广告");
        base.CloseBanner();
    }
    /// <summary>
    /// 广告类型广告是否可显示
    /// </summary>
    /// <returns>true 可用  false 不可用</returns>
    public bool IsInsertReady()
    {
        // Readiness checks also log on every call, so polling them each frame adds a log line per
        // frame.
        TJLog("判断插屏广告状态");

        return base.IsInsertReady();
    }
    public bool IsIncentInsertReady()
    {
        TJLog("判断激励插屏广告状态");

        return base.IsIncentInsertReady();
    }

    /// <summary>
    /// 插屏广告类型广告是否可显示
    /// </summary>
    /// <param name="type">兼容IOS</param>
    /// <returns>true 可用  false 不可用</returns>
    public bool IsInsertReady(Type type)
    {
        // The Type argument is handed to the base overload unchanged.
        TJLog("判断插屏广告状态");

        return base.IsInsertReady(type);
    }
    /// <summary>
    /// 展示插屏广告
    /// </summary>
    /// <param name="act">回调</param>
    public void ShowInsert(Action<bool> act = null, BelviNia.TJIOS.CallBackInfo cb = null)
    {
        TJLog("展示插屏");
        base.ShowInsert(act, cb);
    }
    public void ShowIncentInsert(Action<bool> act = null, BelviNia.TJIOS.CallBackInfo cb = null)
    {
        TJLog("展示激励插屏");
        base.ShowIncentInsert(act, cb);
    }
    /// <summary>
    /// 展示插屏广告
    /// </summary>
    public void ShowInsert(Type type, Action<bool> act = null, BelviNia.TJIOS.CallBackInfo cb = null)
    {
        TJLog("展示插屏");
        base.ShowInsert(type, act, cb);
    }

    public bool IsIncentReady()
    {
        TJLog("判断激励广告状态");

        return base.IsIncentReady();
    }

    public void ShowIncent(Action<bool> act = null, BelviNia.TJIOS.CallBackInfo cb = null)
    {
        TJLog("展示激励广告");
        base.ShowIncent(act, cb);
    }

    public bool IsSplashReady()
    {
        TJLog("判断开屏广告状态");

        return base.IsSplashReady();
    }

    public void ShowSplash(Action<bool> act = null, BelviNia.TJIOS.CallBackInfo cb = null)
    {
        TJLog("展示开屏广告");
        base.ShowSplash(act, cb);
    }

    public void Pay(string moneyAmount, string productName, string productDesc, Action<bool> payCallBack = null, string goodID = null, Action<string, bool> callBack = null)
    {
        // One entry point carries parameters for both payment paths: amount, name, description and
        // payCallBack, plus goodID with callBack. All six are forwarded to base.Pay as given.
        base.Pay(moneyAmount, productName, productDesc, payCallBack, goodID, callBack);
    }

    public void InitPay(System.Action<string, bool> callBack)
    {
        base.InitPay(callBack);
    }

    public void QuitGame()
    {
        base.QuitGame();
    }

    public void RestartGame()
    {
        base.RestartGame();
    }

    private void OnDestroy()
    {
        // Unity calls this component's private OnDestroy, so it forwards to the base class's
        // OnDestroy to let that teardown still run.
        base.OnDestroy();
    }
}

/// <summary>
/// Sends analytics events as JSON over HTTP. This plain class cannot start coroutines itself, so it
/// runs each request on the MonoBehaviour passed to its constructor.
/// </summary>
public class ReYunAnalysis
{
    /// <summary>
    /// 服务器地址
    /// </summary>
    private const string Url = "http://log.reyun.com/receive/rest/";

    /// <summary>
    /// 日云统计Key
    /// </summary>
    private string reyunKey;

    /// <summary>
    /// 游戏统计Key
    /// </summary>
    private string gameKey;

    /// <summary>
    /// MonoBehaviour环境
    /// </summary>
    private MonoBehaviour context;

    /// <summary>
    /// 玩家标识
    /// </summary>
    private string Who
    {
        // Uses the device's unique identifier as the player identity, so every player on one
        // device is reported as the same "who".
        get
        {
            //这里简单用deviceId作为who
            return SystemInfo.deviceUniqueIdentifier;
        }
    }

    /// <summary>
    /// 构造器
    /// </summary>
    /// <param name="key">统计key</param>
    /// <param name="context">MonoBehaviour环境</param>
    public ReYunAnalysis(string key, string gameKey, MonoBehaviour context)
    {
        this.reyunKey = key;
        this.gameKey = gameKey;
        this.context = context;
    }

    /// <summary>
    /// Sending a body makes WWW issue a POST to the base Url with the api name appended. Errors are
    /// only logged, and nothing is retried or returned to the caller.
    /// </summary>
    private IEnumerator Request(string api, string data)
    {
        //请求完成后进入下一步处理流程
        WWW www = new WWW(Url + api, System.Text.Encoding.UTF8.GetBytes(data));
        // Yielding the WWW suspends the coroutine until the request has finished.
        yield return www;
        if (!String.IsNullOrEmpty(www.error))
        {
            Debug.Log(www.error);
        }
    }

    /// <summary>
    /// 安装事件
    /// </summary>
    public void Install()
    {
        //这里简单用Perfence来决定是否是第一次启动,如果需要更细致的操作，请考虑使用sqlite或者操作文件来完成

        if(PlayerPrefs.GetInt("Install",0) == 0)
        {
            // The flag is set before the request is sent, so the install event is posted at most
            // once per device, whatever the request's outcome.
            PlayerPrefs.SetInt("Install", 1);
            //第一次启动，执行安装事件

            Dictionary<string, object> dict = new Dictionary<string, object>();
            Dictionary<string, object> contextDict = new Dictionary<string, object>();
            // Body shape is {appid, context: {deviceid}}; Startup sends the same shape, while
            // Register, Loggedin, Event and Heartbeat also add who.
            dict["appid"] = reyunKey;
            dict["context"] = contextDict;
            contextDict["deviceid"] = SystemInfo.deviceUniqueIdentifier;
            // The dictionary is serialized with the TJJson helper, and the request coroutine
            // starts on the supplied context.
            context.StartCoroutine(Request("install", BelviNia.TJAndroid.TJMiniAd.TJJson.Serialize(dict)));
        }

    }

    /// <summary>
    /// 启动事件
    /// </summary>
    public void Startup()
    {
        Dictionary<string, object> dict = new Dictionary<string, object>();
        Dictionary<string, object> contextDict = new Dictionary<string, object>();
        dict["appid"] = reyunKey;
        dict["context"] = contextDict;
        contextDict["deviceid"] = SystemInfo.deviceUniqueIdentifier;
        context.StartCoroutine(Request("startup", BelviNia.TJAndroid.TJMiniAd.TJJson.Serialize(dict)));
    }

    /// <summary>
    /// 注册事件
    /// </summary>
    public void Register()
    {
        Dictionary<string, object> dict = new Dictionary<string, object>();
        Dictionary<string, object> contextDict = new Dictionary<string, object>();
        dict["appid"] = reyunKey;
        dict["who"] = Who;
        dict["context"] = contextDict;
        contextDict["deviceid"] = SystemInfo.deviceUniqueIdentifier;
        context.StartCoroutine(Request("register", BelviNia.TJAndroid.TJMiniAd.TJJson.Serialize(dict)));
    }

    /// <summary>
    /// 登录事件
    /// </summary>
    public void Loggedin()
    {
        Dictionary<string, object> dict = new Dictionary<string, object>();
        Dictionary<string, object> contextDict = new Dictionary<string, object>();
        dict["appid"] = reyunKey;
        dict["who"] = Who;
        dict["context"] = contextDict;
        contextDict["deviceid"] = SystemInfo.deviceUniqueIdentifier;
        context.StartCoroutine(Request("loggedin", BelviNia.TJAndroid.TJMiniAd.TJJson.Serialize(dict)));
    }

    /// <summary>
    /// 自定义事件
    /// </summary>
    /// <param name="evt">自定义事件名</param>
    public void Event(string evt)
    {
        Debug.Log("TJAnalysis:" + evt);
        Dictionary<string, object> dict = new Dictionary<string, object>();
        Dictionary<string, object> contextDict = new Dictionary<string, object>();
        dict["appid"] = reyunKey;
        dict["who"] = Who;
        // Joins the game key and event name with "|"; for example, gameKey "g1" and a click on
        // promo "A" give "g1|点击|A".
        dict["what"] = gameKey + "|" + evt;
        dict["context"] = contextDict;
        contextDict["deviceid"] = SystemInfo.deviceUniqueIdentifier;
        context.StartCoroutine(Request("event", BelviNia.TJAndroid.TJMiniAd.TJJson.Serialize(dict)));
    }

    /// <summary>
    /// 心跳
    /// </summary>
    public void Heartbeat()
    {
        Dictionary<string, object> dict = new Dictionary<string, object>();
        Dictionary<string, object> contextDict = new Dictionary<string, object>();
        dict["appid"] = reyunKey;
        dict["who"] = Who;
        dict["context"] = contextDict;
        contextDict["deviceid"] = SystemInfo.deviceUniqueIdentifier;
        // Same body as Loggedin, posted to the heartbeat path.
        context.StartCoroutine(Request("heartbeat", BelviNia.TJAndroid.TJMiniAd.TJJson.Serialize(dict)));
    }
}
public class WXMini
{
    /// <summary>
    /// 微信原始Id
    /// </summary>
    public string OriginID;
    /// <summary>
    /// 路径
    /// </summary>
    public string OpenPath;

    public WXMini() { }
    /// <summary>
    /// Holds the two values passed to the native openMini call: the original id and the page path
    /// inside it.
    /// </summary>
    public WXMini(string OriginID, string OpenPath)
    {
        this.OriginID = OriginID;
        this.OpenPath = OpenPath;
    }
}

public class WXMiniPromo
{
    public string name;

    /// <summary>
    /// 展示内容
    /// </summary>
    public WXMini Mini;
    /// <summary>
    /// 图片地址
    /// </summary>
    public string picUrl;
    /// <summary>
    /// 权重
    /// </summary>
    public int weight;
    /// <summary>
    /// 图片
    /// </summary>
    public Texture2D texture2D;
    public WXMiniPromo() { }
    /// <summary>
    /// Each field is read through ToString().Trim(). A missing key or a non-integer weight throws,
    /// which also stops the InitPromo loop partway through.
    /// </summary>
    public WXMiniPromo(JsonData json)
    {
        name = json["wxminiName"].ToString().Trim();
        picUrl = json["wxminiPicUrl"].ToString().Trim();
        weight = int.Parse(json["wxminiWeight"].ToString().Trim());
        Mini = new WXMini(json["wxminiID"].ToString().Trim(), json["wxminiPath"].ToString().Trim());
        Debug.Log(name);
        Debug.Log(picUrl);
        Debug.Log(weight);
        Debug.Log(Mini.OriginID);
        Debug.Log(Mini.OpenPath);
    }

    /// <summary>
    /// Short text for logs that leaves out the texture and the mini target.
    /// </summary>
    public override string ToString()
    {
        return name + ", " + picUrl + ", " + weight;
    }
}

/// <summary>
/// 微信小游戏推广
/// </summary>
public class WXMiniController:BelviNia.TJIOS.MonoSingleton<WXMiniController>
{
    public const string version = "0.0.1";//版本号
    /// <summary>
    /// After InitPromo, holds only promos with a positive weight, sorted from highest weight down.
    /// </summary>
    List<WXMiniPromo> miniPromos = new List<WXMiniPromo>();

    /// <summary>
    /// Java bridge created in Init; OpenMini calls it, so Init must have run first.
    /// </summary>
    AndroidJavaObject main;
    /// <summary>
    /// 当前展示的Icon
    /// </summary>
    WXMiniPromo CurrentPromo;
    /// <summary>
    /// 当前展示的序号
    /// </summary>
    protected int CurrentIndex;
    /// <summary>
    /// 下一个展示的序号
    /// </summary>
    protected int NextIndex;
    /// <summary>
    /// 热云统计
    /// </summary>
    protected ReYunAnalysis reyun;

    /// <summary>
    /// ReYun key
    /// </summary>
    protected const string ReYunKey = "YOUR_REYUN_APP_KEY";

    protected virtual void TJLog(string log)
    {
        // Prefixes each line with the runtime type, so logs from a subclass can be told apart.
        Debug.Log("WXMini---" + GetType() + ": " + log);
    }

    public void Init(string wxid)
    {
        TJLog("正在登录:" + wxid);
        // Creates the Java object by its full class name, which works only on Android with that
        // class included in the build.
        main = new AndroidJavaObject("com.lorvotec.wxmini.Main");
        main.Call("initWeixin", wxid);
    }

    public void OpenMini(string username, string path)
    {        
        main.Call("openMini", username, path);
    }

    public void OpenMini(WXMini mini)
    {
        main.Call("openMini", mini.OriginID, mini.OpenPath);
    }

    /// <summary>
    /// 初始化数据
    /// </summary>
    public void InitPromo(string config)
    {
        TJLog("InitPromo : " + config);
        // An empty config returns early, leaving the existing list and indices untouched.
        if (String.IsNullOrEmpty(config)) {
            return;
        }
        JsonData data = JsonMapper.ToObject(config);
        // Iterates the top-level JSON collection, turning each element into one promo.
        foreach (JsonData item in data)
        {
            WXMiniPromo wx = new WXMiniPromo(item);
            if (wx.weight > 0)
            {
                // The download starts before the promo is added and fills texture2D later, so
                // GetPromoData can return a promo whose image has not yet arrived.
                StartCoroutine(GetImage(wx));
                // New promos are appended to any already in the list, so a second InitPromo call
                // keeps the earlier entries as well.
                miniPromos.Add(wx);
            }
        }
        // Comparing b minus a sorts by weight in descending order; for example, weights 1, 5 and 3
        // become 5, 3 and 1. List.Sort is not stable, so promos with equal weights can come out in
        // any order.
        miniPromos.Sort(delegate (WXMiniPromo a, WXMiniPromo b) { return b.weight - a.weight; });
        Debug.Log("miniPromos count : " + miniPromos.Count);
        // Resetting both indices makes the rotation restart at the heaviest promo.
        CurrentIndex = 0;
        NextIndex = 0;
    }

    private IEnumerator GetImage(WXMiniPromo item)
    {
        WWW www = new WWW(item.picUrl);
        TJLog("请求地址:" + item.picUrl);
        //请求完成后进入下一步处理流程
        while (!www.isDone)
        {
            // Yielding the WWW waits until the download is done, so the loop body normally runs
            // once; on error, texture2D stays null.
            yield return www;
            if (www.error == null)
            {
                item.texture2D = www.texture;
                TJLog("GetImage success");
            }
            else
            {
                TJLog("请求失败: " + www.error);
            }
        }
    }

    /// <summary>
    /// 获取当前需要展示的数据
    /// </summary>
    public WXMiniPromo GetPromoData()
    {
        Debug.Log("miniPromos count : " + miniPromos.Count);
        if (miniPromos.Count <= 0)
        {
            // With no promos the result is null, and ClickPromo then does nothing.
            CurrentPromo = null;
        }
        else
        {
            // Each call advances the cursor, so even a call made only to look at a promo moves the
            // rotation. With three promos, successive calls return indices 0, 1, 2, 0 and so on.
            CurrentIndex = NextIndex;
            CurrentPromo = miniPromos[CurrentIndex];
            NextIndex++;
            if (NextIndex >= miniPromos.Count)
            {
                NextIndex = 0;
            }
        }
        return CurrentPromo;
    }

    /// <summary>
    /// 点击后执行:跳转到小游戏，接收到配置数据
    /// </summary>
    public void ClickPromo()
    {
        // Only a promo already handed out by GetPromoData can be clicked; the click is reported
        // before the mini program is opened.
        if (CurrentPromo != null)
        {
            ReportClickEvent();
            OpenMini(CurrentPromo.Mini.OriginID, CurrentPromo.Mini.OpenPath);
        }
    }

    /// <summary>
    /// 初始化日云统计
    /// </summary>
    protected void InitReyun(string gameKey)
    {
        // The reporter runs its requests as coroutines on this controller, so they stop if this
        // object is destroyed or deactivated.
        this.reyun = new ReYunAnalysis(ReYunKey, gameKey, this);
        // Install posts only on a device's first run, while the other three post every time this
        // runs.
        this.reyun.Install();
        this.reyun.Startup();
        this.reyun.Register();
        this.reyun.Loggedin();
    }

    /// <summary>
    /// 上报曝光事件
    /// </summary>
    public void ReportExposeEvent()
    {
        // Reads CurrentPromo.name, so GetPromoData must have returned a promo before this is
        // called.
        this.reyun.Event("曝光|" + this.CurrentPromo.name);
    }

    /// <summary>
    /// 上报点击事件
    /// </summary>
    public void ReportClickEvent()
    {
        // 上传点击事件
        this.reyun.Event("点击|" + this.CurrentPromo.name);
    }

    /// <summary>
    /// 初始化小游戏推广数据
    /// </summary>
    public void InitWXMini(string gameKey, string weixinKey)
    {
        // Creates the reporter first and then the native bridge; reporting and OpenMini both need
        // these.
        this.InitReyun(gameKey);
        this.Init(weixinKey);
    }

    private void Start()
    {
        // The promo config arrives asynchronously through the base class's wxmini ad-location
        // callback, and each delivery is passed to InitPromo.
        LORVOTECBase.Instance.SetAdLocCallBack(BelviNia.TJAndroid.Ads.AdLocation.ConfigType.wxmini, delegate (string param)
        {
            Debug.Log("接收到微信回调:" + param);
            InitPromo(param);
        });
    }


}
