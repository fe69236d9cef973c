using System;
using UnityEngine;

/// <summary>
/// Script that starts the goal process from ball entering it.
///  Game manager is later informed about goal and the logic of it will happen there  
/// </summary>
public class Goal : MonoBehaviour
{
    [SerializeField] private GameManager gameManager;
    private GameObject parent;

    public PlayerSide goalSide { get; set; }

    void Start()
    {
        goalSide = transform.position.x < 0 ? PlayerSide.HOME : PlayerSide.AWAY;
    }

    /// <summary>
    /// Function start from ball being removed and begining part of particle effect playing
    /// </summary>
    /// <param name="ball"></param>
    private void GoalScored(Ball ball)
    {
        ball.RespawnBall();
        SoundBoard.PlaySoundEffect((SoundEffect) (UnityEngine.Random.Range(0, 4) == 0
            ? (int) SoundEffect.GOAL_REACTION_3
            : UnityEngine.Random.Range((int) SoundEffect.GOAL_REACTION_1, (int) SoundEffect.GOAL_REACTION_3)));
        SoundBoard.PlaySoundEffect(SoundEffect.GOAL_NET_1);
        gameManager.GoalScored(goalSide == PlayerSide.HOME ? PlayerSide.AWAY : PlayerSide.HOME);
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "Ball")
            GoalScored(other.GetComponent<Ball>());
    }
}
