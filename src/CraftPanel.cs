/*
 * Builds a fixed set of pooled craft entries once at registration, fills them from the player's
 * hand-craft list each time the panel opens, and tracks which entry is selected. The selected
 * entry supplies the title, the description and the target id. The craft button then asks the
 * shared inventory UI to craft that item, shows a popup, and checks again whether the same item
 * can still be crafted. Hide resets the entries and hides the resource, button and alert widgets,
 * so the next Show starts blank.
 */
using Game.Managers;
using Game.UI;
using Garmerel.Utils;
using Garmerel.Utils.Optimizations;
using UnityEngine;
using UnityEngine.UI;

public class CraftPanel : Panel, IUICraftable
{
    // Fields
    [Header("❏")]
    [SerializeField] private UICraftItem _uiCraftItemPrefab;
    [SerializeField] private RectTransform _craftContentRoot;
    [SerializeField] private ScrollRect _craftContentScrollRect;
    [SerializeField] private Button _craftItemBtn;

    [SerializeField] private Text _alertLabel;

    [SerializeField] private RectTransform _craftButtonRoot;
    [SerializeField] private RectTransform _craftResourcesContentRoot;
    [SerializeField] private UICraftResourceItem[] _craftResourceItems;

    [Header("Item Info")]
    [SerializeField] private Text _itemTitle;
    [SerializeField] private Text _itemDescription;
    private UICraftItem[] _uiCraftItems;

    /// <summary>
    /// Item id of the selected entry, copied from it in SetCurrentToggledItem; it is read only for
    /// logging and through TargetCraftId.
    /// </summary>
    private int _targetCraftId = 0;

    private UICraftItem _currentToggledUIItem;

    // Properties
    public UICraftItem[] UiCraftItems
    {
        get { return _uiCraftItems; }
    }

    public UICraftResourceItem[] UiCraftResourceItems
    {
        get { return _craftResourceItems; }
    }

    public int TargetCraftId
    {
        get { return _targetCraftId; }
    }

    // Methods
    public override void OnRegister()
    {
        base.OnRegister();

        // Creates one entry per unit of craft capacity, read once here; the pool is created one
        // instance larger than the number spawned below.
        _uiCraftItems = new UICraftItem[GameManager.Instance.player.craftCapacity.Get()];
        ObjectPool.CreatePool<UICraftItem>(_uiCraftItemPrefab, _uiCraftItems.Length + 1);
        for (int i = 0; i < _uiCraftItems.Length; i++)
        {
            var craftItem = ObjectPool.Spawn<UICraftItem>(_uiCraftItemPrefab);
            craftItem.transform.SetParent(_craftContentRoot, false);
            craftItem.transform.localScale = Vector3.one;
            craftItem.UISlot.Initialize(GameUIManager.Instance.UiInventory.uiPlayerEquipment);

            _uiCraftItems[i] = craftItem;
        }

        GameUIManager.Instance.UiInventory.AutoAdjustSlotsId(_craftContentRoot.gameObject);

        _craftItemBtn.onClick.AddListener(OnClick_CraftItemBtn);
    }

    public override void Show(bool silent = false)
    {
        base.Show(false);

        for (int i = 0; i < _uiCraftItems.Length; i++)
        {
            _uiCraftItems[i].SetRootController(this);
        }

        // Entries are matched to hand-craft items by index, so that list must not be longer than
        // the craft capacity; entries past the end of the list are not updated here.
        for (int i = 0; i < GameManager.Instance.player.handCraftItems.Count; i++)
        {
            // Text
            _uiCraftItems[i].SetInfo(GameManager.Instance.player.handCraftItems[i]);
        }

        // Cleared before the first entry is selected just below, so any text shown afterwards
        // comes from that selection; that selection reads entry 0 and needs a craft capacity of at
        // least one.
        _itemTitle.text = string.Empty;
        _itemDescription.text = string.Empty;

        // Select first item
        _uiCraftItems[0].OnClick();

        // Auto adjust scroll rect
        StartCoroutine(RecalculateScroll(_craftContentScrollRect, 1, 2));
    }

    public override void Hide(bool silent = false)
    {
        base.Hide(silent);

        // Every entry is put back to SetState(true), and the resource widgets, the craft button
        // and the alert are hidden, so nothing from the last selection shows on the next open.
        for (int i = 0; i < _uiCraftItems.Length; i++)
        {
            _uiCraftItems[i].SetState(true);
        }

        for (int i = 0; i < _craftResourceItems.Length; i++)
        {
            _craftResourceItems[i].gameObject.SetActive(false);
        }

        _craftButtonRoot.gameObject.SetActive(false);
        _alertLabel.gameObject.SetActive(false);
    }

    public override void OnUnregister()
    {
        base.OnUnregister();

        _craftItemBtn.onClick.RemoveListener(OnClick_CraftItemBtn);
    }

    void OnClick_CraftItemBtn()
    {
        Debug.Log("OnClick_CraftItemBtn");
        Debug.Log("Target craft id : " + _targetCraftId);

        // Uses the toggled entry, which is set only through SetCurrentToggledItem; if no entry has
        // been toggled yet, this dereferences null.
        GameUIManager.Instance.UiInventory.PrepareCraftItem(_currentToggledUIItem.UIItem);

        // Popup arguments are passed by position: the title, a message naming the crafted item,
        // the text OK, and a null final slot.
        GameUIManager.Instance.ShowAlertPopup(new object[]
            {"Craft", "You crafted => " + _currentToggledUIItem.UIItem.name, "OK", null});

        // Update rules
        UpdateCraftState(GameUIManager.Instance.UiInventory.IsCraftAvailable(_currentToggledUIItem.UIItem));
        // Availability is checked again after crafting because crafting goes through the inventory
        // and may change what it holds; the entry's resource info is refreshed afterwards.
        _currentToggledUIItem.SetRequiredResourcesInfo();
    }

    /// <summary>
    /// Shows exactly one of the craft button and the alert label: the button when crafting is
    /// possible, otherwise the alert.
    /// </summary>
    public void UpdateCraftState(bool isAvailable)
    {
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

    /// <summary>
    /// Widens the resources strip by 160 units per resource shown and keeps its height; for
    /// example, 3 resources give a width of 480.
    /// </summary>
    public void RecalculateCraftResourcesContent(int itemsAmount)
    {
        _craftResourcesContentRoot.sizeDelta =
            new Vector2(160 * itemsAmount, _craftResourcesContentRoot.sizeDelta.y);
    }

    public void SetCurrentToggledItem(UICraftItem item)
    {
        _currentToggledUIItem = item;

        _targetCraftId = _currentToggledUIItem.UIItem.itemID;

        // Update texts information
        _itemTitle.text = item.UIItem.name;
        _itemDescription.text = item.UIItem.desc;
    }
}
