// Stand-in for the maker's SDK (closed native plug-in, not here): the settings and call record the host and tests use.
using System.Collections.Generic;
using UnityEngine;

public static class SdkStandIn
{
    /// <summary>Every SDK call, in order.</summary>
    public static List<string> Calls = new List<string>();
    /// <summary>What every pay call answers; only a test's own call sets it.</summary>
    public static bool PayResult = false;
    /// <summary>true: an ad plays (reward, then close); false: there is no ad.</summary>
    public static bool AdAvailable = true;

    public static void Record(string call)
    {
        Calls.Add(call);
        Debug.Log("SDK: " + call);
    }

    /// <summary>A message from the native side: SendMessage(method, arg) to the "LORVOTEC" object.</summary>
    public static void NativeMessage(string method, string arg)
    {
        LORVOTECBase.Instance.gameObject.SendMessage(method, arg);
    }
}
