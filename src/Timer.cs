using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// This class represents the timer of a match. However,
/// it can still be used to initialize periods of countdown
/// within a match.
/// </summary>
public class Timer : MonoBehaviour {
	public bool isRunning { get; set; }

	private bool stopTimer;
	private int roundTime; // Initial time
	private int remainingTime; // Time left

	private System.DateTime targetTime = new System.DateTime();

	// Event for when the time changes
	public UnityAction OnTimeChanged { get; set; }
	// Event for when the time expires
	public UnityAction OnTimeExpired { get; set; }

	/// <summary>
	/// Indicates whether the current timer is expired.
	/// <return>True if and only if the timer reached 0.</return>
	/// Otherwise False.
	/// </summary>
	public bool isExpired {
		get {
			return remainingTime <= 0;
		}
	}

	/// <summary>
	/// Initializes the timer.
	/// <param name="roundTime">The time that should be left when the timer is initialized.</param>
	/// </summary>
	public void Init(int roundTime) {
		this.isRunning = false;
		this.roundTime = roundTime;
		this.remainingTime = roundTime;

		targetTime = System.DateTime.Now.AddSeconds(roundTime);
		// Starts the Countdown
		StartCoroutine(TimeTick());
	}

	/// <summary>
	/// Initializes the timer.
	/// <param name="targetTime">The target time to stop the match.</param>
	/// </summary>
	public void Init(System.DateTime targetTime) {
		this.isRunning = false;

		this.targetTime = targetTime;

		var timeSpan = (targetTime) -
			(System.DateTime.Now);

		this.roundTime = (int)timeSpan.TotalSeconds;
		this.remainingTime = (int)timeSpan.TotalSeconds;


		StartCoroutine(TimeTick());
	}

	public System.TimeSpan GetRemainingTimeSpan() {
		return (targetTime) -
			(System.DateTime.Now);
	}

	/// <summary>
	/// Starts the timer.
	/// </summary>
	public void StartTimer() {
		// Updates the timer state
		this.isRunning = true;

		if (this.stopTimer == true) {
			// Revert the timer state
			this.stopTimer = false;
			// Ends the loop that is still waiting, then starts the coroutine again
			StopAllCoroutines();
			StartCoroutine("TimeTick");
		}
	}

	/// <summary>
	/// Pauses the timer.
	/// </summary>
	public void PauseTimer() {
		this.isRunning = false;
	}

	/// <summary>
	/// Stops the timer.
	/// </summary>
	public void StopTimer() {
		this.isRunning = false;
		this.stopTimer = true;
	}

	/// <summary>
	/// Gets the remaining time.
	/// <return>Amount of seconds left until the current timer expires.</return>
	/// </summary>
	public int GetRemainingTime() {
		return this.remainingTime;
	}

	/// <summary>
	/// Adds seconds to the timer.
	/// <param name="extraTime">Seconds to add.</param>
	/// </summary>
	public void AddTime(int extraTime) {
		this.remainingTime += extraTime;
		targetTime = targetTime.AddSeconds(extraTime);
		// Visual effect for adding time
		transform.LeanScale(Vector2.one * 1.2f, 0.2f)
            .setLoopPingPong(1).setEaseOutQuad();
	}

	/// <summary>
	/// Triggers the events of time changing.
	/// <return>Yield for the Coroutine.</return>
	/// </summary>
	private System.Collections.IEnumerator TimeTick() {
		// While the timer is running
		while (!(this.stopTimer)) {

			// Makes a pause of 1 second (The time passing)
			yield return new WaitForSeconds(1);
			if (this.isRunning) {
				this.remainingTime--;
			} else {
				targetTime = targetTime.AddSeconds(1);
			}

			// Run the events
			if (this.OnTimeChanged != null) {
				this.OnTimeChanged();
			}
			if (this.OnTimeExpired != null && this.remainingTime < 0) {
				this.OnTimeExpired();
			}
		}
	}
}
