/*
 * Controls one footballer's physics and animation. Move, Jump and Push act on its Rigidbody2D.
 * Kick starts a high or low kick animation, may stun an opponent stored in collidingEnemy, and
 * kicks the ball if one was registered through SetBallColider. The side is fixed at Start from the
 * x position and mirrors kicks and animation speed for the away player. Stun zeroes speed and jump
 * height for a set time, and a repeating check mutes footsteps unless the player is grounded and
 * running.
 */
using UnityEngine;
using UnityEngine.UI;
using Spine;
using Spine.Unity;

public class FootballPlayer : MonoBehaviour
{
    public float kickStrength;
    public float movementSpeed;
    public float jumpHeight;
    public bool moveAvailable;
    public HeadCollider headCollider;
    public ShoeCollider shoeCollider;

    public KickingState kickingState;

    private GameObject collidingBall;
    public FootballPlayer collidingEnemy;

    [SerializeField]
    private AudioSource stepsSound;

    public bool goalScored;

    private PlayerSide startingSide;


    public SkeletonMecanim skeletonMecanim;
    public Animator animator;

    private Collider2D playerCollider;
    private Rigidbody2D rigidBody;

    public float highX;
    public float highY;
    public float lowX;
    public float lowY;

    public bool kickBallAvailable = true;
    public bool canStun { get; set; }

    /// <summary>
    /// Stun zeroes both values, so this also reads true if they were set to zero elsewhere, such as
    /// through the debug settings.
    /// </summary>
    public bool IsStunned => movementSpeed == 0 && jumpHeight == 0;

    void Start()
    {
        rigidBody = GetComponent<Rigidbody2D>();
        canStun = true;
        playerCollider = GetComponent<CapsuleCollider2D>();

        // A player left of x = 0 is HOME, otherwise AWAY; nothing here changes it after Start.
        startingSide = transform.position.x < 0 ? PlayerSide.HOME : PlayerSide.AWAY;

        if (stepsSound != null)
        {
            stepsSound.volume = PlayerData.GetData().effectsVolume;
            stepsSound.Play();
            // Runs every 0.2 s, starting after 0.2 s; the sound keeps playing and is only muted or
            // unmuted.
            InvokeRepeating("CheckForSteps", 0.2f, 0.2f);
        }
    }

    public Rigidbody2D GetRigidBody()
    {
        return rigidBody;
    }

    public PlayerSide GetStartingSide()
    {
        return startingSide;
    }

    void Update()
    {
    }

    public void SetBallColider(GameObject ball)
    {
        collidingBall = ball;
    }

    private void CheckForSteps()
    {
        // Unmuted only when grounded and when horizontal speed exceeds 1 unit per second in either
        // direction.
        if (IsGrounded() && Mathf.Abs(rigidBody.velocity.x) > 1)
        {
            stepsSound.mute = false;
        }
        else
        {
            stepsSound.mute = true;
        }
    }

    public void StopPlayer()
    {
        moveAvailable = false;
        rigidBody.velocity = Vector3.zero;
    }

    public void ReleasePlayer()
    {
        moveAvailable = true;
    }

    public void KickBall()
    {
        KickBall(kickingState);
    }  

    private void KickBall(KickingState kickingType)
    {
        Debug.Log("KICKING");
        headCollider.LockHeading(0f);

        SoundBoard.PlaySoundEffect((SoundEffect)UnityEngine.Random.Range((int)SoundEffect.KICK_1, (int)SoundEffect.KICK_7));

        // Needs collidingBall to be set; Kick only calls this when it is not null.
        Ball ball = collidingBall.GetComponent<Ball>();

        Vector2 direction;

        if (kickingType == KickingState.HIGH_KICK)
        {
            direction = new Vector2(highX, highY);
        }
        else
        {
            direction = new Vector2(lowX, lowY);
        }

        if (startingSide == PlayerSide.AWAY)
        {
            // For AWAY the x component is mirrored, so the two sides kick in opposite horizontal
            // directions.
            direction.x = -direction.x;
        }

        // This negation and the one in the PushBall call cancel, so the ball moves along the
        // configured vector. For example, a low vector of (2, 3) becomes (-2, 3) for AWAY.
        direction = -direction;

        Debug.Log(string.Format("<color=red>PRESIEL SOM</color>  {0}", kickingState));

        ball.PushBall(-direction, kickingType == KickingState.HIGH_KICK ? kickStrength : kickStrength);
    }

    public void StunEnemy()
    { 
        Debug.Log("Stunning "  +  shoeCollider.stunX);
        canStun = false;
        // Stun runs before the push, and Push clears velocity first, so the enemy leaves with only
        // the shoe's stun impulse.
        collidingEnemy.Stun(0.7f);
        collidingEnemy.Push(new Vector3(shoeCollider.stunX, shoeCollider.stunY), 1f, 1f);
    }

    internal void CancelMove()
    {
        animator.SetFloat("Speed", 0);
        animator.SetBool("MoveActive", false);
    }

    public void Kick(KickingState kickType)
    {
        // A kick in progress blocks new ones until the delayed reset sets kickingState back to
        // NONE.
        if (kickingState != KickingState.NONE) return;

        // The default float of the animator's second parameter scales the reset delay below.
        float shootingSpeed = animator.GetParameter(1).defaultFloat;

        // Random.Range with ints excludes the upper bound, so the +1 lets HEADER_2 be picked.
        SoundBoard.PlaySoundEffect((SoundEffect)UnityEngine.Random.Range((int)SoundEffect.HEADER_1, (int)SoundEffect.HEADER_2 + 1));

        animator.SetTrigger(kickType == KickingState.HIGH_KICK ? "HighKick" : "LowKick");
        kickingState = kickType;


        float shoeTime = kickType == KickingState.LOW_KICK ? 0.73f : 0.9f;

        if (collidingEnemy != null && canStun)
        {
           
            StunEnemy();
        }

        // Stunning is re-enabled after the shoe cooldown even when this kick stunned no one.
        LeanTween.delayedCall(shoeCollider.stunCooldown, () =>
        {
            canStun = true;
        });

        // Example: a low kick at speed 1 resets after 0.73 / 2 = 0.365 s, and a high kick after
        // 0.45 s.
        LeanTween.delayedCall(shoeTime / 2 / shootingSpeed, () =>
        {
            kickingState = KickingState.NONE;
            kickBallAvailable = true;
            Debug.Log("---------- kicnking availabla gain-------");
        });

        // The ball is kicked at most once per kick, because kickBallAvailable stays false until
        // the reset above.
        if (collidingBall != null && kickBallAvailable)
        {
            kickBallAvailable = false;
            KickBall(kickType);
        }




    }

    public void HighKick()
    {
        Kick(KickingState.HIGH_KICK);
    }

    public void LowKick()
    {
        Kick(KickingState.LOW_KICK);
    }

    public void Jump(Vector2 direction)
    {
        if (!moveAvailable)
            return;

        int random = UnityEngine.Random.Range(0, 2);
        // Adds 0 or 1 to pick one of the two grass jump sounds.
        SoundBoard.PlaySoundEffect(SoundEffect.GRASS_JUMP_1 + random);

        animator.SetTrigger("Jump");

        direction.x = direction.x * movementSpeed;
        direction.y = direction.y * jumpHeight;

        // Vertical speed is cleared so the jump impulse does not depend on how fast the player was
        // rising or falling.
        rigidBody.velocity = new Vector2(rigidBody.velocity.x, 0);
        rigidBody.AddForce(direction, ForceMode2D.Impulse);
        // Drag is set to 0.5 and stays at that value afterwards.
        rigidBody.drag = 0.5f;
    }
    public void Jump()
    {
        if (IsGrounded())
        {
            Jump(Vector2.up);
        }
    }

    public void Push(Vector2 direction, float strength_X, float strength_Y)
    {
        direction.x = direction.x * strength_X;
        direction.y = direction.y * strength_Y;

        rigidBody.velocity = new Vector2(0, 0);
        rigidBody.drag = 0.5f;
        rigidBody.AddForce(direction, ForceMode2D.Impulse);
    }

    public void Stun(float duration)
    {
        // Stops a second stun from saving the zeroed values as the originals, which would leave
        // the player unable to move.
        if (IsStunned)
            return;

        float originalSpeed = movementSpeed;
        float originalHeight = jumpHeight;

        moveAvailable = false;
        movementSpeed = 0;
        jumpHeight = 0;
        rigidBody.velocity = Vector2.zero;
        LeanTween.delayedCall(duration, () =>
        {
            // If a goal was scored, movement stays disabled when the stun ends; the flag is then
            // cleared.
            if(!goalScored)
                moveAvailable = true;

            movementSpeed = originalSpeed;
            jumpHeight = originalHeight;
            goalScored = false;
        });
    }

    public void Move(Vector2 direction)
    {
        if (!moveAvailable)
            return;

        rigidBody.velocity = new Vector2(direction.x * movementSpeed, rigidBody.velocity.y);

        // Speed is mirrored for AWAY so moving forward gives the animator a positive value on both
        // sides.
        animator.SetFloat("Speed", startingSide == PlayerSide.HOME ? rigidBody.velocity.x : -rigidBody.velocity.x);
        animator.SetBool("MoveActive", true);
    }

    public bool IsGrounded()
    {
        float extraHeight = 0.01f;

        // The ray starts 0.01 below the collider's bottom edge so it does not hit the player's own
        // collider, and it reaches 0.05 further down.
        Vector2 position = new Vector2(playerCollider.bounds.center.x, playerCollider.bounds.center.y - playerCollider.bounds.extents.y - extraHeight);

        RaycastHit2D raycastHit = Physics2D.Raycast(position, Vector2.down, 0.05f);


        // Standing on a barrier, on the ball or on another player all count as grounded.
        bool hit = raycastHit.collider != null && (raycastHit.collider.tag == "Barrier" || raycastHit.collider.tag == "Ball" || raycastHit.collider.tag == "Player");

        Color rayColor;
        if (hit)
        {
            rayColor = Color.green;
        }
        else
        {
            rayColor = Color.red;
        }

        Debug.DrawRay(position, Vector2.down, rayColor, 1.5f);

        return hit;
    }

    public void UseAbility()
    {
        animator.SetTrigger("SkillCast");
    }
}
