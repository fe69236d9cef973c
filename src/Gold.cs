/*
 * Golden shine overlay: swaps the ball sprite for a gold one, grows the shine from 0.3 to full
 * scale with an elastic ease over two seconds, and follows the ball each frame.
 */
using UnityEngine;

public class Gold : MonoBehaviour
{
    public Sprite goldBall;

    private SpriteRenderer ballRenderer;
    private Sprite originalBall;
    [SerializeField] private GameObject ballShine;
    public void AddGold(GameObject ball){
        ballRenderer = ball.GetComponent<SpriteRenderer>();
        originalBall = ballRenderer.sprite;
        ballRenderer.sprite = goldBall;
        ballShine.transform.localScale = Vector2.one * 0.3f;
        LeanTween.scale(ballShine,Vector3.one,2f).setEaseOutElastic();
    }

    void Update()
    {
        transform.position = ballRenderer.transform.position;
    }

    /// <summary>
    /// Restores the sprite saved in AddGold before destroying itself.
    /// </summary>
    public void RemoveGold(){
        ballRenderer.sprite = originalBall;
        Destroy(this.gameObject);
    }
}
