// Plain stand-in for the engine (UnityEngine): the frame loop the host drives, the object registry, Time and destruction.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Tick runs one frame in Unity's order: scene operations, mouse messages, Start, FixedUpdate,
    /// triggers, Update, agents, coroutines, tweens, LateUpdate, visibility, end-of-frame
    /// coroutines and then due destroys. Unlike Unity, nothing runs unless the host calls Tick or
    /// Frames. Reset, which tears down every object and the static state, exists only here.
    /// </summary>
    public static class EngineLoop
    {
        internal static readonly List<GameObject> s_Objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        static readonly List<KeyValuePair<Object, double>> s_PendingDestroy = new List<KeyValuePair<Object, double>>();

        // DOTween's per-frame hook: runs after Update and the coroutines, before LateUpdate.
        public static event Action Tweens;

        internal static void Register(GameObject go)
        {
            go.m_Live = true;
            go.m_Scene = SceneManagement.SceneManager.CurrentScene;
            s_Objects.Add(go);
        }
        internal static void Register(MonoBehaviour mb) => s_Behaviours.Add(mb);
        internal static List<GameObject> LiveObjects() => s_Objects;

        internal static List<GameObject> Subtree(GameObject go, List<GameObject> list = null)
        {
            list = list ?? new List<GameObject>();
            list.Add(go);
            foreach (Transform c in go.transform.m_Children) Subtree(c.gameObject, list);
            return list;
        }

        // Runs Awake / OnEnable / OnDisable for a subtree whose active state may have changed.
        internal static void SyncHierarchy(GameObject go)
        {
            foreach (GameObject g in Subtree(go))
                foreach (Component c in g.m_Components.ToArray())
                    if (c is MonoBehaviour mb && !mb.m_Destroyed) mb.Sync();
        }

        static bool Running(MonoBehaviour mb) => !mb.m_Destroyed && mb.m_OnEnabled;

        static void RunStarts()
        {
            foreach (MonoBehaviour mb in s_Behaviours.ToArray())
                if (Running(mb) && !mb.m_Started)
                {
                    mb.m_Started = true;
                    Messages.Send(mb, "Start");
                }
        }

        static void SendAll(string message)
        {
            foreach (MonoBehaviour mb in s_Behaviours.ToArray())
                if (Running(mb) && mb.m_Started) Messages.Send(mb, message);
        }

        public static void Tick()
        {
            SceneManagement.SceneManager.UpdateOperations();
            Input.SendMouseMessages();
            RunStarts();
            // Exactly one FixedUpdate runs per Tick here; Unity runs as many fixed steps as
            // elapsed time calls for, possibly none.
            SendAll("FixedUpdate");
            Physics.UpdateTriggers();
            RunStarts();
            SendAll("Update");
            foreach (AI.NavMeshAgent agent in Object.FindObjectsOfType<AI.NavMeshAgent>()) agent.Step();
            foreach (Coroutine co in s_Coroutines.ToArray()) if (co.Ready) co.Step();
            Tweens?.Invoke();
            SendAll("LateUpdate");
            Renderer.UpdateVisibility();
            foreach (Coroutine co in s_Coroutines.ToArray())
                if (co.m_EndOfFrame && !co.m_Done)
                {
                    co.m_EndOfFrame = false;
                    co.Step();
                }
            s_Coroutines.RemoveAll(co => co.m_Done);
            RunDestroys();
            Input.EndFrame();
            Time.s_Time += Time.deltaTime;
            Time.frameCount++;
        }

        public static void Frames(int n)
        {
            for (int i = 0; i < n; i++) Tick();
        }

        // Sends OnApplicationPause(paused) to every running behaviour.
        public static void ApplicationPause(bool paused)
        {
            foreach (MonoBehaviour mb in s_Behaviours.ToArray()) if (Running(mb)) Messages.Send(mb, "OnApplicationPause", paused);
        }

        public static void ApplicationQuit()
        {
            foreach (MonoBehaviour mb in s_Behaviours.ToArray()) if (Running(mb)) Messages.Send(mb, "OnApplicationQuit");
        }

        // Destroys every object and clears the engine's static state.
        public static void Reset()
        {
            // An OnDestroy may create objects (a singleton found missing); later passes destroy those too.
            for (int pass = 0; pass < 3 && s_Objects.Count > 0; pass++)
                foreach (GameObject go in s_Objects.ToArray()) if (go.transform.parent == null) DestroyNow(go);
            s_Objects.Clear();
            s_Behaviours.Clear();
            s_Coroutines.Clear();
            s_PendingDestroy.Clear();
            Time.s_Time = 0;
            Time.frameCount = 0;
            Time.timeScale = 1f;
            Input.Reset();
            Physics.Reset();
            Resources.Reset();
            PlayerPrefs.Reset();
            SceneManagement.SceneManager.Reset();
        }

        internal static void QueueDestroy(Object obj, double time) => s_PendingDestroy.Add(new KeyValuePair<Object, double>(obj, time));

        static void RunDestroys()
        {
            var due = s_PendingDestroy.FindAll(p => p.Value <= Time.s_Time + 1e-6);
            s_PendingDestroy.RemoveAll(p => p.Value <= Time.s_Time + 1e-6);
            foreach (var p in due) DestroyNow(p.Key);
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj == null) return;
            if (obj is Transform)
            {
                Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
                return;
            }
            if (obj is GameObject go)
            {
                List<GameObject> all = Subtree(go);
                var behaviours = new List<MonoBehaviour>();
                foreach (GameObject g in all) foreach (Component c in g.m_Components) if (c is MonoBehaviour mb) behaviours.Add(mb);
                foreach (MonoBehaviour mb in behaviours)
                    if (mb.m_OnEnabled)
                    {
                        mb.m_OnEnabled = false;
                        Messages.Send(mb, "OnDisable");
                    }
                foreach (MonoBehaviour mb in behaviours) if (mb.m_Awoken) Messages.Send(mb, "OnDestroy");
                foreach (GameObject g in all)
                {
                    g.m_Destroyed = true;
                    foreach (Component c in g.m_Components) c.m_Destroyed = true;
                }
                foreach (MonoBehaviour mb in behaviours) mb.StopAllCoroutines();
                go.transform.m_Parent?.m_Children.Remove(go.transform);
                go.transform.m_Parent = null;
                s_Objects.RemoveAll(g => g.m_Destroyed);
                s_Behaviours.RemoveAll(b => b.m_Destroyed);
            }
            else if (obj is Component comp)
            {
                if (comp is MonoBehaviour mb)
                {
                    if (mb.m_OnEnabled)
                    {
                        mb.m_OnEnabled = false;
                        Messages.Send(mb, "OnDisable");
                    }
                    if (mb.m_Awoken) Messages.Send(mb, "OnDestroy");
                    mb.StopAllCoroutines();
                    s_Behaviours.Remove(mb);
                }
                comp.m_GameObject.m_Components.Remove(comp);
                comp.m_Destroyed = true;
            }
            else obj.m_Destroyed = true;
        }
    }

    public static class Time
    {
        internal static double s_Time;
        public static float timeScale = 1f;
        /// <summary>
        /// Every frame lasts exactly one thirtieth of a second here, unlike Unity, where it follows
        /// real frame time; after Reset and 30 ticks at timeScale 1, Time.time is 1.
        /// </summary>
        public static float unscaledDeltaTime => 1f / 30f;
        public static float deltaTime => unscaledDeltaTime * timeScale;
        public static float time => (float)s_Time;
        public static int frameCount { get; internal set; }
    }
}
