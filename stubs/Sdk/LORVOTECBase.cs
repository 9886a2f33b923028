// Stand-in for the maker's SDK (closed native plug-in, not here): LORVOTECBase, the base of the game's LORVOTEC facade.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using BelviNia.TJAndroid.Ads;

public class LORVOTECBase : MonoBehaviour
{
    static LORVOTECBase _instance;

    /// <summary>The game's LORVOTEC component on a GameObject "LORVOTEC", made on first use and kept across scenes.</summary>
    public static LORVOTECBase Instance
    {
        get
        {
            if (_instance == null)
            {
                Type type = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType("LORVOTEC")).FirstOrDefault(t => t != null);
                GameObject go = new GameObject("LORVOTEC");
                DontDestroyOnLoad(go);
                _instance = (LORVOTECBase)go.AddComponent(type ?? typeof(LORVOTECBase));
            }
            return _instance;
        }
    }

    /// <summary>Receivers of the native pay, share and wake-hint messages.</summary>
    public class Part
    {
        string name;
        public Part(string name) { this.name = name; }
        public void OnPayResult(string result) { SdkStandIn.Record(name + ".OnPayResult " + result); }
        public void OnLoginGame() { SdkStandIn.Record(name + ".OnLoginGame"); }
        public void OnSwitchAccount() { SdkStandIn.Record(name + ".OnSwitchAccount"); }
        public void OnShareResult(string result) { SdkStandIn.Record(name + ".OnShareResult " + result); }
        public void SetTime(int time) { SdkStandIn.Record(name + ".SetTime " + time); }
        public void OnAwakeResult(string result) { SdkStandIn.Record(name + ".OnAwakeResult " + result); }
    }

    protected Part pay = new Part("pay");
    protected Part share = new Part("share");
    protected Part awakeHint = new Part("awakeHint");

    AdLocation.AdLocState adLocState = AdLocation.AdLocState.None;
    Dictionary<string, Action<string>> adLocCallBacks = new Dictionary<string, Action<string>>();

    public void Setup() { SdkStandIn.Record("Setup"); }

    protected void TJLog(string log) { Debug.Log("LORVOTEC: " + log); }

    static void Call(string call) { SdkStandIn.Record(call); }

    // Every pay call answers with SdkStandIn.PayResult (unpaid unless a test sets it).
    public void PayIOS(string goodID, Action<string, bool> callBack)
    {
        Call("PayIOS " + goodID + " " + SdkStandIn.PayResult);
        callBack(goodID, SdkStandIn.PayResult);
    }

    public void RestorePay(Action<string, bool> callBack)
    {
        Call("RestorePay " + SdkStandIn.PayResult);
        callBack("", SdkStandIn.PayResult);
    }

    public void PayAndroid(string moneyAmount, string productName, string productDesc, Action<bool> payCallBack)
    {
        Call("PayAndroid " + moneyAmount + " " + productName + " " + SdkStandIn.PayResult);
        payCallBack(SdkStandIn.PayResult);
    }

    public void Pay(string moneyAmount, string productName, string productDesc, Action<bool> payCallBack, string goodID, Action<string, bool> callBack)
    {
        Call("Pay " + moneyAmount + " " + productName + " " + goodID + " " + SdkStandIn.PayResult);
        if (payCallBack != null)
        {
            payCallBack(SdkStandIn.PayResult);
        }
        if (callBack != null)
        {
            callBack(goodID, SdkStandIn.PayResult);
        }
    }

    public void InitPay(Action<string, bool> callBack) { Call("InitPay"); }

    public void AnalyzeEvent(string event_name, Dictionary<string, string> dict)
    {
        Call("AnalyzeEvent " + event_name + (dict == null ? "" : " " + string.Join(",", dict.Select(p => p.Key + "=" + p.Value))));
    }
    public void AnalyzeEventBegin(string event_name) { Call("AnalyzeEventBegin " + event_name); }
    public void AnalyzeEventEnd(string event_name) { Call("AnalyzeEventEnd " + event_name); }
    public void AnalyzeStartLevel(string level) { Call("AnalyzeStartLevel " + level); }
    public void AnalyzeFinishLevel(string level) { Call("AnalyzeFinishLevel " + level); }
    public void AnalyzeFailLevel(string level) { Call("AnalyzeFailLevel " + level); }
    public void AnalyzePay(string price, string productDes, string productAmount) { Call("AnalyzePay " + price + " " + productDes + " " + productAmount); }
    public void AnalyzeEconomy(string itemName, string itemAmount, string itemTotalPrice) { Call("AnalyzeEconomy " + itemName + " " + itemAmount + " " + itemTotalPrice); }

    protected void OnADCallBack(string result) { Call("OnADCallBack " + result); }
    public void OnRecieveLog(string logStr) { Call("OnRecieveLog " + logStr); }

    // Ads: SdkStandIn.AdAvailable says whether an ad is there; a shown ad answers act(true).
    bool Ready(string call)
    {
        Call(call + " " + SdkStandIn.AdAvailable);
        return SdkStandIn.AdAvailable;
    }

    void Show(string call, Action<bool> act)
    {
        Call(call + (SdkStandIn.AdAvailable ? " played" : " no ad"));
        if (act != null)
        {
            act(SdkStandIn.AdAvailable);
        }
    }

    public bool IsBannerReady() { return Ready("IsBannerReady"); }
    public bool IsInsertReady() { return Ready("IsInsertReady"); }
    public bool IsInsertReady(Type type) { return Ready("IsInsertReady"); }
    public bool IsIncentInsertReady() { return Ready("IsIncentInsertReady"); }
    public bool IsIncentReady() { return Ready("IsIncentReady"); }
    public bool IsSplashReady() { return Ready("IsSplashReady"); }
    public void ShowBanner(Action<bool> act, BelviNia.TJIOS.CallBackInfo cb) { Show("ShowBanner", act); }
    public void CloseBanner() { Call("CloseBanner"); }
    public void ShowNative(Action<bool> act) { Show("ShowNative", act); }
    public void CloseNative() { Call("CloseNative"); }
    public void ShowAwake(Action<bool> act) { Show("ShowAwake", act); }
    public void RemoveAd() { Call("RemoveAd"); }
    public void ShowInsert(Action<bool> act, BelviNia.TJIOS.CallBackInfo cb) { Show("ShowInsert", act); }
    public void ShowInsert(Type type, Action<bool> act, BelviNia.TJIOS.CallBackInfo cb) { Show("ShowInsert", act); }
    public void ShowIncentInsert(Action<bool> act, BelviNia.TJIOS.CallBackInfo cb) { Show("ShowIncentInsert", act); }
    public void ShowIncent(Action<bool> act, BelviNia.TJIOS.CallBackInfo cb) { Show("ShowIncent", act); }
    public void ShowSplash(Action<bool> act, BelviNia.TJIOS.CallBackInfo cb) { Show("ShowSplash", act); }

    public AdLocation.AdLocState GetAdLocState() { return adLocState; }

    public void SetAdLocCallBack(AdLocation.ConfigType configType, Action<string> act)
    {
        Call("SetAdLocCallBack " + configType);
        adLocCallBacks[configType.ToString()] = act;
    }

    /// <summary>Native message "configType|config": hands the config to the callback set for that type.</summary>
    protected void OnADLocCallBack(string result)
    {
        Call("OnADLocCallBack " + result);
        adLocState = AdLocation.AdLocState.Ready;
        int i = result.IndexOf('|');
        Action<string> act;
        if (adLocCallBacks.TryGetValue(result.Substring(0, i), out act))
        {
            act(result.Substring(i + 1));
        }
    }

    public void Share(string title, string content, string imagePath, string url, Action<bool> shareCallBack, Action closeCallBack) { Call("Share " + title + " " + url); }
    public void Share(string title, string content, string imagePath, string url, bool isSame, Action<bool> act) { Call("Share " + title + " " + url); }
    public void Share(Platform platform, string title, string content, string imagePath, string url, Action<bool> act) { Call("Share " + platform + " " + title + " " + url); }
    public void SetShare(Platform platform, string title, string content, string imagePath, string url) { Call("SetShare " + platform + " " + title + " " + url); }

    public void QuitGame() { Call("QuitGame"); }
    public void RestartGame() { Call("RestartGame"); }
    protected void OnDestroy() { Call("OnDestroy"); }
}
