/*
 * Announces a newly found blueprint. Load takes the item, the title and the button label, then
 * wires the accept button. PrepareContent fills in the item preview and, depending on the item's
 * blueprint type, shows or hides the crafting machine section. Accepting closes the popup and
 * detaches the click handler.
 */
using Game.Settings;
using Game.UI;
using UnityEngine;
using UnityEngine.UI;
using Button = UnityEngine.UI.Button;
using Image = UnityEngine.UI.Image;
using Sequence = DG.Tweening.Sequence;
using Text = UnityEngine.UI.Text;

public class BlueprintPopup : Popup
{
    [Header("Popup")]
    [SerializeField] private Text _popupTitle;
    [SerializeField] private Button _acceptButton;
    [SerializeField] private Text _acceptLabel;
    
    [Header("Blueprint")]
    [SerializeField] private Image _blueprintItemPreview;
    [SerializeField] private Text _blueprintItemTitle;
    [SerializeField] private Text _blueprintItemDescription;
    [SerializeField] private GameObject _blueprintShine;

    [Header("Craft machine")]
    [SerializeField] private Image _craftMachinePreview;
    [SerializeField] private GameObject _craftMachineContent;
    [SerializeField] private Image _arrow;
    [SerializeField] private Text _craftMachineTitle;
    [SerializeField] private CraftMachineSettings _craftMachineSettings;
    
    [Header("Rare colors")]
    [SerializeField] private Color _orange;
    [SerializeField] private Color _purple;
    [SerializeField] private Color _blue;

    private UI_Item _uiItem;

    public override void Load(params object[] options)
    {
        base.Load(options);
        
        // options[0] must be the UI_Item whose name, preview sprite and blueprint type drive the
        // content. options[1] is the title and options[2] is the button label.
        _uiItem = (UI_Item)options[0];
        
        _popupTitle.text = (string)options[1];
        _acceptLabel.text = (string) options[2];
        
        _acceptButton.onClick.AddListener(OnAcceptClick);

        PrepareContent();
    }

    private void PrepareContent()
    {
        var images = _blueprintShine.transform.GetComponentsInChildren<Image>();
        
        for (int i = 0; i < images.Length; i++)
        {
        }
        
        _blueprintItemTitle.text = _uiItem.name;
        _blueprintItemDescription.text = "Can be crafted";
        _blueprintItemPreview.sprite = _uiItem.itemPreview;
        
        
        // The description starts as a fixed phrase and each case appends where the item is
        // crafted, e.g. a Workbench item reads "Can be crafted on workbench". Hand hides the
        // machine panel and the arrow. A type with no case here, such as None, leaves their active
        // state as the previous load set it.
        switch (_uiItem.blueprintType)
        {
            case EBlueprintType.Hand:
            {
                _craftMachineContent.gameObject.SetActive(false);
                _arrow.gameObject.SetActive(false);
                _blueprintItemDescription.text += " in inventory";

                break;
            }

            case EBlueprintType.Workbench:
            {
                _craftMachineContent.gameObject.SetActive(true);
                _arrow.gameObject.SetActive(true);
                _blueprintItemDescription.text += " on workbench";
                _craftMachineTitle.text = "Workbench";
                // The sprite is looked up by the blueprint type's number in the settings asset.
                _craftMachinePreview.sprite = _craftMachineSettings.GetImageByBlueprintTypeID((int)EBlueprintType.Workbench);
                break;
            }

            case EBlueprintType.Cullman:
            {
                _craftMachineContent.gameObject.SetActive(true);
                _arrow.gameObject.SetActive(true);
                _blueprintItemDescription.text += " with cullman";
                _craftMachineTitle.text = "Cullman";
                _craftMachinePreview.sprite = _craftMachineSettings.GetImageByBlueprintTypeID((int)EBlueprintType.Cullman);
                break;
            }
        }
    }

    /// <summary>
    /// Load adds this handler on every call. Removing it here keeps a reused popup from running
    /// OnAcceptClick more than once per click.
    /// </summary>
    private void OnAcceptClick()
    {
        Close();
        _acceptButton.onClick.RemoveListener(OnAcceptClick);
    }
}
