/*
 * A toggle button for one blueprint slot in a crafting view. SetRootController gives it the
 * crafting interface, and SetInfo gives it its item, icon and new-blueprint marker; both are
 * needed before OnClick. A click sets every other craft item to state true. Then, if this slot
 * holds an item, it fills the shared resource rows, reports whether crafting is available, marks
 * itself as the current item and clears the new-blueprint marker.
 */
using UnityEngine;
using UnityEngine.UI;

using Garmerel.Utils;
using Game.Managers;
using Game.UI;


public class UICraftItem : ButtonImageToggle
{
    [SerializeField] private UI_Slot _uiSlot;
    [SerializeField] private Image _blueprintImage;
    [SerializeField] private Image _itemImage;
    [Header("Notification")]
    [SerializeField] private Image _notificationImage;
    [SerializeField] private Sprite _emptySprite;
    [SerializeField] private Sprite _notificationIcon;

    /// <summary>
    /// Set by SetNotification when the player still has this blueprint marked as new.
    /// </summary>
    private bool _needNotify;
    private IUICraftable _craftInterface;
    private UI_Item _uiItem;

    public UI_Slot UISlot { get { return _uiSlot; } }
    public UI_Item UIItem { get { return _uiItem; } }

    public override void OnClick()
    {
        for (int index = 0; index < _craftInterface.UiCraftItems.Length; index++)
        {
            // Items are compared by slot ID, so any other item with the same slot ID keeps its
            // state.
            if (_uiSlot.slotID != _craftInterface.UiCraftItems[index]._uiSlot.slotID)
            {
                _craftInterface.UiCraftItems[index].SetState(true);
            }
        }

        // An empty slot still updates the other items' states but shows no resources and reports
        // no craft state.
        if (_uiItem == null)
            return;

        SetRequiredResourcesInfo();
        _craftInterface.UpdateCraftState(GameUIManager.Instance.UiInventory.IsCraftAvailable(_uiItem));
        _craftInterface.SetCurrentToggledItem(this);

        if (_needNotify)
        {
            _notificationImage.sprite = _emptySprite;
            // Clears the marker sprite and asks the player to drop this item's new-blueprint ID.
            GameManager.Instance.player.RemoveNewBlueprintID(_uiItem.itemID);
        }
    }
    public void SetRootController(IUICraftable rootInterface)
    {
        _craftInterface = rootInterface;
    }
    public void SetInfo(UI_Item uiItem)
    {
        _uiItem = uiItem;

        SetItemIcon(_uiItem.itemPreview);

        if (GameManager.Instance.player.IsBlueprintNew(_uiItem.itemID))
        {
            SetNotification();
        }
    }

    private void SetNotification()
    {
        _needNotify = true;
        _notificationImage.sprite = _notificationIcon;
    }

    public void SetItemIcon(Sprite targetSprite)
    {
        _blueprintImage.enabled = true;

        _itemImage.sprite = targetSprite;
    }
    /// <summary>
    /// Fills the interface's shared resource rows from this item's resource list. Rows past the
    /// list are hidden. A row whose resource is not found in the inventory is left as it was. The
    /// remaining rows show owned and required amounts. The count passed at the end is the item's
    /// resource count, not the number of rows shown.
    /// </summary>
    public void SetRequiredResourcesInfo()
    {
        for (int index = 0; index < _craftInterface.UiCraftResourceItems.Length; index++)
        {
            if (index < _uiItem.resourcesID.Length)
            {
                UI_Item uiResourceItem = GameUIManager.Instance.UiInventory.FindItem(_uiItem.resourcesID[index]);

                if (uiResourceItem != null)
                {
                    int resourceItemAmount = GameUIManager.Instance.UiInventory.GetInventoryItemAmount(_uiItem.resourcesID[index]);

                    _craftInterface.UiCraftResourceItems[index].SetConditionInfo(resourceItemAmount, _uiItem.resourcesAmount[index]);
                    _craftInterface.UiCraftResourceItems[index].SetItemIcon(uiResourceItem.itemPreview);

                    _craftInterface.UiCraftResourceItems[index].gameObject.SetActive(true);
                }
            }
            else
            {
                _craftInterface.UiCraftResourceItems[index].gameObject.SetActive(false);
            }
        }

        _craftInterface.RecalculateCraftResourcesContent(_uiItem.resourcesID.Length);
    }
}
