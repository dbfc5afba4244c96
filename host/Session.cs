/*
 * Drives a scene one typed command at a time. Start points persistent data at the given folder,
 * registers the scene builders and asks for the first scene. Run then turns each line into engine
 * input, an event-system tap or drag, or a set number of frames. Find and Screen share one path
 * syntax: a root name, then child names joined by '/'. A path that Screen prints can therefore be
 * typed back into tap or drag.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using Game.Managers;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace Host
{
    /// <summary>
    /// One play of a scene: the frame loop and the typed commands of DESIGN.md.
    /// </summary>
    public static class Session
    {
        public static bool HasQuit { get; private set; }

        public static void Start(string scene, string dataDir)
        {
            HasQuit = false;
            EngineLoop.Reset();
            Application.persistentDataPath = System.IO.Path.GetFullPath(dataDir);
            System.IO.Directory.CreateDirectory(Application.persistentDataPath);
            Scenes.Register();
            SceneManager.LoadSceneAsync(scene);
            // Runs two frames before returning, so the first command is never handled on the frame
            // in which the load was only requested.
            EngineLoop.Frames(2);
        }

        /// <summary>Runs one typed command and returns what it prints.</summary>
        public static string Run(string line)
        {
            // Words are split on spaces with empty entries dropped, so '  tap   HUD/Attack '
            // yields two words and no single word can hold a space.
            var words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) return string.Empty;
            switch (words[0])
            {
                case "frames":
                    EngineLoop.Frames(int.Parse(words[1]));
                    break;
                case "wait":
                    // Seconds become frames by rounding up: 'wait 0.05' at a deltaTime of 0.02
                    // gives 2.5, which runs as 3 frames, so the wait is never shorter than asked.
                    EngineLoop.Frames((int) Math.Ceiling(Number(words[1]) / Time.deltaTime));
                    break;
                case "tap":
                case "drag":
                    GameObject from, to = null;
                    try
                    {
                        from = Find(words[1]);
                        if (words[0] == "drag") to = Find(words[2]);
                    }
                    catch (ArgumentException e)
                    {
                        return e.Message + "\n";
                    }

                    if (to == null) EventSystem.Tap(from);
                    else Drag(from, to);
                    // One frame after the tap or drag lets the game react to it; after a mouse
                    // drag it is also the frame in which the button release is read.
                    EngineLoop.Frames(1);
                    break;
                case "axis":
                    Input.SetAxis(words[1], Number(words[2]));
                    break;
                case "key":
                    if (!Enum.TryParse(words[2], true, out KeyCode key)) return "unknown key: " + words[2] + "\n";
                    Input.SetKey(key, words[1] == "down");
                    break;
                case "pause":
                    EngineLoop.ApplicationPause(true);
                    break;
                case "resume":
                    EngineLoop.ApplicationPause(false);
                    break;
                case "screen":
                    return Screen();
                case "quit":
                    if (!HasQuit) EngineLoop.ApplicationQuit();
                    HasQuit = true;
                    break;
                default:
                    return "unknown command: " + words[0] + "\n";
            }

            return string.Empty;
        }

        /// <summary>A UI drag through the event system; a world object is dragged with the mouse.</summary>
        private static void Drag(GameObject from, GameObject to)
        {
            if (from.GetComponent<RectTransform>() != null)
            {
                EventSystem.Drag(from, to);
                return;
            }

            // The button is pressed at the start position and held there for one frame, then the
            // pointer stays two frames at the target. Press, move and release therefore fall on
            // separate frames, and the release is read in the frame Run advances afterwards.
            Input.mousePosition = Camera.main.WorldToScreenPoint(from.transform.position);
            Input.SetKey(KeyCode.Mouse0, true);
            EngineLoop.Frames(1);
            Input.mousePosition = Camera.main.WorldToScreenPoint(to.transform.position);
            EngineLoop.Frames(2);
            Input.SetKey(KeyCode.Mouse0, false);
        }

        private static float Number(string word)
        {
            return float.Parse(word, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// The active object at a hierarchy path; a step "Name[2]" takes the third of the
        /// same-named siblings (pooled rows share one name).
        /// </summary>
        public static GameObject Find(string path)
        {
            var steps = path.Split('/');
            // Root candidates are every transform the engine reports with no parent; after the
            // first step, the candidates are the found object's children in sibling order.
            var level = Object.FindObjectsOfType<Transform>().Where(t => t.parent == null).ToList();
            Transform found = null;
            foreach (var step in steps)
            {
                // 'Row[2]' gives open 3, name 'Row' and index 2, the third active Row. A step that
                // ends in ']' but has no '[' keeps open at -1 and is matched as a whole name.
                var open = step.EndsWith("]") ? step.LastIndexOf('[') : -1;
                var name = open < 0 ? step : step.Substring(0, open);
                var index = open < 0 ? 0 : int.Parse(step.Substring(open + 1, step.Length - open - 2));
                // Only objects active in the hierarchy count, and ElementAtOrDefault gives null
                // when there are fewer matches than the index, which leads to the error below.
                found = level.Where(t => t.name == name && t.gameObject.activeInHierarchy).ElementAtOrDefault(index);
                if (found == null) throw new ArgumentException("no active object at " + path);
                level = Enumerable.Range(0, found.childCount).Select(found.GetChild).ToList();
            }

            return found.gameObject;
        }

        /// <summary>The player's state, then every visible text and button, by hierarchy path.</summary>
        public static string Screen()
        {
            var sb = new StringBuilder();
            var manager = Object.FindObjectOfType<GameManager>();
            if (manager != null && manager.player != null)
            {
                var p = manager.player;
                // Invariant formatting with '0.#' keeps at most one decimal: a health of 72.46
                // prints as 72.5, and 100 prints as 100.
                sb.AppendLine(string.Format(CultureInfo.InvariantCulture,
                    "player {0} health {1:0.#} hunger {2:0.#} thirst {3:0.#}",
                    p.engine.transform.position, p.health.Get(), p.hunger.Get(), p.thirst.Get()));
            }

            foreach (var root in Object.FindObjectsOfType<Transform>().Where(t => t.parent == null))
            {
                Visit(root, root.name, sb);
            }

            return sb.ToString();
        }

        private static void Visit(Transform t, string path, StringBuilder sb)
        {
            // Each check returns before the children are visited, so an inactive object, a
            // CanvasGroup at alpha 0 or a disabled Canvas hides its whole subtree.
            if (!t.gameObject.activeSelf) return;
            var group = t.GetComponent<CanvasGroup>();
            if (group != null && group.alpha <= 0f) return;
            var canvas = t.GetComponent<Canvas>();
            if (canvas != null && !canvas.enabled) return;

            var text = t.GetComponent<Text>();
            if (text != null && text.enabled && !string.IsNullOrEmpty(text.text))
            {
                sb.AppendLine(path + ": " + text.text.Replace("\n", " "));
            }

            var button = t.GetComponent<Button>();
            if (button != null && button.enabled && button.interactable)
            {
                sb.AppendLine("[button] " + path);
            }

            for (var i = 0; i < t.childCount; i++)
            {
                var child = t.GetChild(i);
                // Paths carry no [n] index, so same-named siblings print the same path, and typing
                // that path back reaches the first of them.
                Visit(child, path + "/" + child.name, sb);
            }
        }
    }
}
