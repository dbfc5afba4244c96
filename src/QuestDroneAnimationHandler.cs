/*
 * Caches the Animator on this object and drives the drone's animation through layer weights and
 * parameters. An attack fires a trigger and raises the "Attack" layer to full weight, while
 * stopping or dying drops that layer back to zero.
 */
using UnityEngine;

public class QuestDroneAnimationHandler : MonoBehaviour
{
    Animator _animator;

    [HideInInspector]
    public int rootLocomotionLayer;
    [HideInInspector]
    public int attackLayer;

    public Animator Animator
    {
        get { return _animator; }
    }

    private void Awake()
    {
        _animator = GetComponent<Animator>();
        // GetLayerIndex returns -1 when the controller has no layer by that name.
        rootLocomotionLayer = _animator.GetLayerIndex("RootLocomotion");
        attackLayer = _animator.GetLayerIndex("Attack");
    }

    public void PlayAttack()
    {
        _animator.SetTrigger("CanAttack");
        _animator.SetLayerWeight(attackLayer, 1);
    }

    public void StopAttack()
    {
        _animator.SetLayerWeight(attackLayer, 0);
    }

    public void PlayDeath()
    {
        _animator.SetLayerWeight(attackLayer, 0);
        _animator.SetBool("IsDead", true);
    }
}
