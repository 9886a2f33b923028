// Stand-in for UnityEngine (the Unity engine is the host and is not here): the world, MonoBehaviour lifecycle, frame loop, coroutines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public virtual void Reset() { }
    }
    public class AsyncOperation : YieldInstruction
    {
        internal bool m_Done;
        internal float m_Progress;
        public virtual bool isDone { get { return m_Done; } }
        public virtual float progress { get { return m_Done ? 1f : m_Progress; } }
        public bool allowSceneActivation { get; set; } = true;
        internal void Finish() { m_Done = true; m_Progress = 1f; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator root;
        internal string methodName;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object wait;
        internal float until;
        internal int frame;
        internal bool done;
    }

    internal static class Engine
    {
        internal static readonly List<GameObject> Objects = new List<GameObject>();
        static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
        static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        class InvokeEntry { public MonoBehaviour mb; public string name; public float time, rate; }
        static readonly List<InvokeEntry> s_Invokes = new List<InvokeEntry>();
        class DestroyEntry { public Object obj; public float time; }
        static readonly List<DestroyEntry> s_Destroys = new List<DestroyEntry>();
        internal static int Suspend;       // > 0 while a scene is built: lifecycle waits until the build is done
        internal static bool InFixed;

        // ---- objects ----
        internal static void Register(GameObject go) { Objects.Add(go); }
        internal static void MakeAsset(GameObject go)
        {
            foreach (Transform t in go.GetComponentsInChildren<Transform>(true))
            {
                t.gameObject.m_Asset = true;
                Objects.Remove(t.gameObject);
            }
        }
        internal static List<Object> FindAll(Type type)
        {
            List<Object> l = new List<Object>();
            foreach (GameObject g in Objects.ToArray())
            {
                if (!g.activeInHierarchy) continue;
                if (type.IsInstanceOfType(g)) l.Add(g);
                foreach (Component c in g.m_Components) if (type.IsInstanceOfType(c) && !c.m_Destroyed) l.Add(c);
            }
            return l;
        }
        // "A/B": an active B whose parent is an active A ("/A/B": A is a root); "B": any active B.
        internal static GameObject FindGameObject(string path)
        {
            bool rooted = path.StartsWith("/");
            string[] parts = path.Trim('/').Split('/');
            foreach (GameObject g in Objects)
            {
                if (g.name != parts[parts.Length - 1] || !g.activeInHierarchy) continue;
                Transform t = g.transform;
                bool ok = true;
                for (int i = parts.Length - 2; i >= 0 && ok; i--)
                {
                    t = t.parent;
                    ok = t != null && t.name == parts[i];
                }
                if (ok && (!rooted || t.parent == null)) return g;
            }
            return null;
        }

        // ---- lifecycle ----
        static bool Live(GameObject go) { return !go.m_Asset && Suspend == 0 && !go.m_Destroyed; }
        internal static void ComponentAdded(MonoBehaviour mb)
        {
            if (Live(mb.gameObject) && mb.gameObject.activeInHierarchy) Wake(mb);
        }
        static void Wake(MonoBehaviour mb)
        {
            if (!mb.m_Awoken)
            {
                mb.m_Awoken = true;
                s_Behaviours.Add(mb);
                Call(mb, "Awake");
            }
            if (mb.m_Enabled && !mb.m_Live && !mb.m_Destroyed && mb.gameObject.activeInHierarchy)
            {
                mb.m_Live = true;
                Call(mb, "OnEnable");
            }
        }
        static void Sleep(MonoBehaviour mb)
        {
            if (!mb.m_Live) return;
            mb.m_Live = false;
            Call(mb, "OnDisable");
        }
        internal static void EnabledChanged(MonoBehaviour mb)
        {
            if (!Live(mb.gameObject) || !mb.gameObject.activeInHierarchy) return;
            if (mb.m_Enabled) Wake(mb); else Sleep(mb);
        }
        internal static void HierarchyChanged(GameObject go, bool wasActive)
        {
            bool now = go.activeInHierarchy;
            if (!Live(go) || wasActive == now) return;
            if (now) Activate(go); else Deactivate(go);
        }
        internal static void Activate(GameObject go)
        {
            if (!go.m_ActiveSelf || go.m_Destroyed || !go.activeInHierarchy) return;
            foreach (Component c in go.m_Components.ToArray())
            {
                if (c is MonoBehaviour mb && !mb.m_Destroyed && go.activeInHierarchy) Wake(mb);
            }
            foreach (Transform t in go.transform.m_Children.ToArray()) Activate(t.gameObject);
        }
        static void Deactivate(GameObject go)
        {
            foreach (Component c in go.m_Components.ToArray())
            {
                if (c is MonoBehaviour mb)
                {
                    Sleep(mb);
                    StopCoroutines(mb, x => true);
                }
            }
            foreach (Transform t in go.transform.m_Children.ToArray()) Deactivate(t.gameObject);
        }

        // ---- destroy ----
        internal static void QueueDestroy(Object obj, float t) { s_Destroys.Add(new DestroyEntry { obj = obj, time = Time.time + t }); }
        internal static void DestroyNow(Object obj)
        {
            if ((object)obj == null || obj.m_Destroyed) return;
            if (obj is GameObject go)
            {
                List<GameObject> all = new List<GameObject>();
                foreach (Transform t in go.GetComponentsInChildren<Transform>(true)) all.Add(t.gameObject);
                if (!go.m_Asset && go.activeInHierarchy) Deactivate(go);
                foreach (GameObject g in all)
                    foreach (Component c in g.m_Components.ToArray()) DestroyComponent(c);
                if (go.transform.m_Parent != null) go.transform.m_Parent.m_Children.Remove(go.transform);
                foreach (GameObject g in all) { g.m_Destroyed = true; Objects.Remove(g); }
            }
            else if (obj is Transform)
            {
                Debug.LogError("Destroying the transform component is not permitted.");
            }
            else if (obj is Component c)
            {
                if (c is MonoBehaviour mb) Sleep(mb);
                DestroyComponent(c);
                c.gameObject.m_Components.Remove(c);
            }
            else obj.m_Destroyed = true;
        }
        static void DestroyComponent(Component c)
        {
            if (c.m_Destroyed) return;
            if (c is MonoBehaviour mb)
            {
                StopCoroutines(mb, x => true);
                CancelInvoke(mb, null);
                if (mb.m_Awoken) Call(mb, "OnDestroy");
            }
            c.m_Destroyed = true;
        }

        // ---- messages ----
        static readonly Dictionary<(Type, string), MethodInfo> s_Methods = new Dictionary<(Type, string), MethodInfo>();
        static MethodInfo Find(Type type, string name)
        {
            if (s_Methods.TryGetValue((type, name), out MethodInfo m)) return m;
            for (Type t = type; t != null && m == null; t = t.BaseType)
            {
                foreach (MethodInfo mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (mi.Name == name && mi.GetParameters().Length <= 1 && !mi.IsGenericMethodDefinition) { m = mi; break; }
                }
            }
            s_Methods[(type, name)] = m;
            return m;
        }
        internal static bool HasMethod(MonoBehaviour mb, string name) { return Find(mb.GetType(), name) != null; }
        static void Call(MonoBehaviour mb, string name) { CallMethod(mb, name, null, false); }
        internal static object CallMethod(MonoBehaviour mb, string name, object arg, bool raw)
        {
            MethodInfo m = Find(mb.GetType(), name);
            if (m == null)
            {
                if (raw) Debug.LogError("Coroutine '" + name + "' couldn't be started!");
                return null;
            }
            object r;
            try
            {
                r = m.Invoke(mb, m.GetParameters().Length == 0 ? null : new[] { arg });
            }
            catch (TargetInvocationException e)
            {
                Host.Exception(e.InnerException ?? e);
                return null;
            }
            catch (ArgumentException e)
            {
                Host.Exception(e);
                return null;
            }
            // Any message reached through this path that returns an IEnumerator is started as a
            // coroutine, Awake, Update and invoked methods included, whereas Unity never runs
            // Awake or Update as a coroutine.
            if (!raw && r is IEnumerator en && !mb.m_Destroyed) StartCoroutine(mb, en, null);
            return r;
        }

        // ---- coroutines ----
        internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator e, string methodName)
        {
            if (e == null) return null;
            if (!mb.gameObject.activeInHierarchy || mb.m_Destroyed)
            {
                Debug.LogWarning("Coroutine couldn't be started because the the game object '" + mb.name + "' is inactive!");
                return null;
            }
            Coroutine c = new Coroutine { owner = mb, root = e, methodName = methodName };
            c.stack.Push(e);
            s_Coroutines.Add(c);
            Step(c);
            return c;
        }
        internal static void StopCoroutines(MonoBehaviour mb, Predicate<Coroutine> match)
        {
            foreach (Coroutine c in s_Coroutines) if (c.owner == (object)mb && !c.done && match(c)) c.done = true;
        }
        static void Step(Coroutine c)
        {
            while (!c.done)
            {
                IEnumerator top = c.stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception ex) { Host.Exception(ex); c.done = true; return; }
                if (c.done) return;
                if (!moved)
                {
                    c.stack.Pop();
                    if (c.stack.Count > 0) continue;
                    c.done = true;
                    foreach (Coroutine w in s_Coroutines.ToArray()) if (w.wait == c && !w.done) Step(w);
                    return;
                }
                object y = top.Current;
                if (y is IEnumerator ie && !(y is CustomYieldInstruction)) { c.stack.Push(ie); continue; }
                c.wait = y;
                c.frame = Time.frameCount;
                if (y is WaitForSeconds ws) c.until = Time.time + ws.m_Seconds;
                return;
            }
        }
        static bool Ready(Coroutine c)
        {
            object w = c.wait;
            if (w is WaitForSeconds) return Time.time >= c.until - 1E-4f;
            if (w is Coroutine co) return co.done;
            if (w is CustomYieldInstruction cy) return !cy.keepWaiting;
            if (w is AsyncOperation op) return op.isDone;
            return Time.frameCount > c.frame;
        }
        static void RunCoroutines()
        {
            foreach (Coroutine c in s_Coroutines.ToArray())
            {
                if (c.done) continue;
                if (c.owner.m_Destroyed) { c.done = true; continue; }
                bool ready;
                try { ready = Ready(c); }
                catch (Exception ex) { Host.Exception(ex); c.done = true; continue; }
                if (ready) Step(c);
            }
            s_Coroutines.RemoveAll(c => c.done);
        }

        // ---- invoke ----
        internal static void AddInvoke(MonoBehaviour mb, string name, float time, float rate)
        {
            s_Invokes.Add(new InvokeEntry { mb = mb, name = name, time = Time.time + time, rate = rate });
        }
        internal static void CancelInvoke(MonoBehaviour mb, string name)
        {
            s_Invokes.RemoveAll(e => e.mb == (object)mb && (name == null || e.name == name));
        }
        static void RunInvokes()
        {
            foreach (InvokeEntry e in s_Invokes.ToArray())
            {
                if (!s_Invokes.Contains(e) || e.time > Time.time + 1E-4f) continue;
                if (e.mb.m_Destroyed) { s_Invokes.Remove(e); continue; }
                if (e.rate > 0f) e.time += e.rate; else s_Invokes.Remove(e);
                if (e.mb.isActiveAndEnabled || e.rate <= 0f) Call(e.mb, e.name);
            }
        }

        // ---- frame ----
        static void ForEachLive(string message, bool needStarted)
        {
            foreach (MonoBehaviour mb in s_Behaviours.ToArray())
            {
                if (mb.m_Live && !mb.m_Destroyed && (!needStarted || mb.m_Started) && HasMethod(mb, message)) Call(mb, message);
            }
        }
        static void RunDestroys()
        {
            foreach (DestroyEntry d in s_Destroys.ToArray())
            {
                if (d.time <= Time.time + 1E-4f) { s_Destroys.Remove(d); DestroyNow(d.obj); }
            }
        }
        internal static void Frame()
        {
            RunDestroys(); // destroyed by input between frames: gone before this frame's physics
            Time.BeginFrame();
            Input.BeginFrame();
            foreach (MonoBehaviour mb in s_Behaviours.ToArray())
            {
                if (mb.m_Live && !mb.m_Started && !mb.m_Destroyed)
                {
                    mb.m_Started = true;
                    Call(mb, "Start");
                }
            }
            // Exactly one FixedUpdate and physics step runs per frame here, whereas Unity runs as
            // many fixed steps as the elapsed time calls for, which can be none or several.
            if (Time.timeScale > 0f)
            {
                InFixed = true;
                ForEachLive("FixedUpdate", true);
                try { Physics.Simulate(Time.fixedDeltaTime); }
                catch (Exception ex) { Host.Exception(ex); }
                InFixed = false;
            }
            ForEachLive("Update", true);
            RunCoroutines();
            RunInvokes();
            ForEachLive("LateUpdate", true);
            RunDestroys();
            s_Behaviours.RemoveAll(mb => mb.m_Destroyed);
            UnityEngine.SceneManagement.SceneManager.EndOfFrame();
        }

        // ---- scenes and reset ----
        internal static void ClearScene(bool all)
        {
            foreach (GameObject g in Objects.ToArray())
            {
                if (g.transform.parent == null && (all || !g.m_DontDestroy)) DestroyNow(g);
            }
            s_Destroys.RemoveAll(d => d.obj.m_Destroyed);
        }
        internal static void ActivateAll()
        {
            foreach (GameObject g in Objects.ToArray()) if (g.transform.parent == null) Activate(g);
        }
        internal static void Reset()
        {
            ClearScene(true);
            Objects.Clear();
            s_Behaviours.Clear();
            s_Coroutines.Clear();
            s_Invokes.Clear();
            s_Destroys.Clear();
            Suspend = 0;
        }
    }
}
