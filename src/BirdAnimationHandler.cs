/*
 * Wraps the Animator on the same GameObject. Awake caches it and looks up the "RootLocomotion" and
 * "Attack" layer indices, so Awake must run before any other method here. The attack methods show
 * or hide the attack layer through its weight.
 */
using UnityEngine;

public class BirdAnimationHandler : MonoBehaviour
{
    [HideInInspector] public int rootLocomotionLayer;
    [HideInInspector] public int attackLayer;

    private Animator _animator;

    public Animator Animator
    {
        get { return _animator; }
    }

    private void Awake()
    {
        _animator = GetComponent<Animator>();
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
        // Zeroing the attack layer keeps an attack pose from layering over the death animation.
        _animator.SetLayerWeight(attackLayer, 0);
        _animator.SetBool("IsDead", true);
    }
}
