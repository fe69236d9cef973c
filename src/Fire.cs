/*
 * A fire effect that tints an object's sprite red and follows it every frame until it is
 * extinguished.
 */
using UnityEngine;

public class Fire : MonoBehaviour
{
    private SpriteRenderer spriteRenderer;
    public ParticleSystem fireParticles;
    public void Ignite(GameObject objectWithRenderer){
        spriteRenderer = objectWithRenderer.GetComponent<SpriteRenderer>();
        spriteRenderer.color = Color.red;
        Debug.Log(spriteRenderer.name);
        transform.position = spriteRenderer.transform.position;
    }

    /// <summary>
    /// Relies on Ignite having set the renderer first.
    /// </summary>
    void Update()
    {
        transform.position = spriteRenderer.transform.position;
    }

    /// <summary>
    /// The tint fades back to white over three seconds, while the particles stop after two and the
    /// effect fades out over two and then destroys itself.
    /// </summary>
    public void Extinguish(){
        LeanTween.color(spriteRenderer.gameObject,Color.white,3f);
        LeanTween.delayedCall(2f,()=>fireParticles.Stop());
        LeanTween.alpha(this.gameObject,0,2f).setOnComplete(()=>Destroy(this.gameObject));
    }
}
