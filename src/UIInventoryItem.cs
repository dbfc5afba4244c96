/*
 * A toggle button for one inventory slot. A click sets every other slot button in the inventory
 * panel to state true. It then passes the item found in this slot, if there is one, to the panel,
 * and shows the player render when this toggle ends up off. SetRootController must be called
 * first.
 */
using UnityEngine;
using UnityEngine.UI;

using Garmerel.Utils;
using Game.UI;
using Game.Managers;


public class UIInventoryItem : ButtonImageToggle
{
    [SerializeField] private UI_Slot _uiSlot;

    private InventoryPanel _inventoryPanel;
    public UI_Slot UISlot { get { return _uiSlot; } }

    public override void OnClick()
    {
        for (int index = 0; index < _inventoryPanel.UiInventoryItems.Length; index++)
        {
            if (_uiSlot.slotID != _inventoryPanel.UiInventoryItems[index]._uiSlot.slotID)
            {
                _inventoryPanel.UiInventoryItems[index].SetState(true);
            }
        }

        UI_Item uiItem = GameUIManager.Instance.UiInventory.FindItemInInventoryBySlotId(_uiSlot.slotID);

        if (uiItem != null)
        {
            _inventoryPanel.CommitSelectedItem(uiItem);
        }


        if (this.IsOff)
        {
            _inventoryPanel.ShowPlayerRender();
        }
    }

    public void SetRootController(InventoryPanel rootController)
    {
        _inventoryPanel = rootController;
    }
}
