using UnityEngine;

public class Spectator : MonoBehaviour
{

    void Start()
    {
        LeanTween.moveY(this.gameObject,transform.position.y + 0.15f,0.5f).setLoopPingPong();
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
