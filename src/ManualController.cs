/*
 * Drives the attached FootballPlayer from the keyboard each frame, using W, A and D with Space and
 * V, or the arrow keys with keypad 6 and 3 when WSAD_Controller is false.
 */
using UnityEngine;

/// <summary>
/// Script that moves with controlled character with keyboard
/// </summary>
public class ManualController : MonoBehaviour
{
    private float speed;
    private float jump;
    private float moveVelocity;
    public FootballPlayer controlledCharacter;
    public Rigidbody2D rb;

    /// <summary>
    /// Chooses which key map Update reads.
    /// </summary>
    public bool WSAD_Controller = true;
    private bool isGrounded = true;

    void Start()
    {
        rb = GetComponent<Rigidbody2D>();
        controlledCharacter = GetComponent<FootballPlayer>();
        speed = controlledCharacter.movementSpeed;
        jump = controlledCharacter.jumpHeight;
        rb = GetComponent<Rigidbody2D>();
    }

    void Update()
    {
        if (WSAD_Controller)
        {
            // A stunned character ignores all input for that frame.
            if (controlledCharacter.IsStunned)
                return;
            // The jump uses GetKeyDown and needs the character to be grounded, so holding the key
            // does not repeat the jump.
            if (Input.GetKeyDown(KeyCode.W) && controlledCharacter.IsGrounded())
            {
                controlledCharacter.Jump(Vector2.up);
            }

            moveVelocity = 0;
            // Movement uses GetKey, so it repeats every frame while the key is held; holding both
            // keys calls Move in both directions in the same frame.
            if (Input.GetKey(KeyCode.A))
            {
                controlledCharacter.Move(Vector2.left);
            }

            if (Input.GetKey(KeyCode.D))
            {
                controlledCharacter.Move(Vector2.right);
            }

            // Space kicks high and V kicks low.
            if (Input.GetKeyDown(KeyCode.Space))
            {
                controlledCharacter.Kick(KickingState.HIGH_KICK);
            }

            if (Input.GetKeyDown(KeyCode.V))
            {
                controlledCharacter.Kick(KickingState.LOW_KICK);
            }
        }
        else
        {
            if (controlledCharacter.IsStunned)
                return;
            // The same logic as above on the arrow keys; keypad 6 kicks high and keypad 3 kicks
            // low.
            if (Input.GetKeyDown(KeyCode.UpArrow) && controlledCharacter.IsGrounded())
            {
                controlledCharacter.Jump(Vector2.up);
            }

            moveVelocity = 0;
            if (Input.GetKey(KeyCode.LeftArrow))
            {
                controlledCharacter.Move(Vector2.left);
            }

            if (Input.GetKey(KeyCode.RightArrow))
            {
                controlledCharacter.Move(Vector2.right);
            }

            if (Input.GetKeyDown(KeyCode.Keypad6))
            {
                controlledCharacter.Kick(KickingState.HIGH_KICK);
            }

            if (Input.GetKeyDown(KeyCode.Keypad3))
            {
                controlledCharacter.Kick(KickingState.LOW_KICK);
            }
        }
    }
}
