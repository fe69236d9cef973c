/*
 * Bounces the ball off a player's head. When the ball enters the trigger, it is pushed along a set
 * direction, mirrored toward the side it came from, and further headers are then blocked for a
 * short lock time.
 */
using UnityEngine;

/// <summary>
/// Script that handles ball heading. Ball rebounds from the head in a different trajectory
/// </summary>
public class HeadCollider : MonoBehaviour
{
    private FootballPlayer parentPlayer;
    /// <summary>
    /// LockHeading clears this flag and a delayed call sets it back, so one touch gives one header.
    /// </summary>
    private bool canHeadBall = true;
    float lockTime = 0.5f;
    bool ballInTrigger = false;
    public float headerStrength = 5;
    public float directionY;
    public float directionX;

    [SerializeField] private Ball ball;

    // Start is called before the first frame update
    void Start()
    {
        parentPlayer = transform.parent.GetComponent<FootballPlayer>();
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "Ball" && canHeadBall)
        {
            HeadBall();
            LockHeading(lockTime);
        }
    }

    private void OnTriggerExit2D(Collider2D other)
    {
    }
    
     private void HeadBall()
    {
        Debug.Log("Ball headed");
        Vector2 direction = new Vector2(directionX, directionY);
        // The x direction is flipped when the ball is left of the head, so the ball goes back the
        // way it came.
        if (ball.transform.position.x < transform.position.x)
            direction.x = -direction.x;
        SoundBoard.PlaySoundEffect(Random.Range(0, 2) == 0 ? SoundEffect.HEADER_2 : SoundEffect.HEADER_1);

        ball.PushBall(direction, headerStrength);
    }

    /// <summary>
    /// A time of 0 means the default lockTime of 0.5 s.
    /// </summary>
    public void LockHeading(float time = 0)
    {
        canHeadBall = false;
        if (time == 0)
            time = lockTime;
        if (gameObject.LeanIsTweening())
            gameObject.LeanCancel();
        LeanTween.delayedCall(time, () => canHeadBall = true);
    }
}
