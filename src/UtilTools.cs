/*
 * Static helpers that parse a long with a fallback, join values into one string, and format
 * seconds as minutes and seconds.
 */
using System;
using System.Text;

public class UtilTools
{
    public static long LongParse(string str, long defaultValue)
    {
        long value;
        // Null or unparsable text gives defaultValue.
        return long.TryParse(str, out value) ? value : defaultValue;
    }

    public static string StringBuilder(params object[] args)
    {
        StringBuilder sb = new StringBuilder();
        for (int i = 0; i < args.Length; i++)
        {
            sb.Append(args[i]);
        }
        return sb.ToString();
    }

    /// <summary>
    /// 秒数格式化为 "mm:ss"，负数显示 00:00
    /// </summary>
    public static string TimeFormatWithoutHour(int seconds)
    {
        seconds = Math.Max(seconds, 0);
        // Minutes are not capped at 59, so 3725 seconds gives 62:05.
        return (seconds / 60).ToString("00") + ":" + (seconds % 60).ToString("00");
    }
}
