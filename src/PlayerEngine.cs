/*
 * Init has to run before anything else: it fetches the Rigidbody and the child Animator, builds
 * the locomotion and animator helpers around this engine, and starts the player grounded. Each
 * frame the caller sets input and the flags, then calls UpdateTargetDirection with a camera
 * transform. That turns the input into a flat world direction, which UpdateMotor uses both to move
 * the player and to turn it. AirControl handles the vertical part through isJumping, jumpCounter,
 * isGrounded and the last recorded ground height. Speed reads the velocity that UpdateMotor last
 * wrote.
 */
using UnityEngine;

/// <summary>
/// Moves the player by its input relative to the camera, and runs the jump: up for jumpTimer
/// seconds, then down to the ground height it left from.
/// </summary>
public class PlayerEngine : MonoBehaviour
{
    public ELocomotionType locomotionType = ELocomotionType.OnlyFree;
    public float runningSpeed = 4f;
    public float sprintSpeed = 6f;
    public float jumpTimer = 0.3f;
    public float jumpSpeed = 4f;

    [HideInInspector] public Vector2 input;
    [HideInInspector] public bool lockMovement;
    [HideInInspector] public bool isSprinting;
    [HideInInspector] public bool isStrafing;
    [HideInInspector] public bool isGrounded;
    [HideInInspector] public bool isJumping;
    /// <summary>
    /// Seconds of rising left in the current jump. AirControl counts it down, but nothing here
    /// fills it, so the caller must set it (normally to jumpTimer) when it sets isJumping.
    /// </summary>
    [HideInInspector] public float jumpCounter;

    [HideInInspector] public Rigidbody _rigidbody;
    [HideInInspector] public Animator animator;
    public PlayerLocomotion playerLocomotion;
    public PlayerAnimator playerAnimator;

    private Vector3 _targetDirection;
    private Vector3 _cameraForward = Vector3.forward;
    private float _groundHeight;

    public void Init()
    {
        _rigidbody = GetComponent<Rigidbody>();
        animator = GetComponentInChildren<Animator>();
        playerLocomotion = new PlayerLocomotion(this);
        playerAnimator = new PlayerAnimator(this);
        isGrounded = true;
    }

    public void UpdateTargetDirection(Transform referenceTransform)
    {
        var forward = referenceTransform.forward;
        forward.y = 0f;
        // Dropping y keeps movement on the horizontal plane. If the camera looks straight down,
        // the flattened vector is zero and normalized stays zero, so the player does not move.
        _cameraForward = forward.normalized;
        // This turns the flat forward 90 degrees clockwise about y. Forward (0,0,1) gives right
        // (1,0,0), and forward (1,0,0) gives right (0,0,-1).
        var right = new Vector3(_cameraForward.z, 0f, -_cameraForward.x);
        // Clamping keeps diagonal input from being faster. Input (1,1) would give a length of
        // about 1.414, and the clamp cuts it to 1.
        _targetDirection = Vector3.ClampMagnitude(right * input.x + _cameraForward * input.y, 1f);
    }

    public void UpdateMotor()
    {
        var speed = isSprinting ? sprintSpeed : runningSpeed;
        var velocity = _targetDirection * speed;
        transform.position += velocity * Time.deltaTime;
        // The velocity is also written to the Rigidbody, which is where the Speed property reads
        // it.
        _rigidbody.velocity = velocity;

        // Free movement faces where the player goes; strafing keeps facing the camera's way.
        var facing = isStrafing ? _cameraForward : _targetDirection;
        // This guard skips the turn when there is no direction, so the last facing is kept instead
        // of passing a zero vector to LookRotation.
        if (facing.sqrMagnitude > 0.0001f)
        {
            transform.rotation = Quaternion.LookRotation(facing);
        }
    }

    public void AirControl()
    {
        var position = transform.position;
        if (isJumping)
        {
            isGrounded = false;
            position.y += jumpSpeed * Time.deltaTime;
            jumpCounter -= Time.deltaTime;
            // The rise lasts about jumpTimer seconds at jumpSpeed. With 0.3 and 4, that is about
            // 1.2 units up before the fall starts.
            if (jumpCounter <= 0f) isJumping = false;
        }
        else if (!isGrounded)
        {
            // The fall is also at jumpSpeed and is clamped so it never goes below the height the
            // jump started from.
            position.y = Mathf.Max(_groundHeight, position.y - jumpSpeed * Time.deltaTime);
            isGrounded = position.y <= _groundHeight;
        }
        else
        {
            // While grounded, the current height is recorded every frame as the landing height.
            // The early return leaves the position untouched.
            _groundHeight = position.y;
            return;
        }

        transform.position = position;
    }

    public float Speed
    {
        get { return _rigidbody.velocity.magnitude; }
    }
}
