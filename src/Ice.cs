/*
 * Ice overlay placed over a frozen object. Freeze picks a sprite set by the object's shape, sizes
 * and centres the overlay, then schedules a crack at half the freeze time and the fade-out at the
 * full time. Callers instantiate the prefab and then call Freeze once.
 */
using UnityEngine;

public class Ice : MonoBehaviour
{

    [SerializeField] SpriteRenderer spriteRenderer;
    [SerializeField] Sprite[] smallIce;
    [SerializeField] Sprite[] bigIce;
    Sprite[] currIce;
    const float SCALE_MODIFIER = 1.4f;
    private float freezeTime;
    public void Freeze(GameObject frozenObjectWithRendrer,float freezeTime)
    {
        this.freezeTime = freezeTime;
        Renderer renderer = frozenObjectWithRendrer.GetComponent<Renderer>();
        
        // One sorting order higher, so the ice draws over the frozen object.
        spriteRenderer.sortingOrder = renderer.sortingOrder+1;

        // Objects taller than they are wide get the big set: bounds of 1 by 2 give a ratio of 2,
        // which is above 1.1, while a round ball near 1 gets the small set.
        if (renderer.bounds.size.y / renderer.bounds.size.x > 1.1)
        {
            Debug.Log("funny");
            currIce = bigIce;
        }
        else
        {
            Debug.Log("didnt laught");
            currIce = smallIce;
        }

        Debug.Log(currIce[0].name);
        Debug.Log(renderer.bounds.size.y / renderer.bounds.size.x);
        // The sprite must be set before newScale, because newScale reads the ice's own renderer
        // bounds.
        spriteRenderer.sprite = currIce[0];
        newScale(this.gameObject,renderer.bounds.size * SCALE_MODIFIER);
        transform.position = renderer.bounds.center;
        Debug.Log(renderer.name);

        LeanTween.alpha(this.gameObject,1,0.5f);
        // With a freeze time of 3, cracking starts at 1.5 and unfreezing at 3.
        LeanTween.delayedCall(this.freezeTime/2,Crack);
        LeanTween.delayedCall(this.freezeTime,Unfreeze);
        SoundBoard.PlaySoundEffect(SoundEffect.ICE_SKILL);
    }

    public void Crack(){
        LeanTween.alpha(this.gameObject,0.7f,1f);
        Shake();
    }
    public void Unfreeze(){
        LeanTween.alpha(this.gameObject,0,0.5f).setOnComplete(()=>Destroy(this.gameObject));
    }
    private void Shake(){
        // The start position is copied first so the last step can snap back: left 0.1, up 0.3,
        // right to +0.2, then back.
        Vector3 oldPosition = new Vector3(transform.position.x,transform.position.y,transform.position.z);
        float modifier = 10;
        transform.LeanMoveX(oldPosition.x - 1/modifier,0.1f).
        setOnComplete(()=>transform.LeanMoveY(oldPosition.y + 3/modifier,0.5f).
        setOnComplete(()=>transform.LeanMoveX(oldPosition.x  + 2/modifier,0.1f).
        setOnComplete(()=>transform.position = oldPosition))); 
    }

    void newScale(GameObject theGameObject, Vector2 size)
    {
        //Get the object sizes minus the scale.
        float currentSizeY = theGameObject.GetComponent<Renderer>().bounds.size.y; 
        float currentSizeX = theGameObject.GetComponent<Renderer>().bounds.size.x;
        //Get the current object rescaled to size
        Vector3 rescaled = theGameObject.transform.localScale;  // do not use (1, 1, 1) here
        //rescale the newly rescaled object to size
        rescaled.y = (size.y * rescaled.y) / currentSizeY; // do not use recurssive, store the value. x = y = ..
        rescaled.x = rescaled.y; // do not use recurssive, store the value. x = y = ..
 
        Debug.Log($"sizeX: {currentSizeX}, sizeY: {currentSizeY}, rescale: {rescaled}, size: {size}");
        //set result
        theGameObject.transform.localScale = rescaled;
    }
}
