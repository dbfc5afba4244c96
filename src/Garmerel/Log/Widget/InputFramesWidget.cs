/*
 * A HUD panel that writes a frame count, typed by the user, to PlayerPrefs under FrameInputAmount
 * when apply is pressed, then stays closed. Its click listener lives from Initialize until
 * OnDismiss.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Garmerel.Log.Widget
{
    public class InputFramesWidget : HUDWidget
    {
        [SerializeField]
        private Button _applyBtn;
        
        [SerializeField]
        private InputField _inputFramesField;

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
            // Dismissed before parsing: "12" saves 12 under FrameInputAmount, while empty or
            // non-numeric text saves nothing.
            ParentNode.DismissWidget();
            int frames;
            // Surrounding spaces and a leading sign are accepted, so " -3 " saves -3, and text
            // beyond the int range saves nothing.
            if (int.TryParse(_inputFramesField.text, out frames))
                PlayerPrefs.SetInt("FrameInputAmount", frames);

        }
    }
}
