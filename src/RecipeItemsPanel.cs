/*
 * Fills two layout groups, a recipe group and a drop group, with copies of one item prefab.
 * PrepareContent builds the recipe group first and then the drop group. Each group picks its own
 * random item count and passes that count to every item it creates.
 */
using UnityEngine;

public class RecipeItemsPanel : MonoBehaviour
{
    [Header("View prefabs")]
    [SerializeField] private GameObject _recipeItemPrefab;
    [Header("Items layout groups")]
    [SerializeField] private GameObject _recipeGroup;
    [SerializeField] private GameObject _dropGroup;

    public void PrepareContent()
    {
        CreateRecipeItems();
        CreateDropItems();
    }

    private void CreateRecipeItems()
    {
        // The integer overload of Random.Range excludes its upper bound, so this yields 1 to 4
        // items.
        int count = Random.Range(1, 5);

        for (int index = 0; index < count; index++)
        {
         GameObject go = Instantiate(_recipeItemPrefab);
            // Assigning the parent keeps the world transform, so the local scale is forced back to
            // one to match the group's scale.
            go.transform.parent = _recipeGroup.transform;
            go.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);

         RecipeItem item = go.GetComponent<RecipeItem>();
         item.LoadPreview();
         item.SetCount(count, 0);
        }
    }

    private void CreateDropItems()
    {
        int count = Random.Range(1, 5);

        for (int index = 0; index < count; index++)
        {
            GameObject go = Instantiate(_recipeItemPrefab);
            go.transform.parent = _dropGroup.transform;
            go.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);

            RecipeItem item = go.GetComponent<RecipeItem>();
            item.LoadPreview();
            item.SetCount(count, 0);
        }
    }

}
