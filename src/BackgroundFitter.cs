/*
 * Scales this object's sprite uniformly so its width matches the main orthographic camera's view
 * width, then moves the floor object onto the center object's position.
 */
using UnityEngine;

public class BackgroundFitter : MonoBehaviour
{
    public GameObject floor;

    public GameObject center;
    // Start is called before the first frame update
    void Start()
    {
        var camHeight = Camera.main.orthographicSize * 2;
        var camWidth = camHeight * Camera.main.aspect;

        //find sprite size

        var sr = gameObject.GetComponent<SpriteRenderer>();
        var spriteWidth = sr.sprite.bounds.size.x;
        // E.g. orthographic size 5 and aspect 0.5 give a view 10 units tall and 5 wide, so a
        // sprite 2.5 units wide gets scale 2.
        var scale = camWidth / spriteWidth;

        gameObject.transform.localScale = new Vector3(scale, scale, 1);

        floor.transform.position = center.transform.position;
    }
}
