/*
 * A toggle button for one buildable entry in the build menu. A click sets every other entry in the
 * panel to state true, then turns building on or off for this entry. When the toggle is on, camera
 * movement and zoom are disabled, the tooltip shows this entry, and the builder enters build mode
 * with the part found by item ID. When it is off, the camera controls come back, build mode is
 * cleared and the tooltip hides. SetRootController and SetUiItem must be called before OnClick or
 * UpdateInfo.
 */
using UnityEngine;
using UnityEngine.UI;
using Game.UI;
using Garmerel.Utils;
using Garmerel.Utils.Optimizations;

using EasyBuildSystem.Scripts.Buildings.Enums;
using Game.Managers;
using EasyBuildSystem.Scripts.Buildings.Internal.Part;
using Garmerel;


public class UIBuildingItem : ButtonImageToggle
{
    [Header("❏")]
    [SerializeField] private Text _itemTitleLabel;
    [SerializeField] private Image _itemImage;

    private UI_Item _uiItem;
    private UIBuildingItemsPanel _rootController;

    public int Id { get { return _uiItem.itemID; } }
    public UI_Item UiItem { get { return _uiItem; } }

    public override void OnClick()
    {
        // Entries are matched by item ID, so any entry sharing this ID keeps its current state.
        for (int index = 0; index < _rootController.Items.Length; index++)
        {
            if (_uiItem.itemID != _rootController.Items[index].Id)
            {
                _rootController.Items[index].SetState(true);
            }
        }

       EasyBuildSystem.Scripts.Buildings.Internal.Builder.BaseBuilder builder = GameUIManager.Instance.BuildConstructor;

       if (this.IsOff)
       {
            GameManager.Instance.buildCameraMovement.enabled = true;
            GameManager.Instance.buildCameraZoom.enabled = true;

            builder.ChangeMode(EasyBuildSystem.Scripts.Buildings.Enums.Builder.BuildMode.None, true);
            _rootController.RootController.Tooltip.Hide();
       }
       else
       {
           GameManager.Instance.buildCameraMovement.enabled = false;
           GameManager.Instance.buildCameraZoom.enabled = false;

           _rootController.RootController.Tooltip.SetInfo(this);
            _rootController.RootController.Tooltip.Show();

            // If no part is found, the builder is left unchanged even though the tooltip is shown.
            BasePart buildHolder = GameManager.Instance.buildSettings.GetBuildPart(_uiItem.itemID);

            if (buildHolder != null)
            {
                builder.SelectPrefab(buildHolder);
                builder.ChangeMode(EasyBuildSystem.Scripts.Buildings.Enums.Builder.BuildMode.BUILD, true); 
            }
        }
    }

    public void SetRootController(UIBuildingItemsPanel rootController)
    {
        _rootController = rootController;
    }
    public void SetUiItem(UI_Item uiItem)
    {
        _uiItem = uiItem;
    }
    public void UpdateInfo()
    {
        _itemTitleLabel.text = _uiItem.name;
        _itemImage.sprite = _uiItem.itemPreview;
    }

}
