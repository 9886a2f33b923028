/*
 * Static helpers that show banner, interstitial and rewarded ads through TJAds. On the vivo
 * channel, both rewarded-ad methods pause the game by setting Time.timeScale to 0 and restore it
 * to 1 in every callback. Both report the outcome to the caller through act.
 */
using UnityEngine;

public class TJADHelp : MonoBehaviour
{
    public static void ShowUpBanner()
    {
        // This places the banner at the bottom-centre position, while ShowDownBanner uses the
        // top-centre one.
        TJAds.ShowBanner(new TJAds.Param() { place = TJAds.Place.BottomCentPlus });
    }

    public static void RemoveBanner()
    {
        TJAds.RemoveBanner();
    }

    public static void ShowDownBanner()
    {
        TJAds.ShowBanner(new TJAds.Param() { place = TJAds.Place.TopCenterPlus });
    }

    public static void ShowNormal()
    {
        TJAds.ShowNormal(new TJAds.Param() { });
    }

    public static void ShowIncentWithoutShowNormal(System.Action<bool> act = null)
    {

        if (TJApp.channel.Equals("vivo"))
        {
            Time.timeScale = 0;
        }
        TJAds.Param param = new TJAds.Param() { extraAd = false};
        // act gets true when the reward is granted and false when no ad is available; the close
        // event only restores the time scale and never calls act.
        param.cbi.Add(TJ.DevKit.EventType.发放奖励, () => {
            if (TJApp.channel.Equals("vivo"))
            {
                Time.timeScale = 1;
            }
            if (act != null) {
                act(true);
            }
        });
        param.cbi.Add(TJ.DevKit.EventType.没有广告, () => {
            if (TJApp.channel.Equals("vivo"))
            {
                Time.timeScale = 1;
            }
            if (act != null) {
                act(false);
            }
        });
        param.cbi.Add(TJ.DevKit.EventType.关闭, () => {
            if (TJApp.channel.Equals("vivo"))
            {
                Time.timeScale = 1;
            }
        });
        TJAds.ShowReward(param);
    }

    public static void ShowIncent(System.Action<bool> act = null)
    {

        if (TJApp.channel.Equals("vivo"))
        {
            Time.timeScale = 0;
        }
        TJAds.Param param = new TJAds.Param() { };
        // extraAd is true only when tryAdNormal is "0" and the channel is neither oppo nor haoyou.
        // For example, "0" on vivo gives true, while "0" on oppo or any other tryAdNormal value
        // gives false.
        if (GameData.Instance.waterParkMessage.tryAdNormal == "0")
        {
            if (TJApp.channel.Equals("oppo")||TJApp.channel.Equals("haoyou"))
            {
                param.extraAd=false;
            }else{
                param.extraAd=true;
            }
        }
        else
        {
            param.extraAd = false;
        }
        param.cbi.Add(TJ.DevKit.EventType.发放奖励, () => {
            if (TJApp.channel.Equals("vivo"))
            {
                Time.timeScale = 1;
            }
            if (act != null) {
                act(true);
            }
        });
        param.cbi.Add(TJ.DevKit.EventType.没有广告, () => {
            if (TJApp.channel.Equals("vivo"))
            {
                Time.timeScale = 1;
            }
            if (act != null) {
                act(false);
            }
        });
        param.cbi.Add(TJ.DevKit.EventType.关闭, () => {
            if (TJApp.channel.Equals("vivo"))
            {
                Time.timeScale = 1;
            }
        });
        TJAds.ShowReward(param);
    }
}
