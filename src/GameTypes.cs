/*
 * Shared enums and small interfaces declared outside any namespace: blueprint, building, console,
 * equipment, interaction, locomotion, mining and UI animation categories, plus contracts for
 * taking damage, tool hits, serializing to a dictionary and driving craft UI state.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// None is the first member, so it is the value (0) of any unset field of this type.
/// </summary>
public enum EBlueprintType
{
    None,
    Drainage,
    Smelter,
    Hand,
    Workbench,
    Fireplace,
    Cullman
}

public enum EBuildingType
{
    BlueprintCell,
    Foundation,
    Wall,
    Decor
}

public enum EConsoleType
{
    Log,
    Assert,
    Warning,
    Error,
    Exception
}

public enum EEquipmentHolder
{
    Head,
    Chest,
    Hands,
    Leggies,
    Feet
}

public enum EEquipmentType
{
    None,
    Weapon,
    Tool
}

/// <summary>
/// The same default rule applies here: an unset field reads as None.
/// </summary>
public enum EInteractionType
{
    None,

    OpenDoor,
    Hack,
    Loot,
    Craft,
    Build,
}

public enum ELocomotionType
{
    FreeWithStrafe,
    OnlyStrafe,
    OnlyFree
}

public enum EMiningType
{
    None,
    Axe,
    Pick,
    HandWork,
}

public enum EUIAnimationEffect
{
    None,
    SlideUp,
    SlideDown,
    SlideLeft,
    SlideRight,
    ZoomIn,
    ZoomOut,
    ZoomBack,
    SlideLeftToCenter,
    SlideRightToCenter,
}

public enum EUIAnimationType
{
    None,
    DoTween,
    Unity
}

public enum EUIType
{
    Popup,
    Panel,
    NavigationBar,
    Transition,
    Item
}

public interface IDamageable
{
    void TakeDamage(float damage);
}

public interface IMineable
{
    /// <summary>
    /// Takes an efficiency value alongside damage, unlike IDamageable, which takes damage alone.
    /// </summary>
    void TakeToolHit(float damage, float efficiency);
}

public interface ISerializableEntity
{
    Dictionary<string, object> Serialize();
}

public interface IUICraftable
{
    void UpdateCraftState(bool isAvailable);

    void RecalculateCraftResourcesContent(int itemsAmount);

    void SetCurrentToggledItem(UICraftItem item);

    UICraftItem[] UiCraftItems { get; }
    UICraftResourceItem[] UiCraftResourceItems { get; }
}
