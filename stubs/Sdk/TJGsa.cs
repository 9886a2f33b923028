// Stand-in for the maker's SDK (closed native plug-in, not here): analytics events.
using System.Collections.Generic;
using System.Linq;

public static class TJGsa
{
    public class Param
    {
        public string id;
        public Dictionary<string, string> dic;
    }

    public static void Event(Param param) { Send("Event", param); }
    public static void EventBegin(Param param) { Send("EventBegin", param); }
    public static void EventEnd(Param param) { Send("EventEnd", param); }
    public static void LevelStart(Param param) { Send("LevelStart", param); }
    public static void LevelFinish(Param param) { Send("LevelFinish", param); }
    public static void LevelFail(Param param) { Send("LevelFail", param); }

    static void Send(string kind, Param param)
    {
        string fields = param.dic == null ? "" : " " + string.Join(",", param.dic.Select(p => p.Key + "=" + p.Value));
        SdkStandIn.Record("TJGsa." + kind + " " + param.id + fields);
    }
}
