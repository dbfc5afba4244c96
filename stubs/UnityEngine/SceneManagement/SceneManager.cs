// Plain stand-in for the engine (UnityEngine.SceneManagement): scenes are builders the host registers by name; loading runs them.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        public float progress { get; internal set; }
        public bool isDone { get; internal set; }
        public bool allowSceneActivation { get; set; } = true;
        internal Action m_Run;
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public static class SceneManager
    {
        static readonly Dictionary<string, Action> s_Builders = new Dictionary<string, Action>();
        static readonly List<AsyncOperation> s_Operations = new List<AsyncOperation>();
        static readonly List<string> s_Loaded = new List<string>();
        internal static string s_Building, s_Active;

        // The scene an object created now belongs to.
        internal static string CurrentScene => s_Building ?? s_Active;

        public static void RegisterScene(string name, Action build) => s_Builders[name] = build;

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
        {
            if (!s_Builders.ContainsKey(sceneName))
            {
                Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been registered.");
                return null;
            }
            return Queue(() => Load(sceneName, mode));
        }

        public static AsyncOperation UnloadSceneAsync(string sceneName) => Queue(() => Unload(sceneName));

        static AsyncOperation Queue(Action run)
        {
            var op = new AsyncOperation { m_Run = run };
            s_Operations.Add(op);
            return op;
        }

        // In order, each frame an operation loads a further 45 % up to 90 % once those before it are done (one held
        // back stalls the queue); then, once allowed, it activates and is done.
        internal static void UpdateOperations()
        {
            bool blocked = false;
            foreach (AsyncOperation op in s_Operations.ToArray())
            {
                if (op.progress < 0.9f && !blocked) op.progress = Math.Min(0.9f, op.progress + 0.45f);
                if (op.progress >= 0.9f && !blocked && op.allowSceneActivation)
                {
                    s_Operations.Remove(op);
                    op.m_Run();
                    op.progress = 1f;
                    op.isDone = true;
                }
                blocked |= !op.isDone;
            }
        }

        static List<GameObject> Roots(Predicate<GameObject> match) =>
            EngineLoop.s_Objects.FindAll(g => g.transform.parent == null && !g.m_DontDestroyOnLoad && match(g));

        static void Load(string sceneName, LoadSceneMode mode)
        {
            if (mode == LoadSceneMode.Single)
            {
                foreach (GameObject go in Roots(g => true)) EngineLoop.DestroyNow(go);
                s_Loaded.Clear();
                s_Active = sceneName;
            }
            s_Loaded.Add(sceneName);
            // Awake and OnEnable wait until the builder has made every object and set its references, as a scene file load does.
            s_Building = sceneName;
            try { s_Builders[sceneName](); }
            finally { s_Building = null; }
            foreach (GameObject go in EngineLoop.s_Objects.FindAll(g => g.transform.parent == null)) EngineLoop.SyncHierarchy(go);
        }

        static void Unload(string sceneName)
        {
            foreach (GameObject go in Roots(g => g.m_Scene == sceneName)) EngineLoop.DestroyNow(go);
            s_Loaded.Remove(sceneName);
            if (s_Active == sceneName) s_Active = s_Loaded.Count > 0 ? s_Loaded[0] : null;
        }

        internal static void Reset()
        {
            s_Operations.Clear();
            s_Loaded.Clear();
            s_Building = s_Active = null;
        }
    }
}
