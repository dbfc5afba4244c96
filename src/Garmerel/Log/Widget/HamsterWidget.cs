/*
 * A HUD panel that saves a whole-number hamster amount, typed by the user, to PlayerPrefs under
 * HamsterAmount when apply is pressed. The click listener is added in Initialize and removed in
 * OnDismiss.
 */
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
            // The panel closes before parsing; empty or non-numeric text saves nothing.
            ParentNode.DismissWidget();
            int amount;
            // A leading sign is accepted, so "-2" saves -2, and any value outside the int range
            // fails and saves nothing.
            if (int.TryParse(_hamsterAmountInputField.text, out amount))
                PlayerPrefs.SetInt("HamsterAmount", amount);
        }
    }
}
