// Stand-in for the maker's SDK (closed native plug-in, not here): share platforms and their login.
using System;
using System.Collections.Generic;

public enum Platform { }

public class TJUmengShare
{
    public static TJUmengShare Instance = new TJUmengShare();

    public void AuthorizePlatform(Platform platform, Action<string, int, Dictionary<string, string>> callBack)
    {
        SdkStandIn.Record("TJUmengShare.AuthorizePlatform " + platform);
    }

    public void DeleteAuthorizePlatform(Platform platform, Action<string, int, Dictionary<string, string>> callBack)
    {
        SdkStandIn.Record("TJUmengShare.DeleteAuthorizePlatform " + platform);
    }

    public bool IsAuthorized(Platform platform)
    {
        SdkStandIn.Record("TJUmengShare.IsAuthorized " + platform);
        return false;
    }
}
