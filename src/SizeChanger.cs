/*
 * Animates an object to a target scale and back, remembering the scale and position to return to.
 */
using UnityEngine;


public class SizeChanger
{
    //targetScale si what we want to have in the end
    Vector2 targetScale, originalPosition = -Vector2.one, originalScale = Vector2.one;
    GameObject targetObject;
    float animationTime;
    public SizeChanger(GameObject objectToResize,Vector2 targetScale,float animationTime = 0.3f){
        this.targetScale = targetScale;
        targetObject = objectToResize;
        this.animationTime = animationTime;
        Debug.Log(objectToResize+": <<");
        originalPosition = objectToResize.transform.position;
        originalScale = objectToResize.transform.localScale;
    }
    /// <summary>
    /// Scale is recorded again here, overwriting the constructor's value, so revert returns to the
    /// scale at apply time; scaleY also records the position again.
    /// </summary>
    public void ApplyResize(bool scaleY=false){
        originalScale = targetObject.transform.localScale;
        targetObject.transform.LeanScale(targetScale,animationTime).setEaseOutCubic();
        Debug.Log(targetScale);
        if(scaleY) originalPosition = targetObject.transform.position;
    }
    public void RevertResize(){
        targetObject.transform.LeanScale(originalScale,animationTime);
        // Position (-1, -1) marks that there is no Y to restore; the constructor always records
        // the real position, so only an object sitting at that point skips the move.
        if(originalPosition != -Vector2.one) targetObject.transform.LeanMoveY(originalPosition.y,animationTime);
    }
}
