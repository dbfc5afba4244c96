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

        public bool IsWidgetShown { get; private set; }

        private void Awake()
        {
            _widget.gameObject.SetActive(false);
            _button.onClick.AddListener(OnClickBtn);
        }

        private void Update()
        {
            if (IsWidgetShown)
                _widget.Draw();
        }

        private void OnClickBtn()
        {
            if (!IsWidgetShown)
                ShowWidget();
            else if (type == NodeType.Toggle)
                DismissWidget();
        }

        public void ShowWidget()
        {
            _widget.ParentNode = this;
            _widget.gameObject.SetActive(true);
            _widget.Initialize();
            IsWidgetShown = true;
        }

        public void DismissWidget()
        {
            IsWidgetShown = false;
            _widget.OnDismiss();
            _widget.gameObject.SetActive(false);
        }
    }
}
