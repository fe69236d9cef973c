using UnityEngine;

/// <summary>
/// This class manages the player's shoe collider.
/// </summary>
public class ShoeCollider : MonoBehaviour {
	[SerializeField] private FootballPlayer parentPlayer;
	public float stunX = 0;
	public float stunY = 0;
	public float stunCooldown = 1f;
	public float stunTime = 0.7f;
	
	private FootballPlayer footballPlayer;
	// This method is called automatically when a collision with the shoe collider ends. 
	private void OnTriggerExit2D(Collider2D other) {
		if (other.tag == "Ball") {
			parentPlayer.SetBallColider(null);
		}
		if (other.tag == "Player") {
			parentPlayer.collidingEnemy = null;
		}
	}
	void Start() {
		footballPlayer = GetComponent<FootballPlayer>();
		if (transform.position.x > 0) {
			stunX = -stunX;
		}
		Debug.Log("STUNX: " + stunX);
	}
	// This method is called automatically when the shoe collider witnesses A collision. 
	private void OnTriggerEnter2D(Collider2D other) {
		if (other.tag == "Ball") {
			parentPlayer.SetBallColider(other.gameObject);
			if (parentPlayer.kickingState != KickingState.NONE && parentPlayer.kickBallAvailable) {
				parentPlayer.kickBallAvailable = false;
				parentPlayer.KickBall();
			}
		} else if (other.tag == "Player") {
				parentPlayer.collidingEnemy = other.GetComponent<FootballPlayer>();
				if (parentPlayer.canStun && parentPlayer.kickingState != KickingState.NONE) {
					parentPlayer.StunEnemy();
				}
		} else if (other.name == "Floor") {
			parentPlayer.GetRigidBody().drag = 5;
		}
	}
}
