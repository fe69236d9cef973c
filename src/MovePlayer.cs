/*
 * Turns the on-screen joystick vector into FootballPlayer actions on each physics step. It jumps
 * when y is fully up and jumping is enabled, and otherwise moves the player horizontally. It calls
 * CancelMove once when the stick is released, the speed is zero or the player is stunned.
 */
using Spine;
using UnityEngine;

/// <summary>
/// Script that just moves controlled FootballPlayer according to the joystickVec
/// </summary>
public class MovePlayer : MonoBehaviour
{
    public MovementJoystick movementJoystick;
    /// <summary>
    /// Grounded here means the transform is below y = 0.1.
    /// </summary>
    public bool grounded => transform.position.y < 0.1f;

    private FootballPlayer controlledCharacter;
    /// <summary>
    /// Tracks whether Move ran on the last step, so CancelMove fires once per stop and not on every
    /// step.
    /// </summary>
    private bool isMoving;

    public bool joystickJump;

    public Skeleton skeleton;

    Rigidbody2D rb;

    void Start()
    {
        rb = GetComponent<Rigidbody2D>();
        controlledCharacter = GetComponent<FootballPlayer>();
    }

    private void FixedUpdate()
    {
        if (movementJoystick == null)
        {
            Debug.Log("joystick null");
            return;
        }

        // Only a y of exactly 1 jumps, for example a drag straight up, or a clamped drag past the
        // radius when MovementJoystick uses its distance-jump mode.
        if (movementJoystick.joystickVec.y == 1 && controlledCharacter.IsGrounded() && joystickJump)
        {
            movementJoystick.joystickVec.y = 1;
            Debug.Log(movementJoystick.joystick);
            controlledCharacter.Jump(movementJoystick.joystickVec);
            return;
        }

        if (movementJoystick.joystickVec == Vector2.zero || controlledCharacter.movementSpeed == 0)
        {
            if (isMoving)
            {
                controlledCharacter.CancelMove();
                isMoving = false;
            }

            return;
        }

        // Only the x part moves the player; vertical stick input does nothing here.
        var moveVec = new Vector2(movementJoystick.joystickVec.x, 0);

        if (controlledCharacter.IsStunned)
        {
            if (isMoving)
            {
                isMoving = false;
                controlledCharacter.CancelMove();
            }

            return;
        }

        isMoving = true;
        controlledCharacter.Move(moveVec);
    }
}
