using Assets.SimpleLocalization;
using Spine;
using Spine.Unity;
using TMPro;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// This is the matchup's User Interface manager.
/// </summary>
public class UIManager : MonoBehaviour {
	public TextMeshProUGUI homeScoreText;
	public TextMeshProUGUI awayScoreText;
	public TextMeshProUGUI timeText;
	public GameObject scoreBoard;
	public GoalText goalText;
	[SerializeField] private EndScreen endScreen;

	[SerializeField] private TextMeshProUGUI homePlayerName;
	[SerializeField] private TextMeshProUGUI awayPlayerName;

	/// <summary>
	/// Sets the goal counting text to the provided values.
	/// <param name="homeScore">The goals scored by the Home Player.</param>
	/// <param name="awayScore">The goals scored by the Away Player.</param>
	/// </summary>
	public void SetScore(int homeScore, int awayScore) {
		this.homeScoreText.text = homeScore.ToString();
		this.awayScoreText.text = awayScore.ToString();
	}

	public void SetNames(string homePlayerName, string awayPlayerName) {
		this.homePlayerName.text = homePlayerName;
		this.awayPlayerName.text = awayPlayerName;
	}

	public void ScoreGoalAnimation(bool playerScored) {
		// Visual effect for the scoreboard
		scoreBoard.LeanScale(Vector2.one * 1.2f, 0.2f)
            .setLoopPingPong(1).setEaseOutQuad();

		goalText.GoalScored(playerScored);
	}

	public void ShowGameOverScreen(PlayerSide winner, PlayerSide playerSide, SkeletonMecanim homePlayer, SkeletonMecanim awayPlayer) {
		endScreen.SetGraphics(winner, playerSide);
		endScreen.SetSkins(homePlayer, awayPlayer);
		endScreen.Activate();
	}

	public void SetGameOverTexts(int homeRating, int awayRating, int coinsReward, int expReward, string homePlayerName, string awayPlayerName, int ratingChange) {
		endScreen.SetPlayers(homeRating, awayRating, homePlayerName, awayPlayerName);
		endScreen.SetRewards(coinsReward, expReward, homeRating, ratingChange);
	}

	public void UpdateTime(int seconds) {
		this.timeText.text = string.Format("{0}:{1}", seconds / 60, (seconds % 60).ToString("00"));
		if (seconds <= 15) {
			this.timeText.text = "<color=red>" + timeText.text + "</color>";
		}
	}
}
