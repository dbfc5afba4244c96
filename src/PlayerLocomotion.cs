/*
 * Turns input requests into state changes on a shared PlayerEngine. It sets the sprint and strafe
 * flags and starts jumps, which load the jump timer and pick an animation by current speed.
 */
using UnityEngine;

public class PlayerLocomotion
{
    private readonly PlayerEngine _playerEngine;
    public PlayerLocomotion(PlayerEngine playerEngine)
    {
        _playerEngine = playerEngine;
    }

    public virtual void Sprint(bool value)
    {
            _playerEngine.isSprinting = value;
    }

    public virtual void Strafe()
    {
        // In OnlyFree locomotion, strafe requests are ignored and the flag keeps its value.
        if (_playerEngine.locomotionType == ELocomotionType.OnlyFree)
            return;
        _playerEngine.isStrafing = !_playerEngine.isStrafing;
    }

    public virtual void Jump()
    {
        bool jumpConditions = _playerEngine.isGrounded && !_playerEngine.isJumping;
        // A jump needs ground contact and no jump already in progress.
        if (!jumpConditions) return;
        // trigger jump behaviour
        _playerEngine.jumpCounter = _playerEngine.jumpTimer;
        _playerEngine.isJumping = true;
   
        // trigger jump animations            
        if(_playerEngine._rigidbody.velocity.magnitude < 1)
            _playerEngine.animator.CrossFadeInFixedTime("Jump",.1f);
        else
            _playerEngine.animator.CrossFadeInFixedTime("JumpMove",.2f);
    }
}
