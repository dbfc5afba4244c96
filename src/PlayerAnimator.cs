using UnityEngine;

/// <summary>
/// Plain helper that copies the PlayerEngine's movement state to its animator parameters.
/// </summary>
public class PlayerAnimator
{
    private readonly PlayerEngine _playerEngine;

    public PlayerAnimator(PlayerEngine playerEngine)
    {
        _playerEngine = playerEngine;
    }

    public virtual void Update()
    {
        var animator = _playerEngine.animator;
        animator.SetFloat("InputMagnitude", _playerEngine.Speed);
        animator.SetBool("IsGrounded", _playerEngine.isGrounded);
        animator.SetBool("IsSprinting", _playerEngine.isSprinting);
        animator.SetBool("IsStrafing", _playerEngine.isStrafing);
    }
}
