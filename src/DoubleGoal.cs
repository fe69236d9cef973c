using UnityEngine;

public class DoubleGoal : MonoBehaviour,IAbility
{
    //script for what scores the goal in game
    Ball ball;
    //scoreboard script
    ScoreBoard scoreBoard;
    private float spellDuration = 5f;

    
    public void RevertChanges()
    {
        //scores are incremented by 1
        scoreBoard.goalIncrement = 1;
    }

    public void SetTarget(GameObject target)
    {
        ball = target.GetComponent<Ball>();
    }
    public void SetSecondaryTarget(GameObject target){
        scoreBoard = target.GetComponent<ScoreBoard>();
    }

    public void Use()
    {
        //after cast scores are incremtened by 2
        scoreBoard.goalIncrement = 2;

        //golden ball shine affect
        GameObject obj = (GameObject)Instantiate(Resources.Load("Prefabs/Gold"),Vector3.zero,Quaternion.identity);
        Gold gold = obj.GetComponent<Gold>();
        gold.AddGold(ball.gameObject);
        SoundBoard.PlaySoundEffect(SoundEffect.SKILL_CAST);
        LeanTween.delayedCall(spellDuration,()=>{
            RevertChanges();
            gold.RemoveGold();
            });
    }
}
