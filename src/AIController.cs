/*
 * Drives a FootballPlayer in response to a Ball without player input. Init must run before Start,
 * because Start reads the ball's transform; Init also switches play on. Update picks a movement
 * action at most once per movementRespondDelay seconds and invokes the current choice every frame,
 * then jumps or kicks based on where the ball is. Two coroutines run alongside it: CheckPosition
 * jumps when a moving, grounded player has not moved, and ConsiderAbility now and then fires a
 * random unused ability.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;


public class AIController : MonoBehaviour
{
    [SerializeField] public float movementRespondDelay = 0.5f;
    [SerializeField] float jumpDelay = 0.25f;
    private FootballPlayer footballPlayer;
    private bool AIPlaying;
    private UnityAction MovementAction;
    private bool canRespond = true;
    private int forwardModifier = 1;
    private int backwardModifier;
    /// <summary>
    /// Ability slots supplied by Init; a used slot is set to null, so each ability fires at most
    /// once.
    /// </summary>
    private IAbility[] chargedAbilities;


    /// <summary>
    /// HOME's own half is x &lt; 0 and any other side's is x &gt; 0, so at exactly x = 0 neither
    /// side counts as being on its friendly half.
    /// </summary>
    bool isOnFriendlyHalf
    {
        get
        {
            if (footballPlayer.GetStartingSide() != PlayerSide.HOME) return transform.position.x > (0);
            return transform.position.x < (0);
        }
    }


    Vector2 forwardVector
    {
        get
        {
            if (footballPlayer.GetStartingSide() == PlayerSide.AWAY) return Vector2.left;
            return Vector2.right;
        }
    }



    void Start()
    {
        footballPlayer = GetComponent<FootballPlayer>();
        // HOME gets 1 and any other side gets -1; backwardModifier always holds the opposite sign.
        forwardModifier = footballPlayer.GetStartingSide() == PlayerSide.HOME ? 1 : -1;
        backwardModifier = -forwardModifier;
        ball = ballTransform.GetComponent<Ball>();


        StartCoroutine("CheckPosition");
        StartCoroutine("ConsiderAbility");
    }

    public void Init(Ball ball, IAbility[] abilities)
    {
        ballTransform = ball.transform;
        AIPlaying = true;
        this.chargedAbilities = abilities;
    }
    public bool ToggleController()
    {
        AIPlaying = !AIPlaying;
        return AIPlaying;
    }

    float GetForwardDistance(float distance)
    {
        return distance * forwardModifier;
    }

    float GetBackwardDistance(float distance)
    {
        return distance * backwardModifier;
    }

    public void UseRandomAbility()
    {
        List<int> indexes = new List<int>();
        int i = 0;
        // Collects the indices of non-null slots. For [A, null, B] the indexes are [0, 2], and the
        // integer Random.Range(0, 2) returns 0 or 1, which picks slot 0 or slot 2.
        foreach (var ability in chargedAbilities)
        {
            if(ability != null)
            {
                indexes.Add(i);
            }
            i++;
        }

        if(indexes.Count == 0)
        {
            StopCoroutine(ConsiderAbility());
            return;
        }
        int index = indexes[UnityEngine.Random.Range(0,indexes.Count)];

        chargedAbilities[index].Use();
        chargedAbilities[index] = null;
    }

    IEnumerator ConsiderAbility()
    {
        
        while (true)
        {
            // The integer overload waits a whole number of seconds, from 5 to 9.
            yield return new WaitForSeconds(UnityEngine.Random.Range(5, 10));
            Debug.Log("Thinking" + string.Format(" AIPlaying: {0}   ballTransform {1}", AIPlaying,ballTransform));
            Debug.Log(AIPlaying);
            if (!AIPlaying) continue;

            if (footballPlayer.moveAvailable)
            {         
                // A value from 0 to 99 that is below 25 gives a 25% chance per check, and the
                // check runs only while the player's move is available.
                if (Random.Range(0, 100) < 25)
                {
                    UseRandomAbility();
                }
            }



        }
    }

    void Update()
    {
        if (ballTransform == null || !AIPlaying) return;
        if (canRespond)
        {
            // The flag stays closed until LeanTween reopens it after movementRespondDelay. The
            // decision tree below therefore runs once per delay, and MovementAction keeps the last
            // choice in between.
            canRespond = false;
            LeanTween.delayedCall(gameObject, movementRespondDelay, () =>
            {
                canRespond = true;

            });
            
                        
            if (IsBallBehind())
            {
                MovementAction = MoveBack;
            }
            else if (isBallInFront() && ball.IsStopped())
            {



                if (IsBallAbovePlayer() && DistanceToBall() < 5)
                {
                    MovementAction = MoveBack;
                }
                else
                {
                    // x runs from 0 to 9: 8 and 9 back off (20%), 6 and 7 advance (20%), and 0 to
                    // 5 stay idle (60%).
                    var x = UnityEngine.Random.Range(0, 10);
                    if (x >= 8)
                    {
                        MovementAction = MoveBack;
                    }
                    else if (x > 5)
                    {
                        MovementAction = MoveForward;

                    }
                    else
                    {
                        MovementAction = Idle;
                    }

                }

            }
            else if (isBallInFront() && DistanceToBall() > 7 && ballTransform.position.y > 2f && !isOnFriendlyHalf)
            {
                // A high ball more than 7 units ahead makes the player retreat in the opposing
                // half and wait on the friendly half.
                MovementAction = MoveBack;
            }
            else if (isBallInFront() && DistanceToBall() > 7 && ballTransform.position.y > 2f && isOnFriendlyHalf)
            {
                MovementAction = Idle;
            }
            else if (isBallInFront(0.9f) && ballTransform.position.y > transform.position.y - 1f)
            {
                MovementAction = MoveForward;
            }
            else
            {
                MovementAction = Idle;
            }
        }
        MovementAction.Invoke();



        // Jumps when the ball is more than 2 units higher and no more than 3 away.
        if (IsBallAbovePlayer())
        {
            if (footballPlayer.IsGrounded() && DistanceToBall() < 3)
            {
                Jump();
            }
        }

        if (isBallInFront() && DistanceToBall() < 1.2f)
        {
            // While a kick is under way, this returns out of Update.
            if (footballPlayer.kickingState != KickingState.NONE) return;
            Kick();
        }


    }

    float DistanceToBall()
    {
        return Vector2.Distance(ballTransform.position, transform.position);
    }

    /// <summary>
    /// Behind means a lower x for HOME and a higher x for any other side. requiredDistance is
    /// compared with the full 2D distance, not the x gap.
    /// </summary>
    private bool IsBallBehind(float requiredDistance = 0)
    {
        var side = footballPlayer.GetStartingSide();
        var distance = Vector2.Distance(ballTransform.position, transform.position);
        if (side == PlayerSide.HOME)
        {
            return ballTransform.position.x < transform.position.x && distance > requiredDistance;
        }
        else
        {
            return ballTransform.position.x > transform.position.x && distance > requiredDistance;
        }
    }

    /// <summary>
    /// This is the negation of IsBallBehind, so a ball that is behind but within requiredDistance
    /// also counts as in front. With 0.9, a ball 0.5 behind passes.
    /// </summary>
    private bool isBallInFront(float requiredDistance = 0)
    {
        return !IsBallBehind(requiredDistance);
    }

    void Idle()
    {

    }

    void JumpOverBall()
    {

    }

    bool IsBallAbovePlayer()
    {
        return ballTransform.position.y - 2 > transform.position.y;
    }

    void MoveForward()
    {
        footballPlayer.Move(forwardVector);
    }

    void MoveBack()
    {
        footballPlayer.Move(forwardVector* -1);

        if (footballPlayer.IsGrounded() && this.IsBallBehind() && DistanceToBall() < 2
            && !IsBallAbovePlayer())
        {
            Jump();
        }

        // Zero velocity while grounded is treated as being stuck, so the player jumps.
        if (footballPlayer.GetRigidBody().velocity == Vector2.zero && footballPlayer.IsGrounded())
        {
            Jump();
        }
    }
    void Jump()
    {
        footballPlayer.Jump(Vector2.up);
    }

    Vector2 lastPosition;
    Transform ballTransform;
    Ball ball;


    IEnumerator CheckPosition()
    {

        while (true)
        {
            yield return new WaitForSeconds(0.25f);
            // Delegate equality compares method and target, so this matches the method groups
            // assigned in Update.
            if (MovementAction == MoveBack || MovementAction == MoveForward)
            {
                if ((Vector2)transform.position == lastPosition && footballPlayer.IsGrounded())
                {
                    Jump();
                }
            }
            lastPosition = transform.position;
        }
    }

    void Kick()
    {
        // Range(0, 2) returns 0 or 1, which gives each kick type even odds.
        if (UnityEngine.Random.Range(0, 2) == 1) footballPlayer.HighKick();
        else footballPlayer.LowKick();
    }
}
