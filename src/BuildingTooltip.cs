/*
 * Shows a tooltip panel. Init must run first, because it caches the CanvasGroup whose alpha Show
 * and Hide set. LoadBuildingInfo fills in fixed title and description text and adds five resource
 * rows from a prefab.
 */
using UnityEngine;
using UnityEngine.UI;

public class BuildingTooltip : MonoBehaviour
{
    [SerializeField] private GameObject _resourceItemPrefab;
    [SerializeField] private GameObject _resourceItemsContent;
    [SerializeField] private Text _titleText;
    [SerializeField] private Text _descriptionText;
    private CanvasGroup _canvas;

    public void Init()
    {
        _canvas = GetComponent<CanvasGroup>();
    }

    public void LoadBuildingInfo()
    {
        Clear();
        _titleText.text = "Loaded title";
        _descriptionText.text = "Loaded description";
        for (int i = 0; i < 5; i++)
        {
            GameObject resourceItem = Instantiate(_resourceItemPrefab);
            // Assigning parent keeps the world position and scale, so the scale is reset to one on
            // the next line.
            resourceItem.transform.parent = _resourceItemsContent.transform;
            resourceItem.GetComponent<RectTransform>().localScale = new Vector3(1f, 1f, 1f);
        }
    }

    public void Show()
    {
        _canvas.alpha = 1f;
    }

    public void Hide()
    {
        // Alpha only hides the panel. The CanvasGroup's raycast and interactable settings stay as
        // they are.
        _canvas.alpha = 0f;
    }

    public void Clear()
    {
    }
}
