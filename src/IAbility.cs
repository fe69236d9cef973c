/*
 * Contract for an ability that is used on a GameObject target and reverts changes.
 */
using UnityEngine;

public interface IAbility
{
    void Use();
    void RevertChanges();

    void SetTarget(GameObject target);
}
