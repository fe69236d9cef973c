/*
 * Stretches a goal vertically by 1.2 for five seconds, then restores it and removes itself, so
 * each component is cast once.
 */
using UnityEngine;

public class BigGoal : MonoBehaviour,IAbility
{

    private float targetScale = 1.2f;
    private float spellDoration = 5f;
    public GameObject targetGoal;
    SizeChanger resizer;

    public void RevertChanges()
    {
       resizer.RevertResize();
       Destroy(this);
    }
    public void Use()
    {
        Debug.Log(targetGoal.name+" <<<<<<<< SMALL GOAL USED");
        // Only Y is scaled: a goal at scale (1, 2) animates to (1, 2.4) while X stays 1.
        resizer = new SizeChanger(targetGoal,new Vector2(targetGoal.transform.localScale.x,targetGoal.transform.localScale.y*targetScale));
        resizer.ApplyResize(true);
        LeanTween.delayedCall(spellDoration,RevertChanges);
        SoundBoard.PlaySoundEffect(SoundEffect.POWERUP_BIG);
    }

    public void SetTarget(GameObject target)
    {
        targetGoal = target;
    }
}
