/*
 * Builds the forge recipe view: Start calls Load, which sets the recipe count to 5 and
 * instantiates that many recipe panels under the slide content, and then fills the title and count
 * labels.
 */
using Game.UI;
using UnityEngine;
using Garmerel.Utils.Delegates;
using UnityEngine.Events;
using UnityEngine.UI;
using DG.Tweening;
using Garmerel.Utils;

/// <summary>
/// Логика панели рецептов (Forge)
/// </summary>
public class ForgePopup : Popup {

	[Header("View prefabs")]
	[SerializeField]GameObject _recipeItemsPanelPrefab;
	[SerializeField]GameObject _slideContent;
	
	[Header("Description")]
	[SerializeField]Text _title;
	[SerializeField]Text _recipesLabel;
	[SerializeField]Text _recipesLabelCount;

	GameObject _recipeItemsPanel;

	int _recipesCount;
	
	/// <summary>
	/// Labels are set after Load, so the count label shows the 5 that Load sets.
	/// </summary>
	void Start()
	{
		Load();
		PrepareContent();
	}

	public override void Load (params object[] options)
	{

		_recipesCount = 5;
		// Each Load call instantiates another full set of panels, and the earlier ones are not
		// removed.
		CreateRecipesItems();

		base.Load (options);
	}

	void CreateRecipesItems()
	{
		for(int i = 0; i < _recipesCount; i++)
		{
			var go = Instantiate(_recipeItemsPanelPrefab);
			RecipeItemsPanel recipeItemsPanel;
			// Assigning parent keeps the world position, so the scale is reset to 1 on the next
			// line.
			go.transform.parent = _slideContent.transform;
			go.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
			recipeItemsPanel = go.GetComponent<RecipeItemsPanel>();
			recipeItemsPanel.PrepareContent();
		}
	}

	void PrepareContent()
	{
		_title.text = "#FORGE";
		_recipesLabel.text = "#Recipes";
		_recipesLabelCount.text = string.Format("{0}", _recipesCount);
	}
	
}
