// Stand-in for UnityEngine.Events (the Unity engine is the host and is not here): UnityEvent with runtime listeners and the editor's persistent calls.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    // A call the editor wires: a method by name on an object, with an optional constant argument.
    [Serializable]
    public class PersistentCall
    {
        public Object target;
        public string methodName;
        public string argument;
    }

    [Serializable]
    public abstract class UnityEventBase
    {
        [SerializeField] List<PersistentCall> m_Calls = new List<PersistentCall>();

        // What the editor does when a scene or prefab wires this event (the host builds scenes in code).
        public void AddPersistentListener(Object target, string methodName, string argument = null)
        {
            m_Calls.Add(new PersistentCall { target = target, methodName = methodName, argument = argument });
        }

        // Persistent calls: 0 or 1 parameter; the constant argument is parsed to the parameter's type,
        // else the event's own value is passed.
        protected void InvokePersistent(object arg, bool hasArg)
        {
            foreach (PersistentCall c in m_Calls.ToArray())
            {
                if (c.target == null) continue;
                bool one = c.argument != null || hasArg;
                MethodInfo m = Find(c.target.GetType(), c.methodName, one);
                if (m == null)
                {
                    Debug.LogError("Invalid method " + c.methodName + " on " + c.target.name);
                    continue;
                }
                object[] args = null;
                if (m.GetParameters().Length == 1)
                {
                    Type t = m.GetParameters()[0].ParameterType;
                    object v = c.argument != null ? Convert.ChangeType(c.argument, t, CultureInfo.InvariantCulture)
                        : hasArg ? arg : (t.IsValueType ? Activator.CreateInstance(t) : null);
                    args = new[] { v };
                }
                try { m.Invoke(c.target, args); }
                catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
            }
        }
        static MethodInfo Find(Type type, string name, bool one)
        {
            MethodInfo found = null;
            for (Type t = type; t != null; t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    int n = m.GetParameters().Length;
                    if (m.Name != name || n > 1 || m.IsGenericMethodDefinition) continue;
                    if ((n == 1) == one) return m;
                    if (found == null) found = m;
                }
            }
            return found;
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        List<UnityAction> m_Runtime = new List<UnityAction>();
        public void AddListener(UnityAction call) { m_Runtime.Add(call); }
        public void Invoke()
        {
            InvokePersistent(null, false);
            foreach (UnityAction a in m_Runtime.ToArray()) a();
        }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        List<UnityAction<T0>> m_Runtime = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) { m_Runtime.Add(call); }
        public void Invoke(T0 arg0)
        {
            InvokePersistent(arg0, true);
            foreach (UnityAction<T0> a in m_Runtime.ToArray()) a(arg0);
        }
    }
}
