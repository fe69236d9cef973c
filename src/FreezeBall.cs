/*
 * Freezes the ball in place for three seconds: velocity is zeroed, all constraints are set and the
 * speed modifier drops to 0, with an ice overlay parented to the ball.
 */
using UnityEngine;
using UnityEngine.Events;

public class FreezeBall : MonoBehaviour,IAbility
{
    #region home
    private Rigidbody2D ballRb;
    private float spellDuration = 3f;
    GameObject target;
    

    public void RevertChanges()
    {
        // Gravity and the speed modifier are set to 1 rather than to their values before the
        // freeze; the tiny force wakes the body so physics resumes.
        ballRb.constraints = RigidbodyConstraints2D.None;
        ballRb.gravityScale = 1f;
        ballRb.AddForce(new Vector2(0.01f,0));
        ballRb.GetComponent<Ball>().ballSpeedModifier = 1f;
        Destroy(this);
    }

    public void SetTarget(GameObject target)
    {
        this.target = target;
    }

    public void Use()
    {
        ballRb = target.GetComponent<Rigidbody2D>();
        ballRb.velocity = Vector3.zero;
        ballRb.constraints = RigidbodyConstraints2D.FreezeAll;
        ballRb.gravityScale = 2.5f;
        ballRb.rotation = 0;
        ballRb.GetComponent<Ball>().ballSpeedModifier = 0f;
        GameObject obj = (GameObject)Instantiate(Resources.Load("Prefabs/Ice"),Vector3.zero,Quaternion.identity,ballRb.transform);
        Ice ice = obj.GetComponent(typeof(Ice)) as Ice;
        ice.Freeze(ballRb.gameObject,spellDuration);

        LeanTween.delayedCall(spellDuration,RevertChanges);
       
    }
    #endregion
}
