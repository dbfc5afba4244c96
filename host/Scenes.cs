using System;
using System.Collections.Generic;
using System.Reflection;
using Game.Settings;
using Game.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using Object = UnityEngine.Object;

namespace Host
{
    /// <summary>
    /// The scene builders: each creates, in code, the objects its scene file would hold, sets their
    /// references as the editor would, and activates them together so every Awake sees a wired
    /// scene.
    /// </summary>
    public static partial class Scenes
    {
        private static readonly List<GameObject> Roots = new List<GameObject>();

        public static void Register()
        {
            SceneManager.RegisterScene("Loading", BuildLoading);
            SceneManager.RegisterScene("World", BuildWorld);
        }

        /// <summary>The start players see: the intro canvas and LoadUI's update notice.</summary>
        public static void BuildLoading()
        {
            Ui("IntroCanvas", null, typeof(Canvas));
            Root("EventSystem", typeof(EventSystem));
            App();
            Root("UIManager", typeof(UIManager));
            Root("LoadUI", typeof(LoadUI));
            Activate();
        }

        private static void App()
        {
            var app = Root("App", typeof(App)).GetComponent<App>();
            Set(app, "_userSettings", Resources.Load<UserSettings>("Settings/UserSettings"));
            Set(app, "_backendSettings", Resources.Load<BackendSettings>("Settings/BackendSettings"));
        }

        /// <summary>A new root object, inactive until the scene is activated.</summary>
        private static GameObject Root(string name, params Type[] components)
        {
            return Child(name, null, components);
        }

        private static GameObject Child(string name, Transform parent, params Type[] components)
        {
            var go = new GameObject(name);
            if (parent == null)
            {
                go.SetActive(false);
                Roots.Add(go);
            }
            else
            {
                go.transform.SetParent(parent, false);
            }

            foreach (var type in components) go.AddComponent(type);
            return go;
        }

        /// <summary>A UI object: a RectTransform first, as on every canvas child.</summary>
        private static GameObject Ui(string name, Transform parent, params Type[] components)
        {
            var go = Child(name, parent);
            go.AddComponent<RectTransform>();
            foreach (var type in components) go.AddComponent(type);
            return go;
        }

        private static T Ui<T>(string name, Transform parent) where T : Component
        {
            return Ui(name, parent, typeof(T)).GetComponent<T>();
        }

        private static void Activate()
        {
            var roots = Roots.ToArray();
            Roots.Clear();
            foreach (var go in roots) go.SetActive(true);
        }

        /// <summary>Sets a serialized field (private ones too), as the scene file would.</summary>
        private static void Set(object target, string field, object value)
        {
            Field(target, field).SetValue(target, value);
        }

        /// <summary>A field of the object's type or of a base type, private ones too.</summary>
        public static FieldInfo Field(object target, string field)
        {
            for (var type = target.GetType(); type != null; type = type.BaseType)
            {
                var info = type.GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                if (info != null) return info;
            }

            throw new MissingFieldException(target.GetType().Name, field);
        }
    }
}
