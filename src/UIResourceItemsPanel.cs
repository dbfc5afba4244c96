/*
 * Creates six copies of a resource item prefab under the panel content and shows or hides the
 * panel through canvas group alpha. LoadResources adds six more each time it runs. The items are
 * not filled with data here.
 */
using UnityEngine;
using UnityEngine.UI;

using Garmerel.Utils;


public class UIResourceItemsPanel : MonoBehaviour
{
    [SerializeField] private GameObject _resourcesItemPrefab;
    [SerializeField] private GameObject _panelContent;
    [SerializeField] private CanvasGroup _canvasGroup;

    public void LoadResources()
    {
        for (int index = 0; index < 6; index++)
        {
            GameObject go = Instantiate(_resourcesItemPrefab);
            // SetParent with one argument keeps the world position, so the local scale is reset to
            // one afterwards.
            go.transform.SetParent(_panelContent.transform);
            go.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
        }
    }

    public void Show()
    {
        _canvasGroup.alpha = 1;
    }
    public void Hide()
    {
        _canvasGroup.alpha = 0;
    }
}
