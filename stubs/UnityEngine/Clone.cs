// Stand-in for UnityEngine (the Unity engine is the host and is not here): Unity's serializer as Instantiate and component creation use it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class Cloner
    {
        // Serialized fields of a type: public (not readonly, not [NonSerialized]) or [SerializeField], base types included.
        static readonly Dictionary<Type, List<FieldInfo>> s_Fields = new Dictionary<Type, List<FieldInfo>>();
        internal static List<FieldInfo> Fields(Type type)
        {
            if (s_Fields.TryGetValue(type, out List<FieldInfo> l)) return l;
            l = new List<FieldInfo>();
            for (Type t = type; t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // A readonly field marked [SerializeField] passes this test, so it is copied
                    // and filled here, whereas Unity serializes no readonly field at all.
                    bool ser = f.IsDefined(typeof(SerializeField), false) || (f.IsPublic && !f.IsInitOnly && !f.IsNotSerialized);
                    if (ser && Serializable(f.FieldType)) l.Add(f);
                }
            }
            s_Fields[type] = l;
            return l;
        }
        static bool Plain(Type t)
        {
            return t.IsPrimitive || t.IsEnum || t == typeof(string) || (t.IsValueType && t.Namespace == "UnityEngine") || typeof(Object).IsAssignableFrom(t);
        }
        static bool UserClass(Type t)
        {
            return t.IsDefined(typeof(SerializableAttribute), false) && !t.IsAbstract && !t.IsInterface
                && !(t.Namespace ?? "").StartsWith("System") && !typeof(Delegate).IsAssignableFrom(t);
        }
        static Type Element(Type t)
        {
            if (t.IsArray && t.GetArrayRank() == 1) return t.GetElementType();
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return t.GetGenericArguments()[0];
            return null;
        }
        static bool Serializable(Type t)
        {
            Type e = Element(t);
            if (e != null) return Element(e) == null && (Plain(e) || UserClass(e));
            return Plain(t) || UserClass(t);
        }

        internal static Component Create(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            Init(c);
            return c;
        }
        // Unity's serializer: null lists, arrays, strings and [Serializable] class fields (nested too) get a value.
        static void Init(object o, int depth = 0)
        {
            foreach (FieldInfo f in Fields(o.GetType()))
            {
                if (f.FieldType.IsValueType || f.GetValue(o) != null || typeof(Object).IsAssignableFrom(f.FieldType)) continue;
                object v = Default(f.FieldType);
                // Null nested [Serializable] class fields get an instance only down to seven
                // levels below the component here, while Unity's serializer goes down to its depth
                // limit of ten.
                if (depth < 7 && UserClass(f.FieldType)) Init(v, depth + 1);
                f.SetValue(o, v);
            }
        }
        static object Default(Type t)
        {
            if (t == typeof(string)) return "";
            if (t.IsArray) return Array.CreateInstance(t.GetElementType(), 0);
            return New(t);
        }
        static object New(Type t)
        {
            try { return Activator.CreateInstance(t, true); }
            catch (MissingMethodException) { return RuntimeHelpers.GetUninitializedObject(t); }
        }

        static object Copy(object v, Type t, Dictionary<object, object> map, int depth)
        {
            if (t.IsPrimitive || t.IsEnum) return v;
            if (t == typeof(string)) return v ?? "";
            if (typeof(Object).IsAssignableFrom(t))
            {
                if (v == null) return null;
                return map.TryGetValue(v, out object m) ? m : v;
            }
            if (t.IsValueType && t.Namespace == "UnityEngine") return v;
            // Below this depth the source's own instance is returned, so a clone and its original
            // can share one nested object; Unity's serializer never shares such plain class
            // instances between an original and its clone.
            if (depth > 7) return v;
            Type e = Element(t);
            if (e != null)
            {
                IList src = (IList)v;
                int n = src == null ? 0 : src.Count;
                IList dst = t.IsArray ? Array.CreateInstance(e, n) : (IList)Activator.CreateInstance(t);
                for (int i = 0; i < n; i++)
                {
                    object x = Copy(src[i], src[i] != null ? src[i].GetType() : e, map, depth + 1);
                    if (t.IsArray) dst[i] = x; else dst.Add(x);
                }
                return dst;
            }
            if (!UserClass(t)) return v;
            object o = v == null ? New(t) : (t.IsValueType ? v : New(v.GetType()));
            if (v != null) CopyFields(v, o, map, depth + 1);
            return o;
        }
        internal static void CopyFields(object src, object dst, Dictionary<object, object> map, int depth)
        {
            foreach (FieldInfo f in Fields(src.GetType()))
            {
                object v = f.GetValue(src);
                f.SetValue(dst, Copy(v, v != null && !f.FieldType.IsValueType ? v.GetType() : f.FieldType, map, depth));
            }
        }

        static GameObject CloneTree(GameObject src, Dictionary<object, object> map)
        {
            GameObject g = new GameObject(src.name, false);
            g.tag = src.tag;
            g.layer = src.layer;
            g.m_ActiveSelf = src.m_ActiveSelf;
            map[src] = g;
            map[src.transform] = g.transform;
            if (src.transform is RectTransform)
            {
                RectTransform rt = new RectTransform { m_GameObject = g };
                g.m_Components[0] = rt;
                map[src.transform] = rt;
            }
            foreach (Component c in src.m_Components)
            {
                if (c is Transform || c.m_Destroyed) continue;
                Component n = (Component)New(c.GetType());
                n.m_GameObject = g;
                g.m_Components.Add(n);
                map[c] = n;
            }
            foreach (Transform child in src.transform.m_Children)
            {
                GameObject cg = CloneTree(child.gameObject, map);
                cg.transform.m_Parent = g.transform;
                g.transform.m_Children.Add(cg.transform);
            }
            return g;
        }

        internal static Object Clone(Object original, Transform parent, bool worldStays, bool setPose, Vector3 pos, Quaternion rot)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject srcGo = original as GameObject ?? (original as Component)?.gameObject;
            if (srcGo == null)
            {
                Object o = original.ShallowClone();
                o.name = original.name + "(Clone)";
                return o;
            }
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            Engine.Suspend++;
            GameObject g;
            try
            {
                g = CloneTree(srcGo, map);
                foreach (KeyValuePair<object, object> kv in map)
                {
                    if (kv.Key is Component) CopyFields(kv.Key, kv.Value, map, 0);
                }
                g.name = srcGo.name + "(Clone)";
                Transform t = g.transform, st = srcGo.transform;
                if (parent != null) t.SetParent(parent, false);
                if (setPose) { t.position = pos; t.rotation = rot; }
                else if (parent == null || worldStays) { t.position = st.position; t.rotation = st.rotation; }
            }
            finally { Engine.Suspend--; }
            if (Engine.Suspend == 0) Engine.Activate(g);
            return (Object)map[original];
        }
    }
}
