// Plain stand-in for the engine (UnityEngine): Input with axes, keys and mouse set by the host, and the mouse messages.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        Space = 32, LeftShift = 304, Mouse0 = 323
    }

    public enum TouchPhase { Began, Moved, Ended }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        static readonly Dictionary<string, float> s_Axes = new Dictionary<string, float>();
        static readonly HashSet<KeyCode> s_Held = new HashSet<KeyCode>(), s_Down = new HashSet<KeyCode>(), s_Up = new HashSet<KeyCode>();
        static GameObject s_MouseTarget;

        public static Vector3 mousePosition { get; set; }

        // Host hooks. Mouse buttons are KeyCode.Mouse0 + button.
        public static void SetAxis(string axisName, float value) => s_Axes[axisName] = value;
        public static void SetKey(KeyCode key, bool down)
        {
            if (down && s_Held.Add(key)) s_Down.Add(key);
            else if (!down && s_Held.Remove(key)) s_Up.Add(key);
        }

        /// <summary>
        /// An axis that was never set gives 0 here, while Unity throws an ArgumentException for an
        /// axis not set up in its Input Manager.
        /// </summary>
        public static float GetAxis(string axisName) => s_Axes.TryGetValue(axisName, out float v) ? v : 0f;
        public static bool GetKey(KeyCode key) => s_Held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => s_Down.Contains(key);
        public static bool GetKeyUp(KeyCode key) => s_Up.Contains(key);
        public static bool GetMouseButton(int button) => GetKey(KeyCode.Mouse0 + button);
        public static bool GetMouseButtonDown(int button) => GetKeyDown(KeyCode.Mouse0 + button);
        public static bool GetMouseButtonUp(int button) => GetKeyUp(KeyCode.Mouse0 + button);

        // OnMouseDown on the collider under the mouse, OnMouseDrag while held, OnMouseUp on release.
        internal static void SendMouseMessages()
        {
            // Only the left button is tracked here, and there are no OnMouseEnter, OnMouseOver,
            // OnMouseExit or OnMouseUpAsButton messages, unlike Unity.
            if (GetMouseButtonDown(0) && Camera.main is Camera cam && Physics.Raycast(cam.ScreenPointToRay(mousePosition), out RaycastHit hit))
            {
                s_MouseTarget = hit.collider.gameObject;
                Messages.SendToObject(s_MouseTarget, "OnMouseDown");
            }
            else if (GetMouseButton(0) && s_MouseTarget != null) Messages.SendToObject(s_MouseTarget, "OnMouseDrag");
            if (GetMouseButtonUp(0) && s_MouseTarget != null)
            {
                Messages.SendToObject(s_MouseTarget, "OnMouseUp");
                s_MouseTarget = null;
            }
        }

        internal static void EndFrame()
        {
            s_Down.Clear();
            s_Up.Clear();
        }

        internal static void Reset()
        {
            s_Axes.Clear();
            s_Held.Clear();
            EndFrame();
            s_MouseTarget = null;
            mousePosition = Vector3.zero;
        }
    }
}
