/*
 * Lists building entries from a list of item data, using pooled item views. Register copies the
 * list, sizes the view array and creates a pool from the prefab. UpdateInfo then spawns one view
 * per item, parents it to the content root and fills it. Unregister recycles every view. Register
 * must come before UpdateInfo, and UpdateInfo before Unregister, because the array slots start
 * empty.
 */
using System.Collections.Generic;
using UnityEngine;
using Garmerel.Utils;
using Garmerel.Utils.Optimizations;
using Game.Managers;
using EasyBuildSystem.Scripts.Buildings.Internal.Part;
using Game.UI;

public class UIBuildingItemsPanel : MonoBehaviour
{
    [Header("❏")]
    [SerializeField] private UIBuildingItem _uiBuildingItemPrefab;
    [SerializeField] private RectTransform _contentRoot;

    private List<UI_Item> _uiItems;
    private UIBuildingItem[] _uiIBuildingItems;
    private BuildPopup _rootController;

    public BuildPopup RootController { get { return _rootController; } }

    public UIBuildingItem[] Items { get { return _uiIBuildingItems; } }

    public void Register(List<UI_Item> uiItems)
    {
        // The list is copied, so later changes to the caller's list do not change the items shown.
        _uiItems = new List<UI_Item>(uiItems);
        _uiIBuildingItems = new UIBuildingItem[uiItems.Count];

        // The pool size is one more than the item count. For 5 items, 6 objects are prepared.
        ObjectPool.CreatePool(_uiBuildingItemPrefab, _uiIBuildingItems.Length + 1);
    }
    public void SetRootController(BuildPopup rootController)
    {
        _rootController = rootController;
    }
    public void UpdateInfo()
    {
        for (int index = 0; index < _uiIBuildingItems.Length; index++)
        {
            UIBuildingItem uiBuildingItem = ObjectPool.Spawn(_uiBuildingItemPrefab);

            // Passing false keeps the prefab's local layout values instead of its world position.
            // The scale is then set to one.
            uiBuildingItem.transform.SetParent(_contentRoot, false);
            uiBuildingItem.transform.localScale = UnityEngine.Vector3.one;
            uiBuildingItem.SetRootController(this);
            uiBuildingItem.SetUiItem(_uiItems[index]);
            uiBuildingItem.UpdateInfo();

            _uiIBuildingItems[index] = uiBuildingItem;
        }
    }
    public void Unregister()
    {
        for (int index = 0; index < _uiIBuildingItems.Length; index++)
        {
            _uiIBuildingItems[index].Recycle();
        }
    }

}
