// Plain stand-in for the inventory add-on: a loot container's slots. The items are kept under the
// container's own object; the open popup's UI_ContainerSlots show copies of them.
using System.Collections.Generic;
using UnityEngine;

public class UI_Container : MonoBehaviour
{
    public List<GameObject> containerSlots = new List<GameObject>();
    private UI_ContainerSlot[] _slots = new UI_ContainerSlot[0];

    public void Initialize(GameObject root)
    {
        _slots = UI_Inventory.Number<UI_ContainerSlot>(root);
        containerSlots = new List<GameObject>(new GameObject[_slots.Length]);
        foreach (var slot in _slots)
        {
            slot.ShowCopy(null);
        }
    }

    public bool PickupItem(GameObject item)
    {
        var index = containerSlots.IndexOf(null);
        if (index < 0) return false;
        SetSlot(index, item.GetComponent<UI_Item>());
        return true;
    }

    public void SetSlot(int index, UI_Item item)
    {
        containerSlots[index] = item == null ? null : item.gameObject;
        if (item != null)
        {
            item.transform.SetParent(transform, false);
        }
        _slots[index].ShowCopy(item);
    }

    // Empties every slot; items still held here (not taken) are destroyed.
    public void Reset()
    {
        for (int i = 0; i < containerSlots.Count; i++)
        {
            if (containerSlots[i] != null && containerSlots[i].transform.parent == transform)
            {
                UI_Inventory.Discard(containerSlots[i]);
            }
            SetSlot(i, null);
        }
    }

    public bool IsEmpty()
    {
        return containerSlots.TrueForAll(item => item == null);
    }
}
