/*
 * Gives nestedItem to the inventory on OnZoneEnter, then returns this sack object to the object
 * pool.
 */
using Game.Managers;
using Garmerel.Utils.Optimizations;
using UnityEngine;

public class SackZoneHandler : MonoBehaviour
{
    public GameObject nestedItem;

    public void OnZoneEnter()
    {
        GameUIManager.Instance.UiInventory.PickupItem(nestedItem, true);
        ObjectPool.Recycle(gameObject);
    }

    public void OnZoneExit()
    {
    }
}
