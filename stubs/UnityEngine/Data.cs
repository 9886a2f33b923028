// Stand-in for UnityEngine (the Unity engine is the host and is not here): PlayerPrefs (a JSON file), JsonUtility, AnimationCurve.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    // One JSON file in $UNITY_PLAYERPREFS_DIR (default ~/.local/share/unity-standin), written through on every change.
    public static class PlayerPrefs
    {
        static Dictionary<string, object> s_Values;
        static string s_File;
        internal static string Folder
        {
            get
            {
                string d = Environment.GetEnvironmentVariable("UNITY_PLAYERPREFS_DIR");
                if (string.IsNullOrEmpty(d)) d = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "unity-standin");
                return d;
            }
        }
        static Dictionary<string, object> Values
        {
            get
            {
                if (s_Values != null) return s_Values;
                s_Values = new Dictionary<string, object>();
                Directory.CreateDirectory(Folder);
                s_File = Path.Combine(Folder, "playerprefs.json");
                if (File.Exists(s_File))
                {
                    using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(s_File)))
                    {
                        foreach (JsonProperty p in doc.RootElement.EnumerateObject())
                        {
                            JsonElement v = p.Value.GetProperty("v");
                            string t = p.Value.GetProperty("t").GetString();
                            s_Values[p.Name] = t == "i" ? v.GetInt32() : t == "f" ? (object)v.GetSingle() : v.GetString();
                        }
                    }
                }
                return s_Values;
            }
        }
        internal static void Reload() { s_Values = null; }
        /// <summary>
        /// Every set writes the whole file at once, whereas Unity keeps changes in memory until
        /// Save or a normal quit.
        /// </summary>
        static void Set(string key, object v) { Values[key] = v; Save(); }
        public static void SetInt(string key, int value) { Set(key, value); }
        public static void SetFloat(string key, float value) { Set(key, value); }
        public static void SetString(string key, string value) { Set(key, value ?? ""); }
        public static int GetInt(string key, int defaultValue) { return Values.TryGetValue(key, out object v) && v is int i ? i : defaultValue; }
        public static float GetFloat(string key, float defaultValue) { return Values.TryGetValue(key, out object v) && v is float f ? f : defaultValue; }
        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string defaultValue) { return Values.TryGetValue(key, out object v) && v is string s ? s : defaultValue; }
        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        public static void DeleteAll() { Values.Clear(); Save(); }
        public static void Save()
        {
            if (s_Values == null) return;
            using (MemoryStream ms = new MemoryStream())
            {
                using (Utf8JsonWriter w = new Utf8JsonWriter(ms, new JsonWriterOptions { Indented = true, Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping }))
                {
                    w.WriteStartObject();
                    foreach (KeyValuePair<string, object> kv in s_Values)
                    {
                        w.WriteStartObject(kv.Key);
                        if (kv.Value is int i) { w.WriteString("t", "i"); w.WriteNumber("v", i); }
                        else if (kv.Value is float f) { w.WriteString("t", "f"); w.WriteNumber("v", f); }
                        else { w.WriteString("t", "s"); w.WriteString("v", (string)kv.Value); }
                        w.WriteEndObject();
                    }
                    w.WriteEndObject();
                }
                File.WriteAllBytes(s_File, ms.ToArray());
            }
        }
    }

    // Public and [SerializeField] fields, as Unity's JsonUtility: enums as ints, nested [Serializable] classes, lists, arrays.
    public static class JsonUtility
    {
        public static string ToJson(object obj)
        {
            if (obj == null) return "";
            using (MemoryStream ms = new MemoryStream())
            {
                using (Utf8JsonWriter w = new Utf8JsonWriter(ms, new JsonWriterOptions { Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping }))
                    WriteObject(w, obj);
                return System.Text.Encoding.UTF8.GetString(ms.ToArray());
            }
        }
        static void WriteObject(Utf8JsonWriter w, object obj)
        {
            w.WriteStartObject();
            foreach (FieldInfo f in Cloner.Fields(obj.GetType()))
            {
                w.WritePropertyName(f.Name);
                WriteValue(w, f.GetValue(obj), f.FieldType);
            }
            w.WriteEndObject();
        }
        static void WriteValue(Utf8JsonWriter w, object v, Type t)
        {
            if (t.IsEnum) { w.WriteNumberValue(Convert.ToInt64(v)); return; }
            switch (v)
            {
                case null:
                    if (t == typeof(string)) w.WriteStringValue("");
                    else if (typeof(Object).IsAssignableFrom(t)) { w.WriteStartObject(); w.WriteNumber("instanceID", 0); w.WriteEndObject(); }
                    else if (typeof(IList).IsAssignableFrom(t)) { w.WriteStartArray(); w.WriteEndArray(); }
                    else { w.WriteStartObject(); w.WriteEndObject(); }
                    return;
                case string s: w.WriteStringValue(s); return;
                case bool b: w.WriteBooleanValue(b); return;
                case float f: w.WriteRawValue(f.ToString("R", CultureInfo.InvariantCulture)); return;
                case double d: w.WriteRawValue(d.ToString("R", CultureInfo.InvariantCulture)); return;
                case Object o: w.WriteStartObject(); w.WriteNumber("instanceID", o.Id); w.WriteEndObject(); return;
                case IList l:
                    w.WriteStartArray();
                    Type e = t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
                    foreach (object x in l) WriteValue(w, x, e);
                    w.WriteEndArray();
                    return;
            }
            if (t.IsPrimitive) { w.WriteRawValue(Convert.ToString(v, CultureInfo.InvariantCulture)); return; }
            WriteObject(w, v);
        }

        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            if (string.IsNullOrEmpty(json)) return;
            using (JsonDocument doc = JsonDocument.Parse(json)) Overwrite(doc.RootElement, objectToOverwrite);
        }
        static void Overwrite(JsonElement e, object o)
        {
            foreach (FieldInfo f in Cloner.Fields(o.GetType()))
            {
                if (e.TryGetProperty(f.Name, out JsonElement v)) f.SetValue(o, Read(v, f.FieldType, f.GetValue(o)));
            }
        }
        static object Read(JsonElement v, Type t, object old)
        {
            if (t == typeof(string)) return v.ValueKind == JsonValueKind.String ? v.GetString() : v.ToString();
            if (t == typeof(bool)) return v.ValueKind == JsonValueKind.True;
            if (t.IsEnum) return Enum.ToObject(t, v.GetInt64());
            if (t.IsPrimitive) return Convert.ChangeType(v.GetDouble(), t, CultureInfo.InvariantCulture);
            if (typeof(Object).IsAssignableFrom(t)) return old;
            if (t.IsArray || (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)))
            {
                Type et = t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
                IList l = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(et));
                foreach (JsonElement x in v.EnumerateArray()) l.Add(Read(x, et, null));
                if (!t.IsArray) return l;
                Array a = Array.CreateInstance(et, l.Count);
                l.CopyTo(a, 0);
                return a;
            }
            object o = old ?? Activator.CreateInstance(t, true);
            Overwrite(v, o);
            return o;
        }
    }

    /// <summary>
    /// Unlike Unity's AnimationCurve, this one holds no keys and offers nothing to evaluate, so
    /// JsonUtility here writes it as an empty object.
    /// </summary>
    [Serializable]
    public class AnimationCurve
    {
    }
}
