// Stand-in for the maker's SDK (closed native plug-in, not here): ads facade, app channel, config.
using System;
using System.Collections.Generic;

public static class TJAds
{
    public enum Place { BottomCentPlus, TopCenterPlus }
    public enum Tag { channel, normal }

    public class Param
    {
        public Place place;
        public bool extraAd;
        public Dictionary<TJ.DevKit.EventType, Action> cbi = new Dictionary<TJ.DevKit.EventType, Action>();
    }

    /// <summary>Ad config tags the SDK got; one non-channel tag by default, so TJCfg.adOpen decides.</summary>
    public static List<Tag> tags = new List<Tag> { Tag.normal };

    public static void ShowBanner(Param param)
    {
        SdkStandIn.Record("TJAds.ShowBanner " + param.place);
    }

    public static void RemoveBanner()
    {
        SdkStandIn.Record("TJAds.RemoveBanner");
    }

    public static void ShowNormal(Param param)
    {
        SdkStandIn.Record("TJAds.ShowNormal");
    }

    public static void ShowReward(Param param)
    {
        SdkStandIn.Record("TJAds.ShowReward extraAd=" + param.extraAd + (SdkStandIn.AdAvailable ? " played" : " no ad"));
        if (SdkStandIn.AdAvailable)
        {
            Raise(param, TJ.DevKit.EventType.发放奖励);
            Raise(param, TJ.DevKit.EventType.关闭);
        }
        else
        {
            Raise(param, TJ.DevKit.EventType.没有广告);
        }
    }

    static void Raise(Param param, TJ.DevKit.EventType type)
    {
        Action act;
        if (param.cbi.TryGetValue(type, out act))
        {
            act();
        }
    }
}

namespace TJ.DevKit
{
    public enum EventType { 发放奖励, 没有广告, 关闭 }
}

public static class TJCfg
{
    public static bool adOpen = true;
    // The SDK's online config; a run may set it through TJCFG_TESTPRICE.
    public static int testPrice = int.TryParse(Environment.GetEnvironmentVariable("TJCFG_TESTPRICE"), out int p) ? p : 0;
}

public static class TJApp
{
    public static string channel = "default";
}
