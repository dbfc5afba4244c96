/*
 * Adds six new resource-item copies under a UI content object on each LoadResources call. Nothing
 * is removed first.
 */
using UnityEngine;
using UnityEngine.UI;

public class ResourcesPanel : MonoBehaviour
{
    [SerializeField] private GameObject _resourcesItemPrefab;
    [SerializeField] private GameObject _panelContent;

    public void LoadResources()
    {
        for (int i = 0; i < 6; i++)
        {
            GameObject resourcesItem = Instantiate(_resourcesItemPrefab);
            resourcesItem.transform.SetParent(_panelContent.transform);
            // SetParent keeps world scale by default, so the local scale is reset to one.
            resourcesItem.GetComponent<RectTransform>().localScale = new Vector3(1f, 1f, 1f);
        }
    }
}
