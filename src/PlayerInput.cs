/*
 * Feeds keyboard and virtual-stick input into a PlayerEngine across Unity's update loop. Start
 * initialises the engine, Update runs the motor and animator, FixedUpdate applies air control and
 * refreshes the camera-relative direction, and LateUpdate reads input. Movement, sprint and jump
 * reach the engine only when isMine is set and movement is not locked; the target direction is
 * refreshed either way.
 */
using UnityEngine;

public class PlayerInput : MonoBehaviour {

    public bool isMine;
    public PlayerEngine playerEngine;

    [Header("Default Inputs")]
    public string horizontalInput = "Horizontal";
    public string verticallInput = "Vertical";
    public KeyCode jumpInput = KeyCode.Space;
    public KeyCode sprintInput = KeyCode.LeftShift;
    protected virtual void Start() {
        CharacterInit();
    }

    protected virtual void CharacterInit() {
        playerEngine.Init();
    }

    protected virtual void LateUpdate() {
        InputHandle(); // update the input methods
    }

    protected virtual void FixedUpdate() {
        playerEngine.AirControl();//air control
        // The direction is also refreshed in InputHandle, so it is updated on both the physics and
        // the frame loop.
        playerEngine.UpdateTargetDirection(Camera.main.transform);
    }

    protected virtual void Update()
    {
        //handle the controller locomotions
        playerEngine.UpdateMotor();
        playerEngine.playerAnimator.Update(); // update animator movement values                  
    }
    // Movement and cameraStates Actions
    protected virtual void InputHandle() {
        playerEngine.UpdateTargetDirection(Camera.main.transform);
        if (!isMine)
            return;
        if (!playerEngine.lockMovement) {
            MoveCharacter();
            SprintInput();
            JumpInput();
        }
    }

    protected virtual void MoveCharacter() {
        // Axes come from the CnControls input manager, while sprint and jump use UnityEngine.Input
        // keys.
        playerEngine.input.x = CnControls.CnInputManager.GetAxis(horizontalInput);
        playerEngine.input.y = CnControls.CnInputManager.GetAxis(verticallInput);
    }
    
    protected virtual void StrafeInput()
    {     
    }
    
    protected virtual void SprintInput() {
        // Only press and release frames are handled, so sprinting stays on for as long as the key
        // is held.
        if (Input.GetKeyDown(sprintInput)) {
            playerEngine.playerLocomotion.Sprint(true);
        }
        else if (Input.GetKeyUp(sprintInput)) {
            playerEngine.playerLocomotion.Sprint(false);
        }
    }

    protected virtual void JumpInput() {
        if (Input.GetKeyDown(jumpInput)) {
            playerEngine.playerLocomotion.Jump();
        }
    }
}
