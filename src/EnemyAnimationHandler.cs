/*
 * Wraps the Animator on the same GameObject. Awake caches it along with the indices of its
 * RootLocomotion and Attack layers, so Awake must run before any other call. The attack and death
 * calls set a trigger or a bool and switch the Attack layer's weight between 1 and 0.
 */
using UnityEngine;

public class EnemyAnimationHandler : MonoBehaviour
{
    
    private Animator _animator;
    public Animator Animator
    {
        get => _animator;
    }
    
    [HideInInspector] public int rootLocomotionLayer;
    [HideInInspector] public int attackLayer;

    private void Awake()
    {
        _animator = GetComponent<Animator>();
        
        rootLocomotionLayer = _animator.GetLayerIndex("RootLocomotion");
        attackLayer = _animator.GetLayerIndex("Attack");
    }

    public void PlayAttack()
    {
        _animator.SetTrigger("CanAttack");
        _animator.SetLayerWeight(attackLayer, 1f);
    }

    public void StopAttack()
    {
        _animator.SetLayerWeight(attackLayer, 0f);
    }

    public void PlayDeath()
    {
        _animator.SetLayerWeight(attackLayer, 0f);
        _animator.SetBool("IsDead", true);
    }
}
