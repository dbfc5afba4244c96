// Plain stand-in for the inventory add-on: the player's inventory (slots under a content root, an
// item as a child of its slot), the item database, the equipment slots and the inventory's save.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class AllItems : ScriptableObject
{
    public GameObject[] allItems = new GameObject[0];
}

public class UI_PlayerEquipment
{
    public UI_Inventory inventory;
    public UI_EquipSlot[] slots = new UI_EquipSlot[0];
    private string _pending;

    public void Initialize(GameObject holder)
    {
        slots = UI_Inventory.Number<UI_EquipSlot>(holder);
        if (_pending != null)
        {
            Restore(_pending);
            _pending = null;
        }
    }

    // Equipment loaded before its holder is known is kept until Initialize.
    public void Restore(string data)
    {
        if (slots.Length == 0)
        {
            _pending = data;
            return;
        }
        foreach (var item in inventory.Restore(slots, data))
        {
            EventManager.OnChanged_EquipmentUiSlot?.Invoke(item);
        }
    }
}

public class UI_SaveSystem
{
    public UI_Inventory inventory;

    public void LoadInventory(string inventoryData, string equipmentData)
    {
        inventory.Restore(inventory.Slots, inventoryData);
        inventory.uiPlayerEquipment.Restore(equipmentData);
    }

    public void SaveInventory()
    {
        var data = inventory.Serialize();
        PlayerPrefs.SetString("UI_Inventory.inventory", (string) data["inventory"]);
        PlayerPrefs.SetString("UI_Inventory.equipment", (string) data["equipment"]);
        PlayerPrefs.Save();
    }
}

public class UI_Inventory : MonoBehaviour
{
    public static GameObject openedContainer;

    public AllItems AllItems;
    public GameObject player;
    public Camera cam;
    [NonSerialized] public UI_PlayerEquipment uiPlayerEquipment;
    [NonSerialized] public UI_SaveSystem saveSystem;
    private UI_Slot[] _slots = new UI_Slot[0];

    public UI_Slot[] Slots => _slots;

    private void Awake()
    {
        uiPlayerEquipment = new UI_PlayerEquipment { inventory = this };
        saveSystem = new UI_SaveSystem { inventory = this };
    }

    // Numbers the slots under root in hierarchy order.
    public static T[] Number<T>(GameObject root) where T : UI_Slot
    {
        var slots = root.GetComponentsInChildren<T>(true);
        for (int i = 0; i < slots.Length; i++)
        {
            slots[i].slotID = i;
        }
        return slots;
    }

    public static void Discard(GameObject item)
    {
        item.transform.SetParent(null);
        Destroy(item);
    }

    public void Initialize(GameObject root)
    {
        _slots = Number<UI_Slot>(root);
    }

    public void AutoAdjustSlotsId(GameObject root)
    {
        Number<UI_Slot>(root);
    }

    public UI_Slot SlotById(int slotId)
    {
        return _slots[slotId];
    }

    private IEnumerable<UI_Item> InventoryItems()
    {
        return _slots.Select(slot => slot.Item).Where(item => item != null);
    }

    public UI_Item FindItem(int itemId)
    {
        return AllItems.allItems.Select(prefab => prefab.GetComponent<UI_Item>()).FirstOrDefault(item => item.itemID == itemId);
    }

    public UI_Item FindItemInInventory(int itemId)
    {
        return InventoryItems().FirstOrDefault(item => item.itemID == itemId);
    }

    public UI_Item FindItemInInventoryBySlotId(int slotId)
    {
        return SlotById(slotId).Item;
    }

    public UI_Item FindItemInEquipmentBySlotId(int slotId)
    {
        return uiPlayerEquipment.slots[slotId].Item;
    }

    public int GetInventoryItemAmount(int itemId)
    {
        return InventoryItems().Where(item => item.itemID == itemId).Sum(item => item.itemAmount);
    }

    // Adds to a stack of the same item with room, else into the first free slot. Without room the
    // item stays where it was, or is destroyed when destroyIfFull (a copy made for this pickup).
    public bool PickupItem(GameObject item, bool destroyIfFull = false)
    {
        var uiItem = item.GetComponent<UI_Item>();
        var stack = InventoryItems().FirstOrDefault(other => other != uiItem && other.itemID == uiItem.itemID
            && other.itemAmount + uiItem.itemAmount <= other.maxStack);
        if (stack != null)
        {
            stack.SetAmount(stack.itemAmount + uiItem.itemAmount);
            Discard(item);
            return true;
        }
        var slot = Array.Find(_slots, s => s.Item == null);
        if (slot == null)
        {
            if (destroyIfFull) Discard(item);
            return false;
        }
        slot.Set(uiItem);
        return true;
    }

    // Wear from one use; the item is gone when its durability reaches zero.
    public void CorruptItem(UI_Item item)
    {
        item.durability--;
        if (item.durability <= 0)
        {
            Discard(item.gameObject);
        }
    }

    // Takes one consumable from the slot and returns its effects.
    public List<string> Consume(int slotId)
    {
        var item = FindItemInInventoryBySlotId(slotId);
        if (item == null || item.itemCat != "Consumable") return new List<string>();
        var effects = new List<string>(item.consumeEffects);
        Take(item, 1);
        return effects;
    }

    private int Take(UI_Item item, int amount)
    {
        var taken = Math.Min(amount, item.itemAmount);
        if (taken == item.itemAmount) Discard(item.gameObject);
        else item.SetAmount(item.itemAmount - taken);
        return taken;
    }

    public bool IsCraftAvailable(UI_Item item)
    {
        for (int i = 0; i < item.resourcesID.Length; i++)
        {
            if (GetInventoryItemAmount(item.resourcesID[i]) < item.resourcesAmount[i]) return false;
        }
        return true;
    }

    // Takes the item's resources from the inventory and adds a new copy of the item.
    public void PrepareCraftItem(UI_Item item)
    {
        for (int i = 0; i < item.resourcesID.Length; i++)
        {
            var left = item.resourcesAmount[i];
            foreach (var resource in InventoryItems().Where(r => r.itemID == item.resourcesID[i]).ToList())
            {
                if (left == 0) break;
                left -= Take(resource, left);
            }
        }
        PickupItem(Instantiate(item.gameObject), true);
    }

    // Shows copies of the inventory's items in other slots (e.g. the loot screen's inventory side).
    public void UpdateInventoryInternal(List<GameObject> slots)
    {
        foreach (var go in slots)
        {
            var slot = go.GetComponentInChildren<UI_Slot>(true);
            slot.ShowCopy(SlotById(slot.slotID).Item);
        }
    }

    // Moves the item of one slot onto another (swapping with the one there), raising the add-on's
    // events for equipment and container slots.
    public void Move(UI_Slot from, UI_Slot to)
    {
        var item = from == null ? null : from.Get();
        var other = to.Get();
        if (item == null || from == to || !to.Accepts(item) || (other != null && !from.Accepts(other))) return;
        if (from is UI_EquipSlot) EventManager.OnRemoved_EquipmentUiSlot?.Invoke(from.slotID);
        if (other != null && to is UI_EquipSlot) EventManager.OnRemoved_EquipmentUiSlot?.Invoke(to.slotID);
        from.Set(other);
        to.Set(item);
        if (to is UI_EquipSlot) EventManager.OnChanged_EquipmentUiSlot?.Invoke(item);
        if (other != null && from is UI_EquipSlot) EventManager.OnChanged_EquipmentUiSlot?.Invoke(other);
        if (from is UI_ContainerSlot != to is UI_ContainerSlot) EventManager.OnChanged_ContainerUiSlot?.Invoke();
    }

    public Dictionary<string, object> Serialize()
    {
        return new Dictionary<string, object> { { "inventory", Write(_slots) }, { "equipment", Write(uiPlayerEquipment.slots) } };
    }

    // One "slotID,itemID,amount,durability" entry per filled slot, joined by ';'.
    private static string Write(UI_Slot[] slots)
    {
        return string.Join(";", slots.Where(slot => slot.Item != null)
            .Select(slot => $"{slot.slotID},{slot.Item.itemID},{slot.Item.itemAmount},{slot.Item.durability}"));
    }

    public List<UI_Item> Restore(UI_Slot[] slots, string data)
    {
        var items = new List<UI_Item>();
        foreach (var entry in data.Split(';', StringSplitOptions.RemoveEmptyEntries))
        {
            var values = Array.ConvertAll(entry.Split(','), int.Parse);
            var item = Instantiate(FindItem(values[1]).gameObject).GetComponent<UI_Item>();
            item.itemAmount = values[2];
            item.durability = values[3];
            slots[values[0]].Set(item);
            items.Add(item);
        }
        return items;
    }
}
