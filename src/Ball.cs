/*
 * Keeps the ball's physics body in play. It respawns above the pitch when the ball falls below y =
 * -1 or R is pressed. It can be frozen and released through rigidbody constraints. Kicks arrive
 * through PushBall, which adds an impulse or sets the velocity depending on forcePush, then raises
 * OnBallKicked.
 */
using UnityEngine;
using Spine;
using UnityEngine.Events;

public class Ball : MonoBehaviour
{
    public UnityAction OnBallKicked { get; set; }

    public float ballSpeedModifier;

    private Rigidbody2D rigidBody;
    public bool forcePush;

    private void Start()
    {
        rigidBody = GetComponent<Rigidbody2D>();
        // Overrides any inspector value, so kicks start unscaled.
        ballSpeedModifier = 1;
    }

    private void Update()
    {
        if (transform.position.y < -1 || Input.GetKeyDown(KeyCode.R))
        {
            RespawnBall();
        }
    }

    public void RespawnBall()
    {
        transform.position = new Vector2(0, 3);
        rigidBody.velocity = Vector2.zero;
        rigidBody.angularVelocity = 0f;
    }

    public void StopBall()
    {
        if (rigidBody != null)
        {
            rigidBody.constraints = RigidbodyConstraints2D.FreezeRotation | RigidbodyConstraints2D.FreezePosition;
        }
    }

    public bool IsStopped()
    {
        // True only for the exact mask StopBall sets; any other constraint combination reads as
        // not stopped.
        return rigidBody.constraints == (RigidbodyConstraints2D.FreezeRotation | RigidbodyConstraints2D.FreezePosition);
    }

    public void ReleaseBall()
    {
        Ice ice = GetComponent<Ice>();
    

        if (ice != null)
        {
            ice.Unfreeze();
        }

        rigidBody.constraints = RigidbodyConstraints2D.None;


        rigidBody.velocity = Vector3.one * 0.000001f;
    }

    void OnCollisionEnter(Collision other)
    {
        Debug.Log("Collision ball");
    }

    public void PushBall(Vector2 direction, float strengthModifier)
    {
        // Example: direction (1, 2), strengthModifier 5 and ballSpeedModifier 1 give (5, 10),
        // which becomes either the impulse or the new velocity.
        Vector2 finalForce = direction * (strengthModifier * ballSpeedModifier);
        Debug.Log(finalForce + "  <<, BALL FORCE VECTOR  " + strengthModifier + "  " + ballSpeedModifier);

        if (forcePush)
        {
            rigidBody.AddForce(finalForce, ForceMode2D.Impulse);
        }
        else
        {
            rigidBody.velocity = finalForce;
        }

        OnBallKicked?.Invoke();
    }
}
