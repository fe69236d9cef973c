/*
 * Shrinks the target goal's height to 80% for five seconds as an ability. SetTarget has to come
 * before Use, and the call LeanTween makes after the delay restores the size and removes this
 * component.
 */
using UnityEngine;

public class SmallGoal : MonoBehaviour,IAbility
{

    private float targetScale = 0.8f;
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
        // Only the height changes: a goal scaled (1, 2) is resized toward (1, 1.6) while its width
        // stays 1.
        resizer = new SizeChanger(targetGoal,new Vector2(targetGoal.transform.localScale.x,targetGoal.transform.localScale.y*targetScale));
        resizer.ApplyResize(true);
        LeanTween.delayedCall(spellDoration,RevertChanges);
        SoundBoard.PlaySoundEffect(SoundEffect.POWERUP_SMALL);
    }

    public void SetTarget(GameObject target)
    {
        targetGoal = target;
    }
}
