/*
 * Runs scenes of the game through Harness and checks what it shows, saves and sends out: shown UI
 * text, PlayerPrefs, Host.Errors, and calls recorded by SdkStandIn and AndroidJavaObject. A static
 * constructor starts a loopback HTTP listener and points HTTP_PROXY at it, so outgoing requests
 * are answered locally and logged in Requests. Posts filters that log by API path, Promo builds
 * promotion JSON entries for the game to parse, and Opened lists the ids the game asked to open.
 * Tests that change static config put it back in finally blocks, because those statics outlive a
 * single test.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using LitJson;
using UnityEngine;
using Xunit;

public class OtherTests
{
    // Every HTTP request the game sends: "POST http://host/path body"; HTTP_PROXY points here.
    static readonly List<string> Requests = new List<string>();

    /// <summary>
    /// The static constructor runs before the class is first used, so the proxy variable is set
    /// before any test in this class loads the game. Port 0 asks the system for a free port, and
    /// the chosen port is read back from LocalEndpoint.
    /// </summary>
    static OtherTests()
    {
        TcpListener l = new TcpListener(IPAddress.Loopback, 0);
        l.Start();
        Environment.SetEnvironmentVariable("HTTP_PROXY", "http://127.0.0.1:" + ((IPEndPoint)l.LocalEndpoint).Port);
        // Clients are accepted and served one at a time, so a second connection waits until Serve
        // returns. IsBackground keeps this endless loop from holding the test process open.
        new Thread(() => { while (true) Serve(l.AcceptTcpClient()); }) { IsBackground = true }.Start();
    }

    /// <summary>
    /// Reads the request line, then headers up to the blank line, then exactly Content-Length
    /// characters of body. Without that header, len stays 0 and the body is empty. Latin1 maps each
    /// byte to one char, so len chars equals len bytes. Turning those chars back into bytes and
    /// decoding them as UTF-8 restores multibyte text: a Chinese character sent as 3 bytes arrives
    /// as 3 chars and becomes one char again.
    /// </summary>
    static void Serve(TcpClient c)
    {
        using (c)
        {
            NetworkStream s = c.GetStream();
            StreamReader r = new StreamReader(s, Encoding.Latin1);
            string line = r.ReadLine(), h;
            int len = 0;
            while (!string.IsNullOrEmpty(h = r.ReadLine()))
            {
                // Substring(15) keeps the value with its leading space, for example " 42", which
                // int.Parse accepts.
                if (h.StartsWith("Content-Length:", StringComparison.OrdinalIgnoreCase)) len = int.Parse(h.Substring(15));
            }
            char[] body = new char[len];
            r.ReadBlock(body, 0, len);
            // Cutting at the last space drops the " HTTP/1.1" suffix from the request line, so
            // entries start with "POST " and the absolute URL the proxy receives.
            lock (Requests) Requests.Add(line.Substring(0, line.LastIndexOf(' ')) + " " + Encoding.UTF8.GetString(Encoding.Latin1.GetBytes(body)));
            // Every request gets the same 200 reply with the 4-byte body "icon". Connection: close
            // matches the single exchange, and the using block disposes the client after the
            // write.
            byte[] answer = Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Length: 4\r\nConnection: close\r\n\r\nicon");
            s.Write(answer, 0, answer.Length);
        }
    }

    static string[] Posts(string api)
    {
        // The trailing space in the prefix keeps one API name from matching a longer path.
        // IndexOf(' ', 5) skips "POST " and finds the space after the URL, so only the body is
        // returned.
        lock (Requests) return Requests.Where(q => q.StartsWith("POST http://log.reyun.com/receive/rest/" + api + " ")).Select(q => q.Substring(q.IndexOf(' ', 5) + 1)).ToArray();
    }

    static string Promo(string name, string weight, bool path = true)
    {
        // The values are concatenated without JSON escaping, so callers pass plain ASCII names.
        // With path set to false the wxminiPath field is left out, which PromoConfigMistakes uses
        // to break parsing.
        return "{\"wxminiName\":\"" + name + "\",\"wxminiPicUrl\":\"http://promo.test/" + name + ".png\",\"wxminiWeight\":\"" + weight + "\",\"wxminiID\":\"gh_" + name + "\""
            + (path ? ",\"wxminiPath\":\"pages/" + name + "\"" : "") + "}";
    }

    static string[] Opened()
    {
        // Keeps the text between a call's first '(' and its first comma, so a recorded
        // "x.openMini(gh_racer,pages/racer)" gives "gh_racer".
        return AndroidJavaObject.Calls.Where(c => c.Contains(".openMini(")).Select(c => c.Substring(c.IndexOf('(') + 1).Split(',')[0]).ToArray();
    }

    const string Shop = "Canvas/SkinShop/Content/";

    /// <summary>
    /// Clicks buy locked item 2, then select owned item 1. Exactly one row may show the selected
    /// label afterwards. In the saved array, ShopItemType 2 means owned, 1 means selected and 0
    /// means locked.
    /// </summary>
    [Fact]
    public void SkinShopKeepsOneSelectedAndReloadsTheSave()
    {
        Harness.Load();
        Harness.Run("click " + Shop + "2/BtnLocked", "click " + Shop + "1/BtnOwned");
        string shown = Harness.Run("show Canvas/SkinShop");
        Assert.Single(shown.Split('\n'), l => l.Contains("选择中"));
        Assert.Contains("Content/1/BtnSelected/Text: 选择中", shown);
        Assert.Contains("Content/0/BtnOwned/Text: 已拥有", shown);
        Assert.Contains("Content/2/BtnOwned/Text: 已拥有", shown);
        Assert.Contains("\"mGameShopSavaData\":[{\"ShopItemType\":2},{\"ShopItemType\":1},{\"ShopItemType\":2},{\"ShopItemType\":0}]", PlayerPrefs.GetString("SaveData"));
        // Reloading with keepPrefs rebuilds the shop from SaveData, so the shown text must match
        // the text from before the reload exactly.
        Harness.Load("Game", keepPrefs: true);
        Assert.Equal(shown, Harness.Run("show Canvas/SkinShop"));
        Assert.Empty(Host.Errors);
    }

    /// <summary>
    /// A fresh load writes no save until key Q, and the frame after it lets the key handler run. A
    /// save that holds two shop entries is padded with Locked entries up to four on load. The
    /// existing entries keep their types (2 becomes Ownered, 1 becomes Selected), and the score is
    /// read back as 7.
    /// </summary>
    [Fact]
    public void ShopSaveGrowsWithTheConfigAndQSaves()
    {
        Harness.Load();
        Assert.False(PlayerPrefs.HasKey("SaveData"));
        Harness.Run("key Q", "frames 1");
        Assert.True(PlayerPrefs.HasKey("SaveData"));
        PlayerPrefs.SetString("SaveData", "{\"mGameProgressSaveData\":{\"Score\":7},\"mGameShopSavaData\":[{\"ShopItemType\":2},{\"ShopItemType\":1}]}");
        PlayerPrefs.Save();
        Harness.Load("Game", keepPrefs: true);
        Assert.Equal(7, GameDataManage.Instance.mSavaData.mGameProgressSaveData.Score);
        Assert.Equal(new[] { ShopType.Ownered, ShopType.Selected, ShopType.Locked, ShopType.Locked }, GameDataManage.Instance.mSavaData.mGameShopSavaData.Select(d => d.ShopItemType));
        Assert.Contains("Content/3/BtnLocked/Text: 锁住", Harness.Run("show Canvas/SkinShop"));
    }

    /// <summary>
    /// Four seconds let the crate settle near y = -0.5. W, UpArrow and D over twenty frames move
    /// Duck forward along z and turn its yaw into the 1–90 degree range. A click on LeftBtn shows
    /// as a left Hit in the sample text. LeftArrow and A then lower the yaw again.
    /// </summary>
    [Fact]
    public void SampleComponentsAnswerKeysAndClicks()
    {
        Harness.Load();
        Harness.Run("wait 4");
        float crate = GameObject.Find("Crate").transform.position.y;
        Assert.InRange(crate, -0.6f, -0.4f);
        Vector3 duck = GameObject.Find("Duck").transform.position;
        string shown = Harness.Run("key W", "key UpArrow", "key D", "frames 20", "click Canvas/Samples/SampleTargets/LeftBtn", "frames 1", "show Canvas/Samples");
        Assert.True(GameObject.Find("Duck").transform.position.z > duck.z + 0.1f);
        Assert.InRange(GameObject.Find("Duck").transform.eulerAngles.y, 1f, 90f);
        Assert.Contains("character z 0.5", shown);
        Assert.Contains("splineFollower.computer.CalculateLength:10", shown);
        Assert.Contains("FPS: 50", shown);
        Assert.Contains("left Hit, right idle", shown);
        float yaw = GameObject.Find("Duck").transform.eulerAngles.y;
        Harness.Run("key LeftArrow", "key A", "frames 5");
        Assert.True(GameObject.Find("Duck").transform.eulerAngles.y < yaw);
        Assert.Empty(Host.Errors);
    }

    /// <summary>
    /// Load calls Setup twice on the SDK. The three callbacks must arrive in call order: both pay
    /// calls answer false and the incentive ad answers true. The other facade calls must each leave
    /// the listed record in SdkStandIn.Calls, including the native pay result sent through
    /// NativeMessage.
    /// </summary>
    [Fact]
    public void SdkFacadeCallsReachTheSdk()
    {
        Harness.Load();
        Assert.Equal(2, SdkStandIn.Calls.Count(c => c == "Setup"));
        LORVOTEC sdk = (LORVOTEC)LORVOTECBase.Instance;
        List<bool> answers = new List<bool>();
        sdk.Pay("6", "coins", "100 coins", answers.Add);
        sdk.PayAndroid("6", "coins", "100 coins", answers.Add);
        sdk.ShowIncent(answers.Add);
        sdk.AnalyzeQuest("q1", "done", "daily");
        sdk.Share("title", "text", "", "http://share.test");
        sdk.AddLocalNotification(60, "back");
        sdk.ReportScore("best", 42);
        SdkStandIn.NativeMessage("OnPayResult", "cancel");
        Assert.Equal(new[] { false, false, true }, answers);
        foreach (string call in new[] { "AnalyzeEconomy q1 done daily", "Share title http://share.test", "LocalPush.RegisterLocalNotification 60 back", "TJGameCenter.ReportScore best 42", "pay.OnPayResult cancel" })
        {
            Assert.Contains(call, SdkStandIn.Calls);
        }
    }

    /// <summary>
    /// Only the first channel value puts Time.timeScale back to 1 after an incentive ad; on the
    /// other channel, the 0.5 set here is left unchanged. Each ShowIncent answer equals
    /// AdAvailable.
    /// </summary>
    [Theory]
    [InlineData("vivo", true, 1f)]
    [InlineData("vivo", false, 1f)]
    [InlineData("oppo", true, 0.5f)]
    public void IncentAdPausesOnVivoAndNeverAsksExtraAd(string channel, bool ad, float timeScaleAfter)
    {
        Harness.Load();
        TJApp.channel = channel;
        SdkStandIn.AdAvailable = ad;
        Time.timeScale = 0.5f;
        try
        {
            List<bool> answers = new List<bool>();
            TJADHelp.ShowIncent(answers.Add);
            Assert.Equal(timeScaleAfter, Time.timeScale);
            Assert.Equal(new[] { ad }, answers);
            // The time scale is reset before the second call, so that call is checked on its own.
            Time.timeScale = 0.5f;
            TJADHelp.ShowIncentWithoutShowNormal(answers.Add);
            Assert.Equal(timeScaleAfter, Time.timeScale);
            // Both entry points request the reward ad with extraAd=False, so exactly two such
            // records exist after the two calls.
            Assert.Equal(2, SdkStandIn.Calls.Count(c => c.StartsWith("TJAds.ShowReward extraAd=False")));
        }
        finally
        {
            TJApp.channel = "default";
            Time.timeScale = 1f;
        }
    }

    /// <summary>
    /// Ads are allowed when adOpen is true and tags are present, or when tags hold the channel tag
    /// even with adOpen false. With normal tags and adOpen false, or with no tags at all, ads are
    /// not allowed. Pay is refused on the default channel and allowed on the channel set before the
    /// last check. The finally block restores all three statics.
    /// </summary>
    [Fact]
    public void AdAndPayConfigRules()
    {
        try
        {
            TJCfg.adOpen = false;
            TJAds.tags = new List<TJAds.Tag> { TJAds.Tag.channel };
            Assert.True(TJCfgHelp.TJCfgCanShowAD());
            TJAds.tags = new List<TJAds.Tag> { TJAds.Tag.normal };
            Assert.False(TJCfgHelp.TJCfgCanShowAD());
            TJCfg.adOpen = true;
            Assert.True(TJCfgHelp.TJCfgCanShowAD());
            TJAds.tags = new List<TJAds.Tag>();
            Assert.False(TJCfgHelp.TJCfgCanShowAD());
            Assert.False(TJCfgHelp.TJCfgCanShowPay());
            TJApp.channel = "huawei";
            Assert.True(TJCfgHelp.TJCfgCanShowPay());
        }
        finally
        {
            TJCfg.adOpen = true;
            TJAds.tags = new List<TJAds.Tag> { TJAds.Tag.normal };
            TJApp.channel = "default";
        }
    }

    [Fact]
    public void PromoConfigRotatesByWeightAndClicksReportToReYun()
    {
        // Requests is static, so it is cleared first; otherwise posts from earlier tests would
        // break the single install and startup counts.
        lock (Requests) Requests.Clear();
        Harness.Load();
        // The config holds three entries with weights 5, 0 and 9. The zero-weight entry is never
        // shown and its image is never fetched. Three show-and-click rounds open drift, racer,
        // drift. Click events carry "waterpark|<label>|name" and the device id in "who". Install
        // is posted once across both loads, and startup once per load.
        Harness.Run("frames 1", "send LORVOTEC OnADLocCallBack wxmini|[" + Promo("racer", "5") + "," + Promo("zero", "0") + "," + Promo("drift", "9") + "]", "frames 1");
        Assert.Contains("no icon", Harness.Run("show Canvas/WXMiniDemo"));
        string[] show = { "click Canvas/WXMiniDemo/ShowIconBtn", "click Canvas/WXMiniDemo/icon" };
        Harness.Run(show.Concat(show).Concat(show).Append("frames 1").ToArray());
        Assert.Contains("icon shown", Harness.Run("show Canvas/WXMiniDemo"));
        Assert.Equal(new[] { "gh_drift", "gh_racer", "gh_drift" }, Opened());
        JsonData[] events = Posts("event").Select(JsonMapper.ToObject).ToArray();
        Assert.Equal(new[] { "drift", "drift", "racer" }, events.Select(e => (string)e["what"]).Where(w => w.StartsWith("waterpark|点击|")).Select(w => w.Split('|')[2]).OrderBy(w => w));
        Assert.All(events, e => Assert.Equal("standin-device-0001", (string)e["who"]));
        lock (Requests) Assert.DoesNotContain(Requests, q => q.Contains("zero.png"));
        Assert.Single(Posts("install"));
        Assert.Single(Posts("startup"));
        Harness.Load("Game", keepPrefs: true);
        Harness.Run("frames 1");
        Assert.Single(Posts("install"));
        Assert.Equal(2, Posts("startup").Length);
        Assert.Empty(Host.Errors);
    }

    /// <summary>
    /// An empty payload leaves nothing to open when the icon is clicked. A list in which the middle
    /// entry lacks wxminiPath logs exactly one KeyNotFoundException. After that, two show-and-click
    /// rounds open only racer, the entry before the bad one.
    /// </summary>
    [Fact]
    public void PromoConfigMistakes()
    {
        Harness.Load();
        Harness.Run("frames 1");
        SdkStandIn.NativeMessage("OnADLocCallBack", "wxmini|");
        Harness.Run("click Canvas/WXMiniDemo/icon");
        Assert.Empty(Opened());
        SdkStandIn.NativeMessage("OnADLocCallBack", "wxmini|[" + Promo("racer", "5") + "," + Promo("nopath", "7", false) + "," + Promo("drift", "9") + "]");
        Assert.Contains("KeyNotFoundException", Assert.Single(Host.Errors));
        Harness.Run("click Canvas/WXMiniDemo/ShowIconBtn", "click Canvas/WXMiniDemo/icon", "click Canvas/WXMiniDemo/ShowIconBtn", "click Canvas/WXMiniDemo/icon");
        Assert.Equal(new[] { "gh_racer", "gh_racer" }, Opened());
    }

    /// <summary>
    /// Traced through the dispatches: 1 reaches the int listener; 2L is a long and does not; after
    /// the second Add, 3 is delivered twice; one Remove still lets 4 through once; a second Remove
    /// stops 5. A second Dispose does not throw, but dispatching after Dispose throws
    /// NullReferenceException.
    /// </summary>
    [Fact]
    public void EventDispatcherReachesTypedListenersUntilRemoved()
    {
        Harness.Load();
        List<int> got = new List<int>();
        Action<GameEvent<int>> listener = e => got.Add(e.data);
        GameEventDispatcher d = CarGameController.EventDispatcher;
        d.AddEventListener("event_test", listener);
        d.DispatchEvent("event_test", 1);
        d.DispatchEvent("event_test", 2L);
        d.AddEventListener("event_test", listener);
        d.DispatchEvent("event_test", 3);
        d.RemoveEventListener("event_test", listener);
        d.DispatchEvent("event_test", 4);
        d.RemoveEventListener("event_test", listener);
        d.DispatchEvent("event_test", 5);
        Assert.Equal(new[] { 1, 3, 3, 4 }, got);
        d.Dispose();
        d.Dispose();
        Assert.Throws<NullReferenceException>(() => d.DispatchEvent("event_test", 6));
    }

    /// <summary>
    /// Callbacks fire only for paths that exist: one GameObject named MainPanel and one TextAsset,
    /// the CarItem table, whose text contains an "ID" key. That is two items in all.
    /// </summary>
    [Fact]
    public void ResourceLoadersCallBackOnlyWhenFound()
    {
        Harness.Load();
        List<object> got = new List<object>();
        ResourceManager.LoadGameObject("UI/MainPanel", got.Add);
        ResourceManager.LoadGameObject("UI/Nothing", got.Add);
        ResourceManager.LoadRes("Tables/CarItem", o => got.AddRange(o));
        ResourceManager.LoadRes("Tables/Nothing", o => got.AddRange(o));
        Assert.Equal(2, got.Count);
        Assert.Equal("MainPanel", ((GameObject)got[0]).name);
        Assert.Contains("\"ID\"", ((TextAsset)got[1]).text);
    }
}
