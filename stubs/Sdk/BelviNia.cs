// Stand-in for the maker's SDK (closed native plug-in, not here): BelviNia rate, game center, render namespaces.
using System;
using UnityEngine.SocialPlatforms;

namespace BelviNia.Rate
{
    public static class RateApp
    {
        public enum Channel { }

        public static void RateGame(Channel channel) { SdkStandIn.Record("RateApp.RateGame " + channel); }

        public static void RateGameAndroid(string marketName, string marketPackageName, string downloadUrl)
        {
            SdkStandIn.Record("RateApp.RateGameAndroid " + marketName + " " + marketPackageName + " " + downloadUrl);
        }
    }
}

namespace BelviNia.GameCenter
{
    public static class TJGameCenter
    {
        public static void AuthenticateGameCenter(BelviNia.TJIOS.CallBackInfo cb) { SdkStandIn.Record("TJGameCenter.AuthenticateGameCenter"); }
        public static void LoadAchievements(Action<IAchievement[]> onDone) { SdkStandIn.Record("TJGameCenter.LoadAchievements"); }
        public static void ReportProgress(string achievementId, double progress, Action<bool> onDone) { SdkStandIn.Record("TJGameCenter.ReportProgress " + achievementId + " " + progress); }
        public static void ShowAchievements() { SdkStandIn.Record("TJGameCenter.ShowAchievements"); }
        public static void ReportScore(string leaderboardId, long score) { SdkStandIn.Record("TJGameCenter.ReportScore " + leaderboardId + " " + score); }
        public static void ShowLeardBoard() { SdkStandIn.Record("TJGameCenter.ShowLeardBoard"); }
    }
}

namespace BelviNia.TJRender.Res
{
    // Only named by `using` in the game's files; a namespace needs one type to exist.
    internal class Placeholder
    {
    }
}
