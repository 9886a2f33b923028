/*
 * Shared helpers for the UI and gameplay: compact number and distance text, angle normalisation,
 * and direction-to-Euler conversion. It also has small component and dictionary conveniences, such
 * as the lookup Table.Find relies on.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 扩展方法与数字显示
/// </summary>
public static class MyExtension
{
    /// <summary>
    /// 大数显示：k/m/b/t，decimals 位小数；1000 以下取整，1e15 起显示 999.00t
    /// </summary>
    public static string FormatNum(this decimal num, int decimals)
    {
        string format = "f" + decimals;
        // Values below 1000 show no decimals, so 999.6 prints as 1000, while 1000 prints as 1.00k
        // with decimals 2.
        if (num < 1000)
        {
            return num.ToString("f0");
        }
        else if (num < 1000000)
        {
            return (num / 1000).ToString(format) + "k";
        }
        else if (num < 1000000000)
        {
            // For example, 1,234,567 with decimals 2 gives 1.23m.
            return (num / 1000000).ToString(format) + "m";
        }
        else if (num < 1000000000000)
        {
            return (num / 1000000000).ToString(format) + "b";
        }
        else if (num < 1000000000000000)
        {
            return (num / 1000000000000).ToString(format) + "t";
        }
        // Anything at or above 1e15 is capped to this same text.
        return 999.ToString(format) + "t";
    }

    public static string FormatNum(this double num, int decimals)
    {
        // Large values are capped before the cast, because decimal's range is far smaller than
        // double's.
        if (num >= 1e15)
        {
            return FormatNum(1e15m, decimals);
        }
        return FormatNum((decimal)num, decimals);
    }

    /// <summary>
    /// 距离显示：1000 以下 "123m"，以上 "1.23km"
    /// </summary>
    public static string DistanceToString(float distance)
    {
        if (distance < 1000)
        {
            return distance.ToString("f0") + "m";
        }
        return (distance / 1000).ToString("f2") + "km";
    }

    /// <summary>
    /// 把欧拉角每个分量换到 -180~180
    /// </summary>
    public static Vector3 ClampAngle180(this Vector3 angle)
    {
        return new Vector3(Angle180(angle.x), Angle180(angle.y), Angle180(angle.z));
    }

    static float Angle180(float a)
    {
        // C#'s remainder keeps the sign. So -190 stays -190 here and then becomes 170, and 190
        // becomes -170.
        a %= 360f;
        if (a > 180f)
        {
            a -= 360f;
        }
        else if (a <= -180f)
        {
            a += 360f;
        }
        return a;
    }

    /// <summary>
    /// 朝向转欧拉角（0~360，与 transform.eulerAngles 同范围）
    /// </summary>
    public static Vector3 ForwardToAngle(this Vector3 forward)
    {
        // Yaw is measured from +z toward +x, and pitch is negated so that an upward direction
        // gives a negative x. For example, forward (1,0,0) gives (0, 90, 0).
        float y = Mathf.Atan2(forward.x, forward.z) * Mathf.Rad2Deg;
        float x = -Mathf.Atan2(forward.y, Mathf.Sqrt(forward.x * forward.x + forward.z * forward.z)) * Mathf.Rad2Deg;
        // Adding 360 before the modulo maps negative angles into 0 to 360, so -45 becomes 315.
        return new Vector3((x + 360f) % 360f, (y + 360f) % 360f, 0f);
    }

    public static T GetOrAddComponent<T>(this GameObject go) where T : Component
    {
        T component = go.GetComponent<T>();
        if (component == null)
        {
            component = go.AddComponent<T>();
        }
        return component;
    }

    /// <summary>
    /// 取不到时返回默认值
    /// </summary>
    public static V TryGetValue<K, V>(this Dictionary<K, V> dic, K key)
    {
        V value;
        // The found flag is ignored, so a missing key gives default(V), which is null for
        // reference types.
        dic.TryGetValue(key, out value);
        return value;
    }
}
