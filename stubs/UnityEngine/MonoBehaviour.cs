// Plain stand-in for the engine (UnityEngine): MonoBehaviour with reflected messages, coroutines and yield instructions.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool m_Awoken, m_OnEnabled, m_Started;
        [NonSerialized] internal readonly List<Coroutine> m_Coroutines = new List<Coroutine>();

        // Brings Awake / OnEnable / OnDisable in line with the object's live, active and enabled state.
        internal void Sync()
        {
            if (SceneManagement.SceneManager.s_Building != null) return;
            bool on = !m_Destroyed && m_GameObject.m_Live && m_GameObject.activeInHierarchy;
            if (on && !m_Awoken)
            {
                m_Awoken = true;
                Messages.Send(this, "Awake");
                on = !m_Destroyed && m_GameObject.activeInHierarchy;
            }
            bool en = on && enabled;
            if (en && !m_OnEnabled)
            {
                m_OnEnabled = true;
                Messages.Send(this, "OnEnable");
            }
            else if (!en && m_OnEnabled)
            {
                m_OnEnabled = false;
                Messages.Send(this, "OnDisable");
            }
            if (!on) StopAllCoroutines();
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!m_GameObject.activeInHierarchy || m_Destroyed)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            var co = new Coroutine(this, routine);
            m_Coroutines.Add(co);
            EngineLoop.s_Coroutines.Add(co);
            co.Step();
            return co;
        }
        public void StopCoroutine(IEnumerator routine)
        {
            foreach (Coroutine co in m_Coroutines.ToArray()) if (co.m_Routine == routine) co.Stop();
        }
        public void StopAllCoroutines()
        {
            foreach (Coroutine co in m_Coroutines.ToArray()) co.Stop();
        }
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour m_Owner;
        internal readonly IEnumerator m_Routine;
        readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
        internal bool m_Done, m_EndOfFrame;
        internal double m_WakeTime;
        internal Func<bool> m_WaitFor;
        internal int m_LastFrame = -1;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            m_Owner = owner;
            m_Routine = routine;
            m_Stack.Push(routine);
        }

        internal bool Ready => !m_Done && !m_EndOfFrame && m_LastFrame != Time.frameCount
            && Time.s_Time >= m_WakeTime - 1e-6 && (m_WaitFor == null || m_WaitFor());

        internal void Stop()
        {
            m_Done = true;
            m_Owner.m_Coroutines.Remove(this);
        }

        // Runs the routine up to its next yield and records what it waits for.
        internal void Step()
        {
            m_LastFrame = Time.frameCount;
            m_WaitFor = null;
            m_WakeTime = 0;
            m_EndOfFrame = false;
            while (!m_Done)
            {
                bool more;
                try { more = m_Stack.Peek().MoveNext(); }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    Stop();
                    return;
                }
                if (m_Done) return;
                if (!more)
                {
                    m_Stack.Pop();
                    if (m_Stack.Count == 0) Stop();
                    continue;
                }
                object current = m_Stack.Peek().Current;
                switch (current)
                {
                    case IEnumerator nested:
                        m_Stack.Push(nested);
                        continue;
                    case WaitForSeconds w:
                        m_WakeTime = Time.s_Time + w.m_Seconds;
                        break;
                    case WaitForEndOfFrame _:
                        m_EndOfFrame = true;
                        break;
                    case Coroutine other:
                        m_WaitFor = () => other.m_Done;
                        break;
                    case AsyncOperation op:
                        m_WaitFor = () => op.isDone;
                        break;
                }
                return;
            }
        }
    }

    internal static class Messages
    {
        static readonly Dictionary<(Type, string), MethodInfo> s_Cache = new Dictionary<(Type, string), MethodInfo>();
        const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        internal static MethodInfo Find(Type type, string name)
        {
            if (s_Cache.TryGetValue((type, name), out MethodInfo found)) return found;
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(Flags))
                    if (m.Name == name && m.GetParameters().Length <= 1 && !m.IsAbstract) { found = m; break; }
            return s_Cache[(type, name)] = found;
        }

        // Calls the message on one behaviour; an exception is logged, as the engine does, and the frame goes on.
        internal static void Send(MonoBehaviour mb, string name, object arg = null)
        {
            MethodInfo m = Find(mb.GetType(), name);
            if (m == null) return;
            try
            {
                object result = m.Invoke(mb, m.GetParameters().Length == 1 ? new[] { arg } : null);
                // Any message that returns an IEnumerator is started as a coroutine here; Unity
                // does this for Start but reports an error for Awake or Update written as a
                // coroutine.
                if (result is IEnumerator routine) mb.StartCoroutine(routine);
            }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
        }

        // Sends the message to every behaviour on the object, enabled or not.
        internal static void SendToObject(GameObject go, string name, object arg = null)
        {
            if (go == null || !go.activeInHierarchy) return;
            foreach (Component c in go.m_Components.ToArray())
                if (c is MonoBehaviour mb && !mb.m_Destroyed) Send(mb, name, arg);
        }
    }
}
