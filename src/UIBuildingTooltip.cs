/*
 * Tooltip for the selected building entry. It shows the entry's title, description and required
 * resources, and offers cancel and apply buttons. SetInfo stores the entry and fills the resource
 * rows, which also decides whether the confirm group is visible. Apply places the part only when
 * the builder allows placement and resources were sufficient at the last check. It then passes the
 * item to the inventory's PrepareCraftItem, refreshes the rows and simulates a click on the stored
 * entry. Cancel only simulates that click. Visibility is changed through canvas group alpha alone.
 */
using UnityEngine;
using UnityEngine.UI;

using Garmerel.Utils;
using Game.Managers;


public class UIBuildingTooltip : MonoBehaviour
{
    [Header("❏")]
    [SerializeField] private Text _titleText;
    [SerializeField] private Text _descriptionText;

    [SerializeField] private Button _cancelBtn;
    [SerializeField] private Button _applyBtn;

    [SerializeField] private CanvasGroup _canvasGroup;
    [SerializeField] private CanvasGroup _confirmCanvasGroup;
    [SerializeField] private UIResourceItem[] _resourceItems;

    private UIBuildingItem _uiBuildingItem;
    private bool _isEnoughResources;

    public UIResourceItem[] ResourceItems { get { return _resourceItems; } }

    private void Awake()
    {
        _cancelBtn.onClick.AddListener(OnClick_CancelBtn);
        _applyBtn.onClick.AddListener(OnClick_ApplyBtn);
    }

    private void OnDestroy()
    {
        _cancelBtn.onClick.RemoveListener(OnClick_CancelBtn);
        _applyBtn.onClick.RemoveListener(OnClick_ApplyBtn);
    }

    public void SetInfo(UIBuildingItem uiBuildingItem)
    {
        _uiBuildingItem = uiBuildingItem;

        _titleText.text = uiBuildingItem.UiItem.name;
        _descriptionText.text = uiBuildingItem.UiItem.desc;

        SetRequiredResourcesInfo(uiBuildingItem.UiItem);
    }

    public void Show()
    {
        _canvasGroup.alpha = 1;
    }
    public void Hide()
    {
        // Hide also clears the confirm group. Show does not restore it; that is left to the
        // resource check.
        _confirmCanvasGroup.alpha = 0;

        _canvasGroup.alpha = 0;
    }

    public void SetRequiredResourcesInfo(UI_Item uiItem)
    {
        bool allowedToBuild = true;

        // Rows past the item's resource list are hidden. For an item with two resource IDs and
        // four rows, rows 0 and 1 are filled and rows 2 and 3 are hidden. A resource ID the
        // inventory cannot find leaves its row as it was and does not affect permission to build.
        // Any found resource that falls short clears it.
        for (int index = 0; index < _resourceItems.Length; index++)
        {
            if (index < uiItem.resourcesID.Length)
            {
                UI_Item resourceItem = GameUIManager.Instance.UiInventory.FindItem(uiItem.resourcesID[index]);

                if (resourceItem != null)
                {
                    int resourceItemAmount = GameUIManager.Instance.UiInventory.GetInventoryItemAmount(uiItem.resourcesID[index]);

                    if (resourceItemAmount < uiItem.resourcesAmount[index])
                    {
                        allowedToBuild = false;
                    }


                    _resourceItems[index].SetConditionInfo(resourceItemAmount, uiItem.resourcesAmount[index]);
                    _resourceItems[index].SetItemIcon(resourceItem.itemPreview);

                    _resourceItems[index].gameObject.SetActive(true);
                }
            }
            else
            {
                _resourceItems[index].gameObject.SetActive(false);
            }
        }


        UpdateConfirmState(allowedToBuild);
    }

    /// <summary>
    /// Stores the result for the apply button. The confirm group is shown only when no found
    /// resource fell short.
    /// </summary>
    private void UpdateConfirmState(bool flag)
    {
        _isEnoughResources = flag;
        _confirmCanvasGroup.alpha = flag ? 1 : 0;
    }


    private void OnClick_CancelBtn()
    {
        Debug.Log("Tooltip OnClick_CancelBtn");

        _uiBuildingItem.SimulateClick();
    }
    private void OnClick_ApplyBtn()
    {
        // Both conditions are read at click time. Placement comes from the builder, and resources
        // come from the last SetRequiredResourcesInfo.
        bool isAllowBuilding = GameUIManager.Instance.BuildConstructor.AllowPlacement && _isEnoughResources;

        Debug.Log("isAllowBuilding : " + isAllowBuilding);

        if (isAllowBuilding)
        {
            GameUIManager.Instance.BuildConstructor.PlacePrefab();

            GameUIManager.Instance.UiInventory.PrepareCraftItem(_uiBuildingItem.UiItem);

            // The rows are recounted after the build so the amounts and the confirm state follow
            // the inventory after PrepareCraftItem.
            SetRequiredResourcesInfo(_uiBuildingItem.UiItem);

            Debug.Log("You build : " + _uiBuildingItem.UiItem.name);

            _uiBuildingItem.SimulateClick();
        }
    }
}
