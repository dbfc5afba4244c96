using UnityEngine;
using UnityEngine.UI;

namespace Garmerel.Log.Widget
{
    public class HamsterWidget : HUDWidget
    {
        [SerializeField]
        private Button _applyBtn;
        
        [SerializeField]
        private InputField _hamsterAmountInputField;

        public override void Initialize()
        {
            _applyBtn.onClick.AddListener(OnApplyClickBtn);
        }
        
        public override void Draw()
        {
        }
        
        public override void OnDismiss()
        {
            _applyBtn.onClick.RemoveListener(OnApplyClickBtn);

        }

        private void OnApplyClickBtn()
        {
            // The panel closes before parsing, so it still closes when int.Parse throws on empty
            // or non-numeric text, and nothing is saved.
            ParentNode.DismissWidget();
            PlayerPrefs.SetInt("HamsterAmount", int.Parse(_hamsterAmountInputField.text));
        }
    }
}
