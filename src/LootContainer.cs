/*
 * Holds the loot a container offers. GenerateLoot rolls _passAmount times over the weighted
 * _lootItems and spawns pooled item objects under the inventory parent into generatedLoot.
 * SetGeneratedLoot lets other code replace that list and marks it edited. The two flags tell
 * callers whether loot was rolled or changed.
 */
using Game.Managers;
using Garmerel.Utils.Optimizations;
using System.Collections.Generic;
using UnityEngine;

public class LootContainer : MonoBehaviour
{
    [Header("Loot included by default")]
    [SerializeField]
    private List<RequiredLoot> _requiredLoot;

    [Header(" Generated Loot")]
    [SerializeField]
    private int _passAmount;

    [SerializeField]
    private Loot[] _lootItems;
    private bool _isLootGenerated;
    private bool _isLootEdited;

    public List<GameObject> generatedLoot;

    [Header("Quest handler")]
    public QuestInteractionHandler QuestHandler;

    private UI_Container _uiContainer;

    public bool IsLootGenerated { get { return _isLootGenerated; } }

    public bool IsLootEdited { get { return _isLootEdited; } }

    public List<RequiredLoot> RequiredLoot { get{ return _requiredLoot; } }

    public UI_Container UiContainer { get { return _uiContainer; } }

    private void Awake()
    {
        _uiContainer = GetComponent<UI_Container>();
        // Created here, so any list assigned in the Inspector is replaced.
        generatedLoot = new List<GameObject>();
    }

    public void GenerateLoot()
    {
        // With no loot items the method returns before setting _isLootGenerated.
        if (_lootItems.Length <= 0)
        {
            return;
        }
        // generatedLoot is not cleared, so a second call adds to the earlier items.
        for (int i = 0; i < _passAmount; i++)
        {
            int lootIndex = Probability.CalculateRandomChoice(GetLootProbabilities());
            Loot loot = _lootItems[lootIndex];
            // Efficiency 1 means each pass yields either 0 or exactly dropAmount items.
            int spawnAmount = loot.CalculateSpawnAmount(1f);
            for (int j = 0; j < spawnAmount; j++)
            {
                GameObject item = ObjectPool.Spawn(loot.inventoryItem.gameObject, GameManager.Instance.inventoryParent, false);
                generatedLoot.Add(item);
            }
        }
        _isLootGenerated = true;
    }

    public void SetGeneratedLoot(List<GameObject> lootObjects)
    {
        _isLootEdited = true;
        generatedLoot.Clear();
        for (int i = 0; i < lootObjects.Count; i++)
        {
            // Null entries are dropped while copying.
            if (lootObjects[i] != null)
            {
                generatedLoot.Add(lootObjects[i]);
            }
        }
    }

    private List<float> GetLootProbabilities()
    {
        List<float> list = new List<float>();
        for (int i = 0; i < _lootItems.Length; i++)
        {
            list.Add(_lootItems[i].spawnProbability);
        }
        return list;
    }
}
