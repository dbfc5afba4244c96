// Plain stand-in for the engine (UnityEngine.Events): UnityAction delegates and UnityEvent with runtime
// listeners (in order, duplicates kept) and serialized persistent calls (target object + method name).
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    [Serializable]
    public class PersistentCall
    {
        public Object target;
        public string methodName;
    }

    [Serializable]
    public abstract class UnityEventBase
    {
        [SerializeField] private PersistentCall[] m_PersistentCalls;
        [NonSerialized] private List<Delegate> m_Calls;

        private List<Delegate> Calls
        {
            get { return m_Calls ?? (m_Calls = new List<Delegate>()); }
        }

        protected void AddCall(Delegate call)
        {
            Calls.Add(call);
        }

        protected void RemoveCall(Delegate call)
        {
            Calls.Remove(call);
        }

        public void RemoveAllListeners()
        {
            Calls.Clear();
        }

        // As in the engine, persistent (Inspector) calls run first, then runtime listeners.
        protected Delegate[] PrepareInvoke(params object[] args)
        {
            if (m_PersistentCalls != null)
            {
                foreach (PersistentCall call in m_PersistentCalls)
                {
                    InvokePersistent(call, args);
                }
            }
            return Calls.ToArray();
        }

        private static void InvokePersistent(PersistentCall call, object[] args)
        {
            if (call == null || call.target == null || string.IsNullOrEmpty(call.methodName)) return;
            object target = call.target;
            if (target is GameObject)
            {
                target = null;
                foreach (Component c in ((GameObject) call.target).GetComponents<Component>())
                {
                    if (FindMethod(c.GetType(), call.methodName) != null)
                    {
                        target = c;
                        break;
                    }
                }
                if (target == null) return;
            }
            MethodInfo method = FindMethod(target.GetType(), call.methodName);
            if (method == null) return;
            method.Invoke(target, BindingFlags.DoNotWrapExceptions, null, method.GetParameters().Length == 0 ? null : args, null);
        }

        private static MethodInfo FindMethod(Type type, string name)
        {
            for (; type != null; type = type.BaseType)
            {
                MethodInfo m = type.GetMethod(name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly);
                if (m != null) return m;
            }
            return null;
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) { AddCall(call); }
        public void RemoveListener(UnityAction call) { RemoveCall(call); }

        public void Invoke()
        {
            foreach (Delegate call in PrepareInvoke()) ((UnityAction) call)();
        }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) { AddCall(call); }
        public void RemoveListener(UnityAction<T0> call) { RemoveCall(call); }

        public void Invoke(T0 arg0)
        {
            foreach (Delegate call in PrepareInvoke(arg0)) ((UnityAction<T0>) call)(arg0);
        }
    }
}
