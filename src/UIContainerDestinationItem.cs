/*
 * Exposes one serialized slot and stores the chest popup passed to SetRootController, giving the
 * popup a slot it can point items to.
 */
using UnityEngine;
using UnityEngine.UI;

using Garmerel.Utils;

/// <summary>
/// Только для обозначения куда складывать предметы.
/// </summary>
public class UIContainerDestinationItem : MonoBehaviour
{
    [SerializeField] private UI_Slot _uiSlot;
    private ChestPopup _chestPopup;

    public UI_Slot UISlot
    {
        get { return _uiSlot; }
    }

    public void SetRootController(ChestPopup rootController)
    {
        _chestPopup = rootController;
    }

}
