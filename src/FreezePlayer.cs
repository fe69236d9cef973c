/*
 * Pins a player horizontally for three seconds; Y stays free, so the player can still rise and
 * fall.
 */
using UnityEngine;

public class FreezePlayer : MonoBehaviour,IAbility
{
    private Rigidbody2D playerRb;
    private float abilityDuration = 3;
    GameObject target;

    public void RevertChanges()
    {
        // Unfreezing keeps rotation locked and removes only the X lock.
        playerRb.constraints = RigidbodyConstraints2D.FreezeRotation;
        Destroy(this);
    }

    public void SetTarget(GameObject target)
    {
        this.target = target;
    }

    public void Use()
    {
        playerRb = target.GetComponent<Rigidbody2D>();
        Debug.Log("freezos "+target.name);
        playerRb.velocity = Vector2.zero;
        playerRb.constraints = RigidbodyConstraints2D.FreezePositionX | RigidbodyConstraints2D.FreezeRotation;
        
        GameObject obj = (GameObject)Instantiate(Resources.Load("Prefabs/Ice"),Vector3.zero,Quaternion.identity,target.transform);
        // The ice is parented to the player but sized on its third child, so that child index must
        // exist.
        obj.GetComponent<Ice>().Freeze(target.transform.GetChild(2).gameObject,abilityDuration);

        LeanTween.delayedCall(abilityDuration,RevertChanges);
    }
}
