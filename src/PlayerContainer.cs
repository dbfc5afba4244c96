/*
 * Keeps the player's stats as notifiable values whose listeners hear each change. TargetEnemy
 * rescans the scene on every read for the nearest live enemy within attackDistance. New blueprint
 * IDs live in one list that is edited in place and re-announced with ForceSet. Serialize writes
 * stats, position and the three craft lists as comma-joined item IDs, which GetUiItemsId parses
 * back.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Garmerel.Utils;
using UnityEngine;

/// <summary>
/// Root of the spawned player: its stats, interaction state, craft lists and the parts that move,
/// animate and equip it.
/// </summary>
public class PlayerContainer : MonoBehaviour, ISerializableEntity
{
    public string nickname = "Player";
    public PlayerEngine engine;
    public PlayerEquipmentHandler equipmentHandler;
    public PlayerAnimationHandler animationHandler;
    public TargetRenderer targetRenderer;
    public Camera inventoryCamera;
    public Transform minimapTarget;
    // An enemy farther than this from the player is out of the attack's reach.
    public float attackDistance = 5f;

    public NotifiableValue<float> health = new NotifiableValue<float>(100f);
    public NotifiableValue<float> hunger = new NotifiableValue<float>(100f);
    public NotifiableValue<float> thirst = new NotifiableValue<float>(100f);
    public NotifiableValue<bool> isDead = new NotifiableValue<bool>(false);

    public NotifiableValue<int> inventoryCapacity = new NotifiableValue<int>(20);
    public NotifiableValue<int> containerCapacity = new NotifiableValue<int>(10);
    public NotifiableValue<int> craftCapacity = new NotifiableValue<int>(10);

    public NotifiableValue<EMiningType> miningType = new NotifiableValue<EMiningType>(EMiningType.None);
    public NotifiableValue<EInteractionType> interactionType = new NotifiableValue<EInteractionType>(EInteractionType.None);
    public NotifiableValue<List<int>> newBlueprintsID = new NotifiableValue<List<int>>(new List<int>());

    public List<UI_Item> handCraftItems = new List<UI_Item>();
    public List<UI_Item> workbenchCraftItems = new List<UI_Item>();
    public List<UI_Item> cullmanCraftItems = new List<UI_Item>();

    [HideInInspector] public MineableResource mineableTarget;
    [HideInInspector] public Action interactionAction;
    [HideInInspector] public object[] interactionParams;

    public Enemy TargetEnemy
    {
        get
        {
            Enemy nearest = null;
            // Starting from attackDistance caps the search: with enemies at 3 and 6 and the
            // default 5, the one at 3 wins; with none in range the result is null.
            var nearestDistance = attackDistance;
            foreach (var enemy in FindObjectsOfType<Enemy>())
            {
                if (enemy.isDead) continue;
                var distance = Vector3.Distance(enemy.transform.position, engine.transform.position);
                // With <= a later enemy at exactly the current best distance replaces it, so the
                // last one found wins a tie.
                if (distance <= nearestDistance)
                {
                    nearest = enemy;
                    nearestDistance = distance;
                }
            }

            return nearest;
        }
    }

    public void ResetMiningTarget()
    {
        mineableTarget = null;
        miningType.Set(EMiningType.None);
    }

    /// <summary>
    /// Input off stops the player where it stands; on lets the input move it again.
    /// </summary>
    public void SetInputState(bool isEnabled)
    {
        engine.input = Vector2.zero;
        engine.lockMovement = !isEnabled;
        // PlayerInput must be on the engine's object, or GetComponent gives null and this line
        // throws.
        engine.GetComponent<PlayerInput>().enabled = isEnabled;
    }

    public void AddNewBlueprintID(int itemId)
    {
        // The list is edited in place, so Set would see the same reference and stay silent;
        // ForceSet makes listeners hear it, though GetLastValue then returns that same list.
        var ids = newBlueprintsID.Get();
        if (ids.Contains(itemId)) return;
        ids.Add(itemId);
        newBlueprintsID.ForceSet(ids);
    }

    public void RemoveNewBlueprintID(int itemId)
    {
        var ids = newBlueprintsID.Get();
        // Listeners hear nothing when the ID was absent.
        if (ids.Remove(itemId)) newBlueprintsID.ForceSet(ids);
    }

    public bool IsBlueprintNew(int itemId)
    {
        return newBlueprintsID.Get().Contains(itemId);
    }

    /// <summary>
    /// Each effect reads "stat:amount" (health, hunger or thirst), e.g. "hunger:20"; the stat is
    /// changed by the amount and kept within 0..100.
    /// </summary>
    public void ApplyConsumeEffects(List<string> effects)
    {
        foreach (var effect in effects)
        {
            // Only the first two colon parts count; a missing or unparsable amount throws, and any
            // name other than health or hunger goes to thirst.
            var parts = effect.Split(':');
            var amount = float.Parse(parts[1], CultureInfo.InvariantCulture);
            var stat = parts[0].Trim() == "health" ? health : parts[0].Trim() == "hunger" ? hunger : thirst;
            // E.g. hunger 90 with "hunger:20" ends at 100; if clamping leaves the value unchanged,
            // Set notifies nobody.
            stat.Set(Mathf.Clamp(stat.Get() + amount, 0f, 100f));
        }
    }

    public List<int> GetUiItemsId(string ids)
    {
        var result = new List<int>();
        // Empty pieces are dropped, so "" gives no IDs and "3,,7" gives 3 and 7; a non-numeric
        // piece throws.
        foreach (var id in ids.Split(',', StringSplitOptions.RemoveEmptyEntries))
        {
            result.Add(int.Parse(id));
        }

        return result;
    }

    private static string GetIdsString(List<UI_Item> items)
    {
        // Items 3 and 7 become "3,7" and an empty list becomes "", the form GetUiItemsId reads
        // back.
        return string.Join(",", items.ConvertAll(item => item.itemID.ToString()));
    }

    /// <summary>
    /// The keys GameManager.LoadSave and LoadCraftItemsSaveData read; "isDead " keeps its space.
    /// </summary>
    public Dictionary<string, object> Serialize()
    {
        var position = engine.transform.position;
        var data = new Dictionary<string, object>();
        data["nickname"] = nickname;
        data["isDead "] = isDead.Get();
        // The engine's position is stored, not this object's, as a list of x, y, z.
        data["position"] = new List<object> { position.x, position.y, position.z };
        data["health"] = health.Get();
        data["hunger"] = hunger.Get();
        data["thirst"] = thirst.Get();
        data["handCraftItems"] = GetIdsString(handCraftItems);
        data["workbenchCraftItems"] = GetIdsString(workbenchCraftItems);
        data["cullmanCraftItems"] = GetIdsString(cullmanCraftItems);
        return data;
    }
}
