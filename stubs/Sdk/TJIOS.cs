// Stand-in for the maker's SDK (closed native plug-in, not here): BelviNia.TJIOS (iOS ads, local push, singleton).
using UnityEngine;

namespace BelviNia.TJIOS
{
    /// <summary>Passed through to the ad calls; the callers set nothing on it.</summary>
    public class CallBackInfo
    {
    }

    public class TJHeyzap
    {
        public static TJHeyzap Instance = new TJHeyzap();

        public void ShowBanner(CallBackInfo cb) { SdkStandIn.Record("TJHeyzap.ShowBanner"); }
        public void HideBanner() { SdkStandIn.Record("TJHeyzap.HideBanner"); }
        public bool IsVideoReady() { return Ready("IsVideoReady"); }
        public void ShowVideo() { SdkStandIn.Record("TJHeyzap.ShowVideo"); }
        public bool IsIncentivizedReady() { return Ready("IsIncentivizedReady"); }
        public bool IsInterstitialReady() { return Ready("IsInterstitialReady"); }
        public void ShowInterstitial(CallBackInfo cb) { SdkStandIn.Record("TJHeyzap.ShowInterstitial"); }

        public void ShowIncentivized(CallBackInfo cb)
        {
            SdkStandIn.Record("TJHeyzap.ShowIncentivized" + (SdkStandIn.AdAvailable ? " played" : " no ad"));
        }

        bool Ready(string call)
        {
            SdkStandIn.Record("TJHeyzap." + call + " " + SdkStandIn.AdAvailable);
            return SdkStandIn.AdAvailable;
        }
    }

    public class LocalPush
    {
        public static LocalPush Instance = new LocalPush();

        public void CancelLocalNotification() { SdkStandIn.Record("LocalPush.CancelLocalNotification"); }

        public void RegisterLocalNotification(int notifyTime, string message)
        {
            SdkStandIn.Record("LocalPush.RegisterLocalNotification " + notifyTime + " " + message);
        }
    }

    /// <summary>The T on a GameObject named after T, made on first use and kept across scenes.</summary>
    public class MonoSingleton<T> : MonoBehaviour where T : MonoBehaviour
    {
        static T _instance;
        public static T Instance
        {
            get
            {
                if (_instance == null)
                {
                    GameObject go = new GameObject(typeof(T).Name);
                    DontDestroyOnLoad(go);
                    _instance = go.AddComponent<T>();
                }
                return _instance;
            }
        }
    }
}
