/*
 * Covers the target goal's first child with ice for three seconds; it changes no physics, and
 * revert only removes the component.
 */
using UnityEngine;

public class FreezeGoal : MonoBehaviour,IAbility
{

    private float abilityDuration = 3;
    GameObject target;

    public void RevertChanges()
    {
        Destroy(this);
    }

    public void SetTarget(GameObject target)
    {
        this.target = target;
    }

    public void Use()
    {
        // The ice is parented to child 0 and sized from it, so the goal hierarchy must keep that
        // child first.
        GameObject obj = (GameObject) Instantiate(Resources.Load("Prefabs/Ice"),Vector3.zero,Quaternion.identity,target.transform.GetChild(0));
        Ice ice = obj.GetComponent(typeof(Ice)) as Ice;
        ice.Freeze(target.transform.GetChild(0).gameObject,abilityDuration);

        LeanTween.delayedCall(abilityDuration,RevertChanges);
    }
}
