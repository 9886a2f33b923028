/*
 * Caches config tables per row type. The first access to values or Find loads the JSON array named
 * after the type. The list and an ID index are then kept in static fields for the rest of the run.
 */
using System.Collections.Generic;
using LitJson;
using UnityEngine;

/// <summary>
/// 配置表：首次使用时从 Resources/Tables/&lt;类型名&gt; 读取 JSON 数组
/// </summary>
public class Table<T>
{
    static List<T> _values;
    static Dictionary<int, T> dic;

    public static List<T> values
    {
        get
        {
            if (_values == null)
            {
                Load();
            }
            return _values;
        }
    }

    public static T Find(int ID)
    {
        if (_values == null)
        {
            Load();
        }
        // A missing ID gives default(T), which is null for class rows.
        return dic.TryGetValue(ID);
    }

    static void Load()
    {
        TextAsset text = Resources.Load<TextAsset>(ResourceDefine.TablePath + typeof(T).Name);
        _values = JsonMapper.ToObject<List<T>>(text.text);
        dic = new Dictionary<int, T>();
        // Every row type needs a public int field named ID. A property or a field of another type
        // makes the lookup or the cast below fail.
        System.Reflection.FieldInfo id = typeof(T).GetField("ID");
        foreach (T row in _values)
        {
            // With duplicate IDs, the index keeps the last row while values keeps them all.
            dic[(int)id.GetValue(row)] = row;
        }
    }
}
