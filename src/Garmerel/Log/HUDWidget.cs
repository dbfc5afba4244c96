using UnityEngine;

namespace Garmerel.Log
{
    // A panel of the debug HUD, shown and drawn by its node.
    public abstract class HUDWidget : MonoBehaviour
    {
        public HUDNode ParentNode { get; internal set; }

        public abstract void Initialize();

        // Called each frame while the widget is shown.
        public abstract void Draw();

        public virtual void OnDismiss()
        {
        }
    }
}
