using UnityEngine;

namespace Garmerel.Log
{
    /// <summary>
    /// A panel of the debug HUD, dismissed through its node.
    /// </summary>
    public abstract class HUDWidget : MonoBehaviour
    {
        public HUDNode ParentNode { get; set; }

        public abstract void Initialize();

        public abstract void Draw();

        public virtual void OnDismiss()
        {
        }
    }
}
