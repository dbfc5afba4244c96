// Plain stand-in for the inventory add-on: slots an item is dragged between. A plain UI_Slot is a
// view of the inventory slot with its id; equipment slots hold their item; container slots show
// their container's item. The dragged item is delivered by the engine's drag and drop handlers.
using Game.Managers;
using Garmerel.Utils.Optimizations;
using UnityEngine;
using UnityEngine.EventSystems;

public class UI_Slot : MonoBehaviour, IDragHandler, IEndDragHandler, IDropHandler
{
    public int slotID;
    protected UI_PlayerEquipment equipment;

    // The item object shown under this slot.
    public UI_Item Item => GetComponentInChildren<UI_Item>(true);

    public void Initialize(UI_PlayerEquipment playerEquipment)
    {
        equipment = playerEquipment;
    }

    public virtual UI_Item Get()
    {
        return equipment.inventory.SlotById(slotID).Item;
    }

    public virtual void Set(UI_Item item)
    {
        if (item != null)
        {
            Place(item, equipment.inventory.SlotById(slotID).transform);
        }
    }

    public virtual bool Accepts(UI_Item item)
    {
        return true;
    }

    protected static void Place(UI_Item item, Transform slot)
    {
        item.transform.SetParent(slot, false);
        item.transform.localPosition = Vector3.zero;
        item.gameObject.SetActive(true);
        item.name = item.name.Replace("(Clone)", string.Empty);
        item.SetAmount(item.itemAmount);
    }

    public void ShowCopy(UI_Item item)
    {
        var shown = Item;
        if (shown != null)
        {
            UI_Inventory.Discard(shown.gameObject);
        }
        if (item != null)
        {
            Place(Instantiate(item.gameObject).GetComponent<UI_Item>(), transform);
        }
    }

    public void OnDrag(PointerEventData eventData)
    {
        var item = Item;
        if (item != null)
        {
            item.transform.position = eventData.position;
        }
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        var item = Item;
        if (item != null)
        {
            item.transform.localPosition = Vector3.zero;
        }
    }

    public void OnDrop(PointerEventData eventData)
    {
        equipment.inventory.Move(eventData.pointerDrag.GetComponentInParent<UI_Slot>(), this);
    }

    // The item leaves the slot into a sack dropped two steps ahead of the player (out of its reach, so
    // walking into the sack picks the item up again), which holds it.
    public void DropItemToSack()
    {
        var item = Get();
        if (item == null) return;
        var game = GameManager.Instance;
        var player = equipment.inventory.player.transform;
        var sack = ObjectPool.Spawn(game.gameSettings.sackPoolItem.prefab, game.lootContainersParent,
            player.position + player.forward * 2f);
        item.transform.SetParent(sack.transform, false);
        sack.GetComponent<SackZoneHandler>().nestedItem = item.gameObject;
    }
}

public class UI_EquipSlot : UI_Slot
{
    public string equipmentCat;

    public override UI_Item Get()
    {
        return Item;
    }

    public override void Set(UI_Item item)
    {
        if (item != null)
        {
            Place(item, transform);
        }
    }

    public override bool Accepts(UI_Item item)
    {
        return item.equipmentCat == equipmentCat;
    }
}

public class UI_ContainerSlot : UI_Slot
{
    private UI_Container _container;

    public void Initialize(GameObject container, UI_PlayerEquipment playerEquipment)
    {
        _container = container.GetComponent<UI_Container>();
        Initialize(playerEquipment);
    }

    public override UI_Item Get()
    {
        var item = _container.containerSlots[slotID];
        return item == null ? null : item.GetComponent<UI_Item>();
    }

    public override void Set(UI_Item item)
    {
        _container.SetSlot(slotID, item);
    }
}
