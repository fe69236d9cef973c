using UnityEngine;
using Assets.SimpleLocalization;

/// <summary>
/// This class handles the rewards of the play after a match.
/// The rewards and the changes on the rating.
/// </summary>
public class RewardManager {
	private string[] rankNames = {"Bronze", "Silver", "Gold", "Platinum", "Master"};
	// This variable is the value each rank represents in rating points

	private int[] tiers = new int[18];

	private const float LOOSE_MODIFIER = 0.1f;
	private const float WIN_MODIFIER = 1.2f;
	private const float RATING_MODIFIER = .9f;

	private const int BASE_GOLD = 10;
	private const int BASE_EXP = 15;

	private const int BASE_RATING = 10;
	private const float GOAL_MULTIPLIER = 0.5f;

	/// <summary>
	/// The current rank of the player.
	/// </summary>
	private int currentRank;
	public int coinReward {get;set;}
	public int expReward {get;set;}
	public int ratingChange {get; set;}

	/// <summary>
	/// Initializes a new instance of the <see cref="RewardManager"/> class.
	/// <param name="rating">The current rating of the player.</param>
	/// </summary>
	public RewardManager(int rating) {
		for (int i = 0; i < tiers.Length; i++) {
			tiers[i] = 200 * i;
		}

		tiers[tiers.Length - 1] = 7000;
		tiers[tiers.Length - 2] = 3500;

		currentRank = GetRank(rating);
	}

	/// <summary>
	/// Gets the current rank of the player.
	/// </summary>
	public int GetCurrentRank() {
		return currentRank;
	}

	/// <summary>
	/// Gets the maximum rank of the game.
	/// </summary>
	public int GetMaxRank() {
		return tiers.Length - 1;
	}

	/// <summary>
	/// Calculates the rewards based on the result of the match
	/// and the goals scored.
	/// </summary>
	/// <param name="playerWon">Indicates whether the player won or not.</param>
	/// <param name="goalScored">The number of goals scored in the match.</param>
	public void CalculateRewards(bool playerWon, int goalScored) {	
		coinReward = Mathf.RoundToInt(BASE_GOLD * Mathf.Pow(WIN_MODIFIER, currentRank));
		expReward = Mathf.RoundToInt(BASE_EXP * Mathf.Pow(WIN_MODIFIER, currentRank));
		ratingChange = Mathf.RoundToInt(BASE_RATING * Mathf.Pow(RATING_MODIFIER, currentRank));
		int goalRating = Mathf.RoundToInt((ratingChange / 2) * (goalScored / 10f));
		int goalCoins = Mathf.RoundToInt((coinReward / 2) * (goalScored / 10f));
		int goalExp = Mathf.RoundToInt((expReward /2) * (goalScored / 10f));

		if (!playerWon) { // Loose rewards
			coinReward = Mathf.RoundToInt(coinReward * LOOSE_MODIFIER);
			expReward = Mathf.RoundToInt(expReward * LOOSE_MODIFIER);
			ratingChange = (3 - this.currentRank);

			return;
		} else {	// Win rewards

			coinReward += goalCoins;
			ratingChange += goalRating;
			expReward += goalExp;
		}
	}

	/// <summary>
	/// Gets the rating treshold for the current rank.
	/// <returns>The rating treshold performed for the current rank.</returns>
	/// </summary>
	public int GetCurrentRankTreshold() {
		return tiers[currentRank];
	}

	/// <summary>
	/// Gets the rank treshold performed for the provided rank.
	/// <param name="rank">The rank to get the details from.</param>
	/// <returns>The rating treshold performed for the current rank.</returns>
	/// </summary>
	public int GetRankTreshold(int rank) {
		if (rank + 1 >= tiers.Length) {
			return 9999;
		}

		return tiers[rank + 1];
	}

	/// <summary>
	/// Gets the rank performed from the provided rating.
	/// <param name="rating">The rating to convert into rank.</param>
	/// <returns>The rank performed for the provided rating.</returns>
	/// </summary>
	private int GetRank(int rating) {
		// Master tier
		if (rating > tiers[tiers.Length - 2]) {
			return tiers.Length - 1;
		}

		int rank = 0;

		// Checks the rating
		for (int i = 0; i < tiers.Length; i++) {
			if (rating < tiers[i+ 1]) {
				break;
			}

			rank++;
		}

		return rank;
	}

	/// <summary>
	/// Gets the rank name performed from the provided rank.
	/// <param name="rank">The rank to convert into name.</param>
	/// <returns>The rank name performed for the provided rank.</returns>
	/// </summary>
	private string GetRankName(int rank) {
		if (rank == tiers.Length - 1) {
			return "Master";
		}

		return rankNames[rank/4] + " " + (4 - (rank % 4));
	}
}
