/*
 * Adds 30 to the match timer on use; there is nothing to undo, so RevertChanges is empty.
 */
using UnityEngine;

public class ExtraTime : MonoBehaviour,IAbility
{
    Timer timer;
    private const int EXTRA_TIME = 30;
    public void RevertChanges()
    {
    }

    public void SetTarget(GameObject target)
    {
        timer = target.GetComponent<Timer>();
    }

    public void Use()
    {
        timer.AddTime(EXTRA_TIME);
        SoundBoard.PlaySoundEffect(SoundEffect.TIME_SKILL);
    }
}
