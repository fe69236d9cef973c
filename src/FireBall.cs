/*
 * Makes the next kick of the ball stronger: Use sets the speed modifier to 3 and tints the ball,
 * and the effect ends on the first kick or after three seconds, whichever comes first.
 */
using UnityEngine;
using UnityEngine.Events;

public class FireBall : MonoBehaviour,IAbility
{
    Ball targetBall;
    float originalBallModifier;
    private const float KICKING_BALL_MODIFIER = 3;
    private float abilityDuration = 3f;
    SpriteRenderer spriteRenderer;
    Fire fire;
    public void RevertChanges()
    {
        // Revert can be reached twice, from the kick callback and from the timer; once Unity has
        // destroyed the component, this compares equal to null and the later call does nothing.
        if(this != null){
            targetBall.ballSpeedModifier = originalBallModifier;
            targetBall.OnBallKicked = null;

            fire.Extinguish();
            Destroy(this);
        }
    }

    public void SetTarget(GameObject target)
    {
        targetBall = target.GetComponent<Ball>();
        // The modifier to restore is captured when the target is bound, not when the ability is
        // used.
        originalBallModifier = targetBall.ballSpeedModifier;
        spriteRenderer = target.GetComponent<SpriteRenderer>();


    }

    public void Use()
    {
        targetBall.ballSpeedModifier = KICKING_BALL_MODIFIER;
        spriteRenderer.color = Color.red;

        // Assignment replaces any listener already on OnBallKicked, and revert clears it to null.
        targetBall.OnBallKicked = new UnityAction(RevertChanges);

        GameObject obj = (GameObject)Instantiate(Resources.Load("Prefabs/Fire"),Vector3.zero,Quaternion.identity);
        fire = obj.GetComponent<Fire>();

        fire.Ignite(targetBall.gameObject);
        SoundBoard.PlaySoundEffect(SoundEffect.FIRE_SKILL);


        //if for some reason this spell doesnt do anything, revert changes after abillitiy duration
        LeanTween.delayedCall(abilityDuration,RevertChanges);
    }
}
