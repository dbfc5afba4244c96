/*
 * Drives the inventory screen. At registration it spawns pooled item slots sized to the player's
 * inventory capacity, wires the equip slots, loads saved inventory and craft lists, generates loot
 * in the scene's containers, and binds hunger and thirst changes to bars, labels and icons.
 * Selection arrives through CommitSelectedItem, which toggles the use button and switches between
 * the item info and a live render of the player. That render comes from the player's inventory
 * camera drawing into a texture created here, and the camera is enabled only while the panel is
 * shown.
 */
using System.Collections.Generic;
using Game.Managers;
using Game.UI;
using Garmerel.Utils;
using Garmerel.Utils.Optimizations;
using UnityEngine;
using UnityEngine.UI;

public class InventoryPanel : Panel
{
    // Consts
    const float NEEDS_THRESHOLD_PERCENT_VALUE = 0.25f;
    const float NEEDS_MAX_VALUE = 100f;
    const float NEEDS_MIN_PERCENT_VALUE = 0f;

    const string NEEDS_STATE_EMPTY = "empty";
    const string NEEDS_STATE_CRITICAL = "critical";
    private string _hungerState = string.Empty;
    private string _thirstState = string.Empty;

    // Editor Fields
    [Header("❏")]
    [SerializeField] private UIInventoryItem _uiInventoryItemPrefab;

    [SerializeField] private RectTransform _inventoryContentRoot;
    [SerializeField] private ScrollRect _inventoryContentScrollRect;
    [SerializeField] private GameObject _equipHolder;

    [SerializeField] private UI_EquipSlot[] _uiEquipSlots;

    [SerializeField] private UIFilledBar _hungerBar;
    [SerializeField] private Text _hungerValueLabel;
    [SerializeField] private Image _hungerIcon;

    [SerializeField] private UIFilledBar _thirstBar;
    [SerializeField] private Text _thirstValueLabel;
    [SerializeField] private Image _thirstIcon;

    [SerializeField] private Button _deleteItemBtn;
    [SerializeField] private Button _userItemBtn;
    private CanvasGroup _userItemBtnCanvasGroup;

    [Header("Item Info")]
    [SerializeField] private CanvasGroup _itemInfoCanvasGroup;
    [SerializeField] private Text _itemTitle;
    [SerializeField] private Text _itemDescription;

    [Header("Player Render")]
    [SerializeField] private RawImage _playeRenderRawImage;

    // Fields
    private UIInventoryItem[] _uiInventoryItems;
    private RenderTexture _playerRenderTexture;

    /// <summary>
    /// Icon color used for any need above zero; _needsCriticalColor, set in the editor, replaces it
    /// at zero or below.
    /// </summary>
    private Color _needsEmptyColor = Color.white;
    [SerializeField] private Color _needsCriticalColor;

    // Properties
    public UIInventoryItem[] UiInventoryItems
    {
        get { return _uiInventoryItems; }
    }

    // Methods
    public override void OnRegister()
    {
        base.OnRegister();

        // One slot per unit of inventory capacity, read once here; the pool holds one more
        // instance than the number spawned.
        _uiInventoryItems = new UIInventoryItem[GameManager.Instance.player.inventoryCapacity.Get()];
        ObjectPool.CreatePool<UIInventoryItem>(_uiInventoryItemPrefab, _uiInventoryItems.Length + 1);
        for (int i = 0; i < _uiInventoryItems.Length; i++)
        {
            var slot = ObjectPool.Spawn<UIInventoryItem>(_uiInventoryItemPrefab);
            slot.transform.SetParent(_inventoryContentRoot, false);
            slot.transform.localScale = Vector3.one;
            slot.UISlot.Initialize(GameUIManager.Instance.UiInventory.uiPlayerEquipment);

            _uiInventoryItems[i] = slot;
        }

        for (int i = 0; i < _uiEquipSlots.Length; i++)
        {
            _uiEquipSlots[i].Initialize(GameUIManager.Instance.UiInventory.uiPlayerEquipment);
        }

        // The inventory UI is initialized with the slot root before the saved inventory is loaded,
        // and the equipment holder is set after that load; keep this sequence when adding steps.
        GameUIManager.Instance.UiInventory.Initialize(_inventoryContentRoot.gameObject);

        GameManager.Instance.LoadInventorySaveData();

        // Set equip holder
        GameUIManager.Instance.UiInventory.uiPlayerEquipment.Initialize(_equipHolder);

        // Create pool for items prefabs
        for (int i = 0; i < GameUIManager.Instance.UiInventory.AllItems.allItems.Length; i++)
        {
            // Every entry of the full item list gets its own pool of 200 instances, and these
            // pools are created before the containers generate their loot.
            ObjectPool.CreatePool(GameUIManager.Instance.UiInventory.AllItems.allItems[i], 200);
        }

        // Loot is generated once for each active LootContainer found in the scene at registration;
        // containers that appear later are not covered here.
        var allContainers = FindObjectsOfType<LootContainer>();
        for (int i = 0; i < allContainers.Length; i++)
        {
            allContainers[i].GenerateLoot();
        }

        // Create hand craft items
        UI_Item handCraftItem = GameUIManager.Instance.UiInventory.FindItem(2);
        // Both craft lists are filled from item ids fixed in code. Insertion order becomes list
        // order, which CraftPanel.Show maps onto its entries by index. All items are added before
        // the saved craft data is loaded.
        GameManager.Instance.player.handCraftItems.Add(handCraftItem);

        handCraftItem = GameUIManager.Instance.UiInventory.FindItem(35);
        GameManager.Instance.player.handCraftItems.Add(handCraftItem);

        handCraftItem = GameUIManager.Instance.UiInventory.FindItem(18);
        GameManager.Instance.player.handCraftItems.Add(handCraftItem);

        // Cullman craft items
        UI_Item cullmanCraftItem = GameUIManager.Instance.UiInventory.FindItem(44);
        GameManager.Instance.player.cullmanCraftItems.Add(cullmanCraftItem);

        cullmanCraftItem = GameUIManager.Instance.UiInventory.FindItem(45);
        GameManager.Instance.player.cullmanCraftItems.Add(cullmanCraftItem);

        cullmanCraftItem = GameUIManager.Instance.UiInventory.FindItem(46);
        GameManager.Instance.player.cullmanCraftItems.Add(cullmanCraftItem);

        cullmanCraftItem = GameUIManager.Instance.UiInventory.FindItem(47);
        GameManager.Instance.player.cullmanCraftItems.Add(cullmanCraftItem);

        cullmanCraftItem = GameUIManager.Instance.UiInventory.FindItem(48);
        GameManager.Instance.player.cullmanCraftItems.Add(cullmanCraftItem);

        GameManager.Instance.LoadCraftItemsSaveData();

        // UI Actions
        _deleteItemBtn.onClick.AddListener(OnClick_DeleteItemBtn);
        _userItemBtn.onClick.AddListener(OnClick_UseItemBtn);

        // Fetched before CommitSelectedItem(null) below, because that call writes this group's
        // alpha and would fail on a null reference without it.
        _userItemBtnCanvasGroup = _userItemBtn.GetComponent<CanvasGroup>();

        // Event bindings
        GameManager.Instance.player.hunger.OnChanged += OnChanged_Hunder;
        GameManager.Instance.player.thirst.OnChanged += OnChanged_Thirst;

        // Initial state
        CommitSelectedItem(null);

        // Create render texture
        _playerRenderTexture = new RenderTexture((int) _playeRenderRawImage.rectTransform.sizeDelta.x,
            (int) _playeRenderRawImage.rectTransform.sizeDelta.y, 24);
        // The texture takes the raw image's rect size at registration, truncated to whole pixels,
        // with a 24-bit depth buffer; for example, a 256.7 by 400 rect gives a 256 by 400 texture.
        // Resizing the image later does not resize the texture.
        _playeRenderRawImage.texture = _playerRenderTexture;
        GameManager.Instance.player.inventoryCamera.targetTexture = _playerRenderTexture;
    }

    public override void Show(bool silent = false)
    {
        base.Show(silent);

        // Slots are given this panel as their controller on every show, not only at registration.
        for (int i = 0; i < _uiInventoryItems.Length; i++)
        {
            _uiInventoryItems[i].SetRootController(this);
        }

        // Update Player Renderer
        GameManager.Instance.player.inventoryCamera.enabled = true;

        // Auto adjust scroll rect
        StartCoroutine(RecalculateScroll(_inventoryContentScrollRect, 1, 2));
    }

    public override void Hide(bool silent = false)
    {
        // Disabling the inventory camera while the panel is hidden stops it drawing into the
        // render texture until the next Show enables it again.
        base.Hide(silent);

        // Update Player Renderer
        GameManager.Instance.player.inventoryCamera.enabled = false;
    }

    public override void OnUnregister()
    {
        base.OnUnregister();

        _deleteItemBtn.onClick.RemoveListener(OnClick_DeleteItemBtn);
        _userItemBtn.onClick.RemoveListener(OnClick_UseItemBtn);

        GameManager.Instance.player.hunger.OnChanged -= OnChanged_Hunder;
        GameManager.Instance.player.thirst.OnChanged -= OnChanged_Thirst;

        // Releases the render texture created in OnRegister, after the button and need listeners
        // have been removed.
        Destroy(_playerRenderTexture);
    }

    void OnClick_DeleteItemBtn()
    {
        Debug.Log("OnClick_DeleteItemBtn");
        // Acts only on the first slot whose IsOff is false and then stops; if every slot is off,
        // nothing happens.
        for (int i = 0; i < _uiInventoryItems.Length; i++)
        {
            if (!_uiInventoryItems[i].IsOff)
            {
                Debug.Log("Deleted and drop item to sack with slot id :  " + _uiInventoryItems[i].UISlot.slotID);
                _uiInventoryItems[i].UISlot.DropItemToSack();
                break;
            }
        }
    }

    void OnClick_UseItemBtn()
    {
        Debug.Log("OnClick_UseItemBtn");
        for (int i = 0; i < _uiInventoryItems.Length; i++)
        {
            if (!_uiInventoryItems[i].IsOff)
            {
                Debug.Log("Use utem slot id :  " + _uiInventoryItems[i].UISlot.slotID);

                // Consume returns the effect strings for the slot's item, and the effects are
                // passed to the player only when that list is non-empty.
                List<string> effects = GameUIManager.Instance.UiInventory.Consume(_uiInventoryItems[i].UISlot.slotID);
                Debug.Log("Consume effects count: " + effects.Count);

                // Aplly consume effects
                if (effects.Count > 0)
                {
                    GameManager.Instance.player.ApplyConsumeEffects(effects);
                }

                break;
            }
        }
    }

    /// <summary>
    /// Needs arrive on a 0 to 100 scale: a value of 37.6 shows as 38% and fills the bar to 0.376,
    /// and the same progress value picks the icon color.
    /// </summary>
    void OnChanged_Hunder(float val)
    {
        _hungerValueLabel.text = $"{Mathf.Round(val)}%";
        var progress = val / NEEDS_MAX_VALUE;
        _hungerBar.SetFillAmount(progress);

        UpdateStatsIcon(progress, _hungerIcon, _hungerState);
    }

    /// <summary>
    /// Same mapping as hunger, applied to the thirst bar, label and icon.
    /// </summary>
    void OnChanged_Thirst(float val)
    {
        _thirstValueLabel.text = $"{Mathf.Round(val)}%";
        var progress = val / NEEDS_MAX_VALUE;
        _thirstBar.SetFillAmount(progress);

        UpdateStatsIcon(progress, _thirstIcon, _thirstState);
    }

    /// <summary>
    /// Progress at or below zero selects the critical color, and anything above zero selects the
    /// default white; the color is written only when the passed state differs from the target
    /// state.
    /// </summary>
    void UpdateStatsIcon(float progress, Image targetImage, string state)
    {
        if (progress <= 0)
        {
            if (state != NEEDS_STATE_CRITICAL)
            {
                state = NEEDS_STATE_CRITICAL;
                targetImage.color = _needsCriticalColor;
            }
        }
        else
        {
            if (state != NEEDS_STATE_EMPTY)
            {
                state = NEEDS_STATE_EMPTY;
                targetImage.color = _needsEmptyColor;
            }
        }
    }

    /// <summary>
    /// Single entry point for selection changes: null hides the use button, clears the texts and
    /// shows the player render, while an item shows its info instead.
    /// </summary>
    public void CommitSelectedItem(UI_Item selectedItem)
    {
        CommitItemConsumableState(selectedItem);
        SetItemInfo(selectedItem);
    }

    void CommitItemConsumableState(UI_Item selectedItem)
    {
        if (selectedItem != null)
        {
            // The use button is visible only for items whose category is exactly the string
            // Consumable; the comparison is case-sensitive.
            _userItemBtnCanvasGroup.alpha = selectedItem.itemCat == "Consumable" ? 1 : 0;
        }
        else
        {
            _userItemBtnCanvasGroup.alpha = 0;
        }
    }

    public void SetItemInfo(UI_Item selectedItem)
    {
        if (selectedItem != null)
        {
            // Only one of the player render and the info group is visible at a time; selecting an
            // item hides the render.
            _playeRenderRawImage.enabled = false;
            _itemInfoCanvasGroup.alpha = 1;

            _itemTitle.text = selectedItem.name;
            _itemDescription.text = selectedItem.desc;
        }
        else
        {
            ShowPlayerRender();

            _itemTitle.text = string.Empty;
            _itemDescription.text = string.Empty;
        }
    }

    /// <summary>
    /// Hides the item info group and enables the player render; it can also be called on its own
    /// without clearing the texts.
    /// </summary>
    public void ShowPlayerRender()
    {
        _itemInfoCanvasGroup.alpha = 0;
        _playeRenderRawImage.enabled = true;
    }
}
