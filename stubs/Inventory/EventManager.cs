// Plain stand-in for the inventory add-on: its static events raised when an item enters or leaves
// an equipment slot and when an item moves between a container slot and the inventory.
using System;

public static class EventManager
{
    public static Action<UI_Item> OnChanged_EquipmentUiSlot;
    public static Action<int> OnRemoved_EquipmentUiSlot;
    public static Action OnChanged_ContainerUiSlot;
}
