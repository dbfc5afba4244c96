/*
 * Drives the player's child Animator from gameplay calls. Awake caches the Animator and its
 * "Weapon" and "Tool" layer indexes. Each Prepare method stores the equipment id in an integer
 * parameter and weights exactly one of those layers fully. The Play methods only fire named
 * triggers.
 */
using UnityEngine;

/// <summary>
/// Plays the player's action animations. Prepare sets which held item the weapon or tool layer
/// shows; the Play methods fire the action triggers.
/// </summary>
public class PlayerAnimationHandler : MonoBehaviour
{
    private Animator _animator;
    private int _weaponLayer;
    private int _toolLayer;

    private void Awake()
    {
        _animator = GetComponentInChildren<Animator>();
        _weaponLayer = _animator.GetLayerIndex("Weapon");
        _toolLayer = _animator.GetLayerIndex("Tool");
    }

    public void PrepareWeapon(int equipmentId)
    {
        _animator.SetInteger("EquipmentID", equipmentId);
        // The tool layer is zeroed so its pose does not blend over the weapon layer's pose.
        _animator.SetLayerWeight(_toolLayer, 0f);
        _animator.SetLayerWeight(_weaponLayer, 1f);
    }

    public void PrepareLoot(int equipmentId)
    {
        _animator.SetInteger("EquipmentID", equipmentId);
        // This mirrors PrepareWeapon, with the layers swapped.
        _animator.SetLayerWeight(_weaponLayer, 0f);
        _animator.SetLayerWeight(_toolLayer, 1f);
    }

    public void PlayLoot()
    {
        _animator.SetTrigger("Loot");
    }

    public void PlayHandWorkLoot()
    {
        _animator.SetTrigger("HandWorkLoot");
    }

    public void PlayInteraction()
    {
        _animator.SetTrigger("Interaction");
    }

    public void PlayShoot()
    {
        _animator.SetTrigger("Shoot");
    }

    public void PlayMelee()
    {
        _animator.SetTrigger("Melee");
    }
}
