/*
 * Adds six new copies of a prefab under a UI content object on each LoadCategory call, leaving any
 * copies added earlier in place.
 */
using UnityEngine;
using UnityEngine.UI;

public class BuildingItemsPanel : MonoBehaviour
{
    [SerializeField] private GameObject _panelItemPrefab;
    [SerializeField] private GameObject _panelContent;

    public void LoadCategory()
    {
        for (int i = 0; i < 6; i++)
        {
            GameObject buttonCategory = Instantiate(_panelItemPrefab);
            buttonCategory.transform.SetParent(_panelContent.transform);
            // SetParent keeps world scale by default, which can alter local scale under a scaled
            // canvas, so it is reset to one.
            buttonCategory.GetComponent<RectTransform>().localScale = new Vector3(1f, 1f, 1f);
        }
    }
}
