/*
 * Static wrappers that forward analytics calls to TJGsa, each building a Param whose id is the
 * given name.
 */
using System.Collections.Generic;
using TJGsaSimpleJSON;
using UnityEngine;

public class TGAnalyzeEventHelp : MonoBehaviour
{
    public static void AnalyzeEvent(string name, Dictionary<string, string> dict = null)
    {
        TJGsa.Param param = new TJGsa.Param();
        param.id = name;
        // The dictionary is attached only when one is supplied, so a null argument leaves
        // Param.dic as the Param constructor set it.
        if (dict != null)
        {
            param.dic = dict;
        }
        TJGsa.Event(param);
    }

    /// <summary>
    /// The Begin and End wrappers build the same Param as AnalyzeEvent and differ only in which
    /// TJGsa call they make.
    /// </summary>
    public static void AnalyzeEventBegin(string name, Dictionary<string, string> dict = null)
    {
        TJGsa.Param param = new TJGsa.Param();
        param.id = name;
        if (dict != null)
        {
            param.dic = dict;
        }
        TJGsa.EventBegin(param);
    }

    public static void AnalyzeEventEnd(string name, Dictionary<string, string> dict = null)
    {
        TJGsa.Param param = new TJGsa.Param();
        param.id = name;
        if (dict != null)
        {
            param.dic = dict;
        }
        TJGsa.EventEnd(param);
    }

    public static void AnalyzeLevelStart(string name)
    {
        // Level events carry only the name as id, with no extra dictionary.
        TJGsa.LevelStart(new TJGsa.Param() { id = name });
    }

    public static void AnalyzeLevelFinish(string name)
    {
        TJGsa.LevelFinish(new TJGsa.Param() { id = name });
    }

    public static void AnalyzeLevelFail(string name)
    {
        TJGsa.LevelFail(new TJGsa.Param() { id = name });
    }
}
