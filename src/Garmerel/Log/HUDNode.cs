using UnityEngine;

namespace Garmerel.Log
{
    /// <summary>
    /// A debug HUD entry: DismissWidget hides its widget.
    /// </summary>
    public class HUDNode : MonoBehaviour
    {
        [SerializeField]
        private HUDWidget _widget;

        public void DismissWidget()
        {
            _widget.OnDismiss();
            _widget.gameObject.SetActive(false);
        }
    }
}
