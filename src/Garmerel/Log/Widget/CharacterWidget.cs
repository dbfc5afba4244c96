/*
 * A HUD panel whose apply button closes it through its parent node. Initialize subscribes the
 * click handler and OnDismiss removes the same method, so initializing twice without a dismiss in
 * between would fire the handler twice per click.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Garmerel.Log.Widget
{
    public class CharacterWidget : HUDWidget
    {
        [SerializeField]
        private Button _applyBtn;
        
        [SerializeField]
        private Dropdown _characterDropdown;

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
            ParentNode.DismissWidget();
        }
    }
}
