/*
 * Drives the crafting popup: on register it spawns pooled craft rows sized by the player's craft
 * capacity, and on show it binds the workbench items to them. Rows report back through
 * SetCurrentToggledItem and UpdateCraftState. The craft button crafts the toggled row's item
 * through the inventory, shows an alert, and refreshes availability and the resource display.
 */
using Game.Managers;
using Garmerel.Utils.Optimizations;
using UnityEngine;
using UnityEngine.UI;

public class CraftPopup : Game.UI.Popup, IUICraftable
{
    [Header("❏")]
    [SerializeField] private UICraftItem _uiCraftItemPrefab;
    [SerializeField] private RectTransform _craftContentRoot;
    [SerializeField] private ScrollRect _craftContentScrollRect;
    [SerializeField] private Button _craftItemBtn;
    [SerializeField] private Text _alertLabel;
    [SerializeField] private RectTransform _craftButtonRoot;
    [SerializeField] private RectTransform _craftResourcesContentRoot;
    [SerializeField] private UICraftResourceItem[] _craftResourceItems;
    [SerializeField] private Button _backBtn;
    [Header("Item Info")]
    [SerializeField] private Text _itemTitle;
    [SerializeField] private Text _itemDescription;
    
    /// <summary>
    /// Filled once in OnRegister, so its length is the craft capacity read at that moment and does
    /// not follow later changes.
    /// </summary>
    private UICraftItem[] _uiCraftItems;
    private int _targetCraftId;
    /// <summary>
    /// Set by SetCurrentToggledItem and stays null until a row is toggled; the craft button reads
    /// it.
    /// </summary>
    private UICraftItem _currentToggledUIItem;
    
    public UICraftItem[] UiCraftItems
    {
        get { return _uiCraftItems; }
    }

    public UICraftResourceItem[] UiCraftResourceItems
    {
        get { return _craftResourceItems; }
    }

    public int TargetCraftId => _targetCraftId;

    public override void OnRegister()
    {
        base.OnRegister();
        _uiCraftItems = new UICraftItem[GameManager.Instance.player.craftCapacity.Get()];
        ObjectPool.CreatePool(_uiCraftItemPrefab, _uiCraftItems.Length + 1);
        for (var i = 0; i < _uiCraftItems.Length; i++)
        {
            var uiItem = ObjectPool.Spawn(_uiCraftItemPrefab);
            // Passing false keeps the prefab's local layout instead of preserving its world
            // position under the content root.
            uiItem.transform.SetParent(_craftContentRoot, false);
            uiItem.transform.localScale = Vector3.one;
            uiItem.UISlot.Initialize(GameUIManager.Instance.UiInventory.uiPlayerEquipment);
            _uiCraftItems[i] = uiItem;
        }
        
        // Runs after every row exists so slot ids are assigned over the complete set.
        GameUIManager.Instance.UiInventory.AutoAdjustSlotsId(_craftContentRoot.gameObject);
        
        _backBtn.onClick.AddListener(Close);
        _craftItemBtn.onClick.AddListener(OnClick_CraftItemBtn);
    }
    
    public override void Show(bool silent = false)
    {
        base.Show(silent);
        
        foreach (var uiCraftItem in _uiCraftItems)
        {
            uiCraftItem.SetRootController(this);
        }
        
        // Rows are indexed by workbench position, so the workbench list must not hold more items
        // than the craft capacity; rows past its count are not updated here.
        for (var i = 0; i < GameManager.Instance.player.workbenchCraftItems.Count; i++)
        {
            _uiCraftItems[i].SetInfo(GameManager.Instance.player.workbenchCraftItems[i]);
        }

        _itemTitle.text = string.Empty;
        _itemDescription.text = string.Empty;

        StartCoroutine(RecalculateScroll(_craftContentScrollRect, 1f, 2));
    }
    
    public override void Hide(bool silent = false)
    {
        base.Hide(silent);
        foreach (var uiCraftItem in _uiCraftItems)
        {
            // Every row gets SetState(true), and the resource, button and alert views are hidden,
            // so the next Show starts with those views off.
            uiCraftItem.SetState(true);
        }

        foreach (var uiCraftResourceItem in _craftResourceItems)
        {
            uiCraftResourceItem.gameObject.SetActive(false);
        }
        _craftButtonRoot.gameObject.SetActive(false);
        _alertLabel.gameObject.SetActive(false);
    }
    
    public override void OnUnregister()
    {
        base.OnUnregister();
        
        _backBtn.onClick.RemoveListener(Close);
        _craftItemBtn.onClick.RemoveListener(OnClick_CraftItemBtn);
    }

    /// <summary>
    /// Requires a row to have been toggled first; with none, _currentToggledUIItem is null and the
    /// access throws.
    /// </summary>
    private void OnClick_CraftItemBtn()
    {
        Debug.Log("OnClick_CraftItemBtn");
        Debug.Log("Target craft id : " + _targetCraftId);

        
        GameUIManager.Instance.UiInventory.PrepareCraftItem(_currentToggledUIItem.UIItem);
        GameUIManager.Instance.ShowAlertPopup("Craft", "You crafted => " + _currentToggledUIItem.UIItem.name, "OK", null);

        // Availability and the required-resource rows are recomputed after PrepareCraftItem so the
        // view matches the inventory after the craft.
        UpdateCraftState(GameUIManager.Instance.UiInventory.IsCraftAvailable(_currentToggledUIItem.UIItem));
        _currentToggledUIItem.SetRequiredResourcesInfo();
    }
    
    public void UpdateCraftState(bool isAvailable)
    {
        // Exactly one of the craft button and the alert label ends up visible.
        if (isAvailable)
        {
            _alertLabel.gameObject.SetActive(false);
            _craftButtonRoot.gameObject.SetActive(true);    
        }
        else
        {
            _craftButtonRoot.gameObject.SetActive(false);
            _alertLabel.gameObject.SetActive(true);
        }
    }

    public void RecalculateCraftResourcesContent(int itemsAmount)
    {
        // Width is 160 units per resource item and the height is kept; for example, 3 items give a
        // width of 480.
        _craftResourcesContentRoot.sizeDelta = new Vector2(160 * itemsAmount, _craftResourcesContentRoot.sizeDelta.y);
    }

    public void SetCurrentToggledItem(UICraftItem item)
    {
        _currentToggledUIItem = item;
        _targetCraftId = _currentToggledUIItem.UIItem.itemID;
        _itemTitle.text = item.UIItem.name;
        _itemDescription.text = item.UIItem.desc;
    }
}
