// Plain stand-in for the engine (UnityEngine.Events): UnityAction delegates and UnityEvent with runtime
// listeners (in order, duplicates kept) and calls set in a view (target object + method name).
using System;
using System.Collections.Generic;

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

        // As in the engine, the view's calls (methods without arguments here) run first, then the runtime
        // listeners; a GameObject target means its first component with that method.
        protected Delegate[] PrepareInvoke()
        {
            foreach (PersistentCall call in m_PersistentCalls ?? new PersistentCall[0])
            {
                object target = call.target is GameObject go
                    ? Array.Find(go.GetComponents<Component>(), c => c.GetType().GetMethod(call.methodName, Type.EmptyTypes) != null)
                    : call.target;
                target.GetType().GetMethod(call.methodName, Type.EmptyTypes).Invoke(target, null);
            }
            return Calls.ToArray();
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
            foreach (Delegate call in PrepareInvoke()) ((UnityAction<T0>) call)(arg0);
        }
    }
}
