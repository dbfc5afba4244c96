using System;
using System.IO;
using System.Reflection;
using System.Text;
using Host;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    // Plays a scene through the host with a fresh data folder, and builds the small objects a
    // scene file would hold for controls that have no view of their own.
    public static class Play
    {
        public static string DataDir { get; private set; }

        // keepData plays again on the same data folder, as the next start of the app would.
        public static void Start(string scene, bool keepData = false)
        {
            if (!keepData || DataDir == null)
                DataDir = Path.Combine(Path.GetTempPath(), "gt-" + Guid.NewGuid().ToString("N"), "data");
            Session.Start(scene, DataDir);
        }

        public static string Run(params string[] lines)
        {
            var sb = new StringBuilder();
            foreach (var line in lines) sb.Append(Session.Run(line));
            return sb.ToString();
        }

        public static GameObject Ui(string name, Transform parent, params Type[] components)
        {
            var go = new GameObject(name);
            if (parent != null) go.transform.SetParent(parent, false);
            go.AddComponent<RectTransform>();
            foreach (var type in components) go.AddComponent(type);
            return go;
        }

        public static T Ui<T>(string name, Transform parent, params Type[] more) where T : Component
        {
            var go = Ui(name, parent, more);
            return go.GetComponent<T>() ?? go.AddComponent<T>();
        }

        // Sets a serialized field as the scene file would, private ones too.
        public static T Set<T>(T target, string field, object value)
        {
            for (var type = target.GetType(); type != null; type = type.BaseType)
            {
                var info = type.GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                if (info == null) continue;
                info.SetValue(target, value);
                return target;
            }
            throw new MissingFieldException(target.GetType().Name, field);
        }

        public static object Get(object target, string field)
        {
            for (var type = target.GetType(); type != null; type = type.BaseType)
            {
                var info = type.GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                if (info != null) return info.GetValue(target);
            }
            throw new MissingFieldException(target.GetType().Name, field);
        }

        public static GameObject Open(string view, Transform parent = null)
        {
            var go = (GameObject) Object.Instantiate(Resources.Load<GameObject>(view));
            if (parent != null) go.transform.SetParent(parent, false);
            return go;
        }
    }
}
