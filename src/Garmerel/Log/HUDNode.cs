using UnityEngine;
using UnityEngine.UI;

namespace Garmerel.Log
{
    // A debug HUD entry: its button shows the widget (a Toggle node's second click dismisses it),
    // the node draws the widget each frame while shown, and DismissWidget hides it.
    public class HUDNode : MonoBehaviour
    {
        public NodeType type;

        [SerializeField]
        private Button _button;

        [SerializeField]
        private HUDWidget _widget;

        private bool _isWidgetShown;

        private void Awake()
        {
            _widget.gameObject.SetActive(false);
            _button.onClick.AddListener(OnClickBtn);
        }

        private void Update()
        {
            if (_isWidgetShown)
                _widget.Draw();
        }

        private void OnClickBtn()
        {
            if (!_isWidgetShown)
                ShowWidget();
            else if (type == NodeType.Toggle)
                DismissWidget();
        }

        private void ShowWidget()
        {
            _widget.ParentNode = this;
            _widget.gameObject.SetActive(true);
            _widget.Initialize();
            _isWidgetShown = true;
        }

        public void DismissWidget()
        {
            _isWidgetShown = false;
            _widget.OnDismiss();
            _widget.gameObject.SetActive(false);
        }
    }
}
