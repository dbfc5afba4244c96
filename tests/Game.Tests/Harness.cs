using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Host;
using PixelCrushers;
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
        // Each play gets a folder of its own for its data folder, where the save files go.
        private static string _folder;

        public static string DataDir => Path.Combine(_folder, "data");

        static Play()
        {
            AppDomain.CurrentDomain.ProcessExit += (s, e) => Delete(_folder);
        }

        // keepData plays again on the same data folder, as the next start of the app would;
        // otherwise the last play's folder goes once the engine has been reset.
        public static void Start(string scene, bool keepData = false)
        {
            var old = _folder;
            if (!keepData || _folder == null) _folder = Path.Combine(Path.GetTempPath(), "gt-" + Guid.NewGuid().ToString("N"));
            Session.Start(scene, DataDir);
            if (old != _folder) Delete(old);
        }

        private static void Delete(string folder)
        {
            if (folder != null && Directory.Exists(folder)) Directory.Delete(folder, true);
        }

        public static string Run(params string[] lines)
        {
            var sb = new StringBuilder();
            foreach (var line in lines)
            {
                // A mistyped command only prints in the host; here it fails the test at once.
                var output = Session.Run(line);
                if (output.StartsWith("no active object") || output.StartsWith("unknown")) throw new ArgumentException(output);
                sb.Append(output);
            }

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
        public static void Set(object target, string field, object value) => Scenes.Field(target, field).SetValue(target, value);

        public static object Get(object target, string field) => Scenes.Field(target, field).GetValue(target);

        public static GameObject Open(string view, Transform parent = null)
        {
            var go = Object.Instantiate(Resources.Load<GameObject>(view));
            if (parent != null) go.transform.SetParent(parent, false);
            return go;
        }
    }

    // Hears quest messages by name and keeps "message parameter" in order, until disposed.
    public class Heard : IMessageHandler, IDisposable
    {
        public readonly List<string> All = new List<string>();

        public Heard(params string[] messages)
        {
            foreach (var message in messages) MessageSystem.AddListener(this, message, string.Empty);
        }

        public void OnMessage(MessageArgs args) => All.Add(args.message + " " + args.parameter);

        public void Dispose() => MessageSystem.RemoveListener(this);
    }
}
