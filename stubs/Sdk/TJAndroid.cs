// Stand-in for the maker's SDK (closed native plug-in, not here): BelviNia.TJAndroid (ad-location config, tools, JSON).
using LitJson;

namespace BelviNia.TJAndroid.Ads
{
    public class AdLocation
    {
        public enum AdLocState { None, Ready }
        public enum ConfigType { wxmini }
    }
}

namespace BelviNia.TJAndroid.Tools
{
    public class TJTools
    {
        public static TJTools Instance = new TJTools();

        public void OpenUrl(string url) { SdkStandIn.Record("TJTools.OpenUrl " + url); }
        public void OpenApp(string packageName) { SdkStandIn.Record("TJTools.OpenApp " + packageName); }
        public void OpenApp(string packageName, string activityName) { SdkStandIn.Record("TJTools.OpenApp " + packageName + " " + activityName); }
        public void ShowToast(string message) { SdkStandIn.Record("TJTools.ShowToast " + message); }
        public void CopyString(string message) { SdkStandIn.Record("TJTools.CopyString " + message); }
    }
}

namespace BelviNia.TJAndroid.TJMiniAd
{
    public static class TJJson
    {
        public static string Serialize(object obj)
        {
            return JsonMapper.ToJson(obj);
        }
    }
}
