// Plain stand-in for the engine (UnityEngine.EventSystems): the event system, delivering taps and drags
// from the host to the UI handlers the way the engine's input module does (bubbling up the parents).
using System;
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    /// <summary>
    /// A tap sends pointer down, up and click at once. A drag sends begin, a single drag step, drop
    /// and end, with no drag threshold or initialize-drag call, unlike Unity's input module.
    /// Targets come from the arguments and the canvas checks rather than from raycasts against
    /// graphics.
    /// </summary>
    public class EventSystem : UIBehaviour
    {
        private static readonly List<EventSystem> s_Systems = new List<EventSystem>();
        private static GameObject s_PointerOver;

        public static EventSystem current
        {
            get { return s_Systems.Count > 0 ? s_Systems[0] : null; }
        }

        protected override void OnEnable()
        {
            s_Systems.Add(this);
        }

        protected override void OnDisable()
        {
            s_Systems.Remove(this);
        }

        // True while the host's pointer is on a UI object (during a tap or a drag).
        public bool IsPointerOverGameObject()
        {
            return s_PointerOver != null;
        }

        /// <summary>
        /// The pointer id is ignored here; Unity checks that specific pointer.
        /// </summary>
        public bool IsPointerOverGameObject(int pointerId)
        {
            return IsPointerOverGameObject();
        }

        public static void Tap(GameObject go)
        {
            if (!IsHit(go)) return;
            Vector2 pos = go.transform.position;
            var data = new PointerEventData(current) { position = pos, pressPosition = pos };
            s_PointerOver = go;
            try
            {
                Execute<IPointerDownHandler>(go, h => h.OnPointerDown(data));
                Execute<IPointerUpHandler>(go, h => h.OnPointerUp(data));
                Execute<IPointerClickHandler>(go, h => h.OnPointerClick(data));
            }
            finally
            {
                s_PointerOver = null;
            }
        }

        public static void Drag(GameObject from, GameObject to)
        {
            if (!IsHit(from)) return;
            if (!IsHit(to)) to = null;
            Vector2 start = from.transform.position;
            Vector2 end = to != null ? (Vector2) to.transform.position : start;
            var data = new PointerEventData(current) { position = start, pressPosition = start, pointerDrag = from };
            s_PointerOver = from;
            try
            {
                Execute<IBeginDragHandler>(from, h => h.OnBeginDrag(data));
                data.position = end;
                s_PointerOver = to;
                Execute<IDragHandler>(from, h => h.OnDrag(data));
                if (to != null)
                {
                    Execute<IDropHandler>(to, h => h.OnDrop(data));
                }
                Execute<IEndDragHandler>(from, h => h.OnEndDrag(data));
            }
            finally
            {
                s_PointerOver = null;
            }
        }

        // Active, and not under a disabled canvas or a canvas group that stops raycasts.
        private static bool IsHit(GameObject go)
        {
            if (go == null || !go.activeInHierarchy) return false;
            for (Transform t = go.transform; t != null; t = t.parent)
            {
                Canvas canvas = t.GetComponent<Canvas>();
                if (canvas != null && !canvas.enabled) return false;
                CanvasGroup group = t.GetComponent<CanvasGroup>();
                if (group != null && group.enabled && !group.blocksRaycasts) return false;
            }
            return true;
        }

        private static List<T> Handlers<T>(GameObject go) where T : class, IEventSystemHandler
        {
            var handlers = new List<T>();
            foreach (Component c in go.GetComponents<Component>())
            {
                Behaviour b = c as Behaviour;
                if (c is T && (b == null || (b.enabled && b.gameObject.activeInHierarchy))) handlers.Add(c as T);
            }
            return handlers;
        }

        // Sends to the nearest object up the parents that handles T.
        private static void Execute<T>(GameObject go, Action<T> send) where T : class, IEventSystemHandler
        {
            for (Transform t = go.transform; t != null; t = t.parent)
            {
                List<T> handlers = Handlers<T>(t.gameObject);
                if (handlers.Count == 0) continue;
                foreach (T handler in handlers) send(handler);
                return;
            }
        }
    }
}
