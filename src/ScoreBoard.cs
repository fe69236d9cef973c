using UnityEngine;

/// <summary>
/// This class works as a manager for the scoreboard, which holds the score of
/// the current match.
/// </summary>
public class ScoreBoard : MonoBehaviour {
	public int homeGoals {get;set;}
	public int awayGoals {get;set;}

	public int goalIncrement {get;set;}

	/// <summary>
	/// Adds a goal to a player on the scoreboard.
	/// <param name="scorer">The player side to add the goal to.</param>
	/// </summary>
	public void GoalScored(PlayerSide scorer) {
		if (scorer == PlayerSide.HOME) {
			homeGoals += goalIncrement;
		} else if (scorer == PlayerSide.AWAY) {
			awayGoals += goalIncrement;
		}
	}

	/// <summary>
	/// Gets the winner of the current match.
	/// <return>The player side of the winning player.</return>
	/// </summary>
	public PlayerSide GetWinner() {
		if (this.homeGoals > this.awayGoals) {
			return PlayerSide.HOME;
		} else {
			return PlayerSide.AWAY;
		}
	}

	/// <summary>
	/// Asks whether the current match is a draw.
	/// </summary>
	public bool IsDraw() {
		return (this.homeGoals == this.awayGoals);
	}

	/// <summary>
	/// Initialize a scoreboard for a new match.
	/// </summary>
	internal void Init() {
		this.goalIncrement = 1;
		this.homeGoals = 0;
		this.awayGoals = 0;
	}

	public int GetPlayersGoals(PlayerSide humanSide) {
		return (humanSide == PlayerSide.HOME) ? homeGoals : awayGoals;
	}
}
