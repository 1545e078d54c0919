// Stands in for Unity's UnityEngine.Events: UnityEvent, UnityAction and persistent calls.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);
    public delegate void UnityAction<T0, T1, T2>(T0 arg0, T1 arg1, T2 arg2);
    public delegate void UnityAction<T0, T1, T2, T3>(T0 arg0, T1 arg1, T2 arg2, T3 arg3);

    /// <summary>A call wired in the scene: a method of that name on target, with the event's
    /// arguments, or with a fixed int argument set in the scene.</summary>
    [Serializable]
    public class PersistentCall
    {
        public UnityEngine.Object target;
        public string methodName;
        public bool fixedArgument;
        /// <summary>
        /// Only an int can be fixed here. Unity's persistent calls can also fix a float, string,
        /// bool or Object argument.
        /// </summary>
        public int intArgument;
    }

    [Serializable]
    public abstract class UnityEventBase
    {
        [SerializeField] internal List<PersistentCall> m_PersistentCalls = new List<PersistentCall>();
        [NonSerialized] internal List<Delegate> m_Calls = new List<Delegate>();

        /// <summary>Stand-in for a call set up in the inspector; used by the host's scene table.</summary>
        public void AddPersistentListener(UnityEngine.Object target, string methodName)
        {
            m_PersistentCalls.Add(new PersistentCall { target = target, methodName = methodName });
        }

        /// <summary>The same, calling a method that takes an int with this fixed value.</summary>
        public void AddPersistentListener(UnityEngine.Object target, string methodName, int argument)
        {
            m_PersistentCalls.Add(new PersistentCall { target = target, methodName = methodName, fixedArgument = true, intArgument = argument });
        }

        public int GetPersistentEventCount() { return m_PersistentCalls.Count; }
        public UnityEngine.Object GetPersistentTarget(int index) { return m_PersistentCalls[index].target; }
        public string GetPersistentMethodName(int index) { return m_PersistentCalls[index].methodName; }

        /// <summary>Removes the runtime listeners; persistent calls stay, as in Unity.</summary>
        public void RemoveAllListeners() { m_Calls.Clear(); }

        internal void AddCall(Delegate call) { m_Calls.Add(call); }

        internal void RemoveCall(Delegate call)
        {
            m_Calls.RemoveAll(d => d.Target == call.Target && d.Method == call.Method);
        }

        /// <summary>Persistent calls first (by reflection), then runtime listeners.</summary>
        internal void InvokeAll(Type[] types, object[] args, Action<Delegate> invoke)
        {
            foreach (var call in m_PersistentCalls.ToArray())
            {
                if (call.target == null || string.IsNullOrEmpty(call.methodName))
                    continue;
                var method = FindMethod(call.target.GetType(), call.methodName, call.fixedArgument ? new[] { typeof(int) } : types);
                if (method == null)
                {
                    Debug.LogError("UnityEvent: no method " + call.methodName + " on " + call.target.GetType().Name);
                    continue;
                }
                method.Invoke(call.target, BindingFlags.DoNotWrapExceptions, null,
                    method.GetParameters().Length == 0 ? null : call.fixedArgument ? new object[] { call.intArgument } : args, null);
            }
            foreach (var call in m_Calls.ToArray())
            {
                // A listener on a destroyed UnityEngine.Object is skipped, as Unity does.
                if (!(call.Target is UnityEngine.Object owner) || owner != null)
                    invoke(call);
            }
        }

        static MethodInfo FindMethod(Type type, string name, Type[] types)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            MethodInfo noArgs = null;
            for (var t = type; t != null; t = t.BaseType)
            {
                foreach (var method in t.GetMethods(flags).Where(m => m.Name == name))
                {
                    var parameters = method.GetParameters();
                    if (parameters.Length == types.Length && types.Length > 0 &&
                        parameters.Select((p, i) => p.ParameterType.IsAssignableFrom(types[i])).All(ok => ok))
                        return method;
                    if (parameters.Length == 0 && noArgs == null)
                        noArgs = method;
                }
            }
            return noArgs;
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) { AddCall(call); }
        public void RemoveListener(UnityAction call) { RemoveCall(call); }
        public void Invoke() { InvokeAll(Type.EmptyTypes, new object[0], d => ((UnityAction)d)()); }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) { AddCall(call); }
        public void RemoveListener(UnityAction<T0> call) { RemoveCall(call); }
        public void Invoke(T0 arg0)
        {
            InvokeAll(new[] { typeof(T0) }, new object[] { arg0 }, d => ((UnityAction<T0>)d)(arg0));
        }
    }

    [Serializable]
    public class UnityEvent<T0, T1> : UnityEventBase
    {
        public void AddListener(UnityAction<T0, T1> call) { AddCall(call); }
        public void RemoveListener(UnityAction<T0, T1> call) { RemoveCall(call); }
        public void Invoke(T0 arg0, T1 arg1)
        {
            InvokeAll(new[] { typeof(T0), typeof(T1) }, new object[] { arg0, arg1 }, d => ((UnityAction<T0, T1>)d)(arg0, arg1));
        }
    }

    [Serializable]
    public class UnityEvent<T0, T1, T2> : UnityEventBase
    {
        public void AddListener(UnityAction<T0, T1, T2> call) { AddCall(call); }
        public void RemoveListener(UnityAction<T0, T1, T2> call) { RemoveCall(call); }
        public void Invoke(T0 arg0, T1 arg1, T2 arg2)
        {
            InvokeAll(new[] { typeof(T0), typeof(T1), typeof(T2) }, new object[] { arg0, arg1, arg2 },
                d => ((UnityAction<T0, T1, T2>)d)(arg0, arg1, arg2));
        }
    }

    [Serializable]
    public class UnityEvent<T0, T1, T2, T3> : UnityEventBase
    {
        public void AddListener(UnityAction<T0, T1, T2, T3> call) { AddCall(call); }
        public void RemoveListener(UnityAction<T0, T1, T2, T3> call) { RemoveCall(call); }
        public void Invoke(T0 arg0, T1 arg1, T2 arg2, T3 arg3)
        {
            InvokeAll(new[] { typeof(T0), typeof(T1), typeof(T2), typeof(T3) }, new object[] { arg0, arg1, arg2, arg3 },
                d => ((UnityAction<T0, T1, T2, T3>)d)(arg0, arg1, arg2, arg3));
        }
    }
}
