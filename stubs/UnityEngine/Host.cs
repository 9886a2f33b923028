// Stand-in for UnityEngine (the Unity engine is the host and is not here): the host API (scenes, prefabs, frames, input), SceneManager, Resources.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
    // What Unity itself does around the scripts; player/ and tests drive the world through it.
    public static class Host
    {
        static readonly Dictionary<string, Action> s_Scenes = new Dictionary<string, Action>();
        internal static readonly Dictionary<string, Object> Prefabs = new Dictionary<string, Object>();
        static bool s_FirstSceneLoaded;
        public static Action<string> Log = s => Console.Out.WriteLine(s);
        public static readonly List<string> Errors = new List<string>();

        public static void Print(string line) { Log?.Invoke(line); }
        internal static void Exception(Exception e)
        {
            Errors.Add(e.ToString());
            Print(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
        }

        public static void RegisterScene(string name, Action build)
        {
            s_Scenes[name] = build;
        }

        // Destroys the old world (DontDestroyOnLoad objects stay), builds the scene, runs the first scene's
        // BeforeSceneLoad methods, then Awake/OnEnable.
        public static void LoadScene(string name)
        {
            if (!s_Scenes.TryGetValue(name, out Action build)) throw new ArgumentException("Scene '" + name + "' is not registered.");
            Engine.ClearScene(false);
            Engine.Suspend++;
            try { build(); }
            catch (Exception e) { Exception(e); }
            finally { Engine.Suspend--; }
            if (!s_FirstSceneLoaded)
            {
                s_FirstSceneLoaded = true;
                RunInitializers(RuntimeInitializeLoadType.BeforeSceneLoad);
            }
            Engine.ActivateAll();
        }
        static void RunInitializers(RuntimeInitializeLoadType type)
        {
            foreach (Assembly a in GameAssemblies())
            {
                Type[] types;
                try { types = a.GetTypes(); } catch (ReflectionTypeLoadException e) { types = e.Types; }
                foreach (Type t in types)
                {
                    if (t == null) continue;
                    foreach (MethodInfo m in t.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        RuntimeInitializeOnLoadMethodAttribute at = m.GetCustomAttribute<RuntimeInitializeOnLoadMethodAttribute>();
                        if (at == null || at.loadType != type) continue;
                        try { m.Invoke(null, null); }
                        catch (TargetInvocationException e) { Exception(e.InnerException); }
                    }
                }
            }
        }
        static List<Assembly> GameAssemblies()
        {
            List<Assembly> l = new List<Assembly>();
            Queue<Assembly> q = new Queue<Assembly>();
            q.Enqueue(Assembly.GetEntryAssembly() ?? typeof(Host).Assembly);
            q.Enqueue(typeof(Host).Assembly);
            foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies()) q.Enqueue(a);
            while (q.Count > 0)
            {
                Assembly a = q.Dequeue();
                string n = a.GetName().Name;
                if (l.Contains(a) || n.StartsWith("System") || n.StartsWith("Microsoft") || n.StartsWith("xunit") || n == "mscorlib" || n == "netstandard") continue;
                l.Add(a);
                foreach (AssemblyName r in a.GetReferencedAssemblies())
                {
                    if (r.Name.StartsWith("System") || r.Name.StartsWith("Microsoft")) continue;
                    try { q.Enqueue(Assembly.Load(r)); } catch (Exception) { }
                }
            }
            return l;
        }

        public static void Frames(int n) { for (int i = 0; i < n; i++) Engine.Frame(); }
        // Runs frames until `seconds` of game time passed (unscaled time while timeScale is 0).
        public static void Wait(float seconds)
        {
            float t = 0f;
            while (t < seconds - 0.0001f)
            {
                Engine.Frame();
                t += Time.timeScale > 0f ? Time.deltaTime : Time.unscaledDeltaTime;
            }
        }
        public static void KeyDown(KeyCode key) { Input.Press(key, 1); }
        public static void MouseDown(float x, float y) { Input.Mouse(1, x, y); }
        public static void MouseMove(float x, float y) { Input.Mouse(0, x, y); }
        public static void MouseUp(float x, float y) { Input.Mouse(2, x, y); }

        // A prefab asset: never live; children parented to it (before their components are added) are assets too.
        public static GameObject NewPrefab(string name)
        {
            return new GameObject(name, true);
        }
        public static void RegisterPrefab(string resourcesPath, Object prefab) { Prefabs[resourcesPath] = prefab; }

        // Destroys everything (DontDestroyOnLoad too), forgets scenes and prefabs, time and input back to 0.
        public static void Reset()
        {
            Engine.Reset();
            s_Scenes.Clear();
            Prefabs.Clear();
            s_FirstSceneLoaded = false;
            Errors.Clear();
            Time.Reset();
            Input.Reset();
            SceneManagement.SceneManager.Reset();
            PlayerPrefs.Reload();
            Physics.Reset();
            AndroidJavaObject.Calls.Clear();
        }
    }

    public static class Resources
    {
        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }
        /// <summary>
        /// Looks first in prefabs registered through Host, then in files of a Resources folder
        /// beside the running program, rather than in the Resources assets Unity packs into a
        /// build.
        /// </summary>
        public static Object Load(string path, Type type)
        {
            if (Host.Prefabs.TryGetValue(path, out Object o))
            {
                if (type.IsInstanceOfType(o)) return o;
                if (o is GameObject g && typeof(Component).IsAssignableFrom(type)) return g.GetComponent(type);
            }
            if (type.IsAssignableFrom(typeof(TextAsset)))
            {
                foreach (string ext in new[] { ".json", ".txt", ".bytes", ".csv", ".xml" })
                {
                    string f = Path.Combine(AppContext.BaseDirectory, "Resources", path + ext);
                    if (File.Exists(f)) return new TextAsset(File.ReadAllBytes(f)) { name = Path.GetFileName(path) };
                }
            }
            if (type == typeof(Object) || type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type) || type.IsAbstract) return null;
            // Any other Object type with a parameterless constructor gets a new instance named
            // after the last part of the path, unlike Unity, which returns null when no asset
            // exists at the path.
            if (typeof(Object).IsAssignableFrom(type) && type.GetConstructor(Type.EmptyTypes) != null)
            {
                Object art = (Object)Activator.CreateInstance(type);
                art.name = Path.GetFileName(path);
                return art;
            }
            return null;
        }
    }

    public class TextAsset : Object
    {
        readonly byte[] m_Bytes;
        internal TextAsset(byte[] bytes) { m_Bytes = bytes; }
        public string text { get { return System.Text.Encoding.UTF8.GetString(m_Bytes).TrimStart('\uFEFF'); } }
        public override string ToString() { return text; }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        static string s_Pending;
        static AsyncOperation s_Op;
        internal static void Reset() { s_Pending = null; s_Op = null; }
        public static AsyncOperation LoadSceneAsync(string name) { s_Pending = name; s_Op = new AsyncOperation { m_Progress = 0.9f }; return s_Op; }

        // End of each frame: a pending load happens (async: scenes are built in code, so it is at 0.9 at once and waits for allowSceneActivation).
        internal static void EndOfFrame()
        {
            if (s_Pending == null) return;
            AsyncOperation op = s_Op;
            if (op != null)
            {
                if (!op.allowSceneActivation) return;
            }
            string name = s_Pending;
            s_Pending = null;
            s_Op = null;
            Host.LoadScene(name);
            op?.Finish();
        }
    }
}
