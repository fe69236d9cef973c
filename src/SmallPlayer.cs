/*
 * Shrinks the target player's whole scale to 80% for three seconds. SetTarget has to come before
 * Use, whose delayed call restores the size through the same SizeChanger and removes this
 * component.
 */
using UnityEngine;

public class SmallPlayer : MonoBehaviour,IAbility
{
    SizeChanger resizer;
    GameObject target;
    private float spellDuration = 3f;
    public void RevertChanges()
    {
        resizer.RevertResize();
        Destroy(this);
    }

    public void SetTarget(GameObject target)
    {
        this.target = target;
    }

    public void Use()
    {
        resizer = new SizeChanger(target,target.transform.localScale*0.8f);
        resizer.ApplyResize();
        LeanTween.delayedCall(spellDuration,RevertChanges);
        SoundBoard.PlaySoundEffect(SoundEffect.POWERUP_SMALL);
    }
}
