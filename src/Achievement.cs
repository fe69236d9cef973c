using UnityEngine;

/// <summary>
/// Represents an achievement the player progresses on to claim tiered rewards.
/// </summary>
public class Achievement {
	// Positions of each value in the achievement's data row
	private enum Data {
		TYPE,
		TARGET,
		REWARD_COIN,
		REWARD_EXP,
		MULTIPLIER_TARGET,
		MULTIPLIER_COINS,
		MULTIPLIER_EXP
	}

	public int target;
	public int coinReward;
	public int expReward;
	public int progress;
	private float targetModifier;
	private float coinsModifier;
	private float expModifier;
	public AchievementType type;
	public Sprite sprite;
	private float[] infoData;
	private int curr_tier;

	/// <summary>
	/// Class' constructor.
	/// </summary>
	/// <param name="data">The data row describing the achievement.</param>
	/// <param name="progress">The current progress of the player.</param>
	/// <param name="tier">The current tier of the achievement.</param>
	public Achievement(float[] data, int progress, int tier) {
		Init(data, progress, tier);
	}

	public int GetTier() {
		return curr_tier;
	}

	private void Init(float[] data, int progress, int tier) {
		this.infoData = data;
		this.progress = progress;
		this.curr_tier = tier;
		this.type = (AchievementType)(GetDataInt(Data.TYPE) - 1);
		this.targetModifier = GetData(Data.MULTIPLIER_TARGET);
		this.coinsModifier = GetData(Data.MULTIPLIER_COINS);
		this.expModifier = GetData(Data.MULTIPLIER_EXP);
		this.coinReward = GetTieredReward(GetDataInt(Data.REWARD_COIN), coinsModifier, tier);
		this.expReward = GetTieredReward(GetDataInt(Data.REWARD_EXP), expModifier, tier);
		this.target = GetTieredReward(GetDataInt(Data.TARGET), targetModifier, tier);
		Debug.Log(string.Format("{0} {1} {2} {3} {4} {5} {6}", type, target, coinReward, expReward, targetModifier, coinsModifier, expModifier));
	}

	/// <summary>
	/// Applies the modifier once per tier to a base value.
	/// </summary>
	private int GetTieredReward(int baseReward, float modifier, int tier) {
		float reward = baseReward;
		for (int i = 0; i < tier; i++) {
			reward *= modifier;
		}
		return (int)reward;
	}

	/// <summary>
	/// Moves the achievement to its next tier.
	/// </summary>
	public void Upgrade() {
		Debug.Log(string.Format("Modifier> Target: {0}, Coin: {1}, Exp: {2}", targetModifier, coinsModifier, expModifier));
		this.curr_tier++;
		this.coinReward = (int)(coinReward * coinsModifier);
		this.expReward = (int)(expReward * expModifier);
		this.target = (int)(target * targetModifier);
	}

	private int GetDataInt(Data dataType) {
		return (int)infoData[(int)dataType];
	}

	private float GetData(Data dataType) {
		return infoData[(int)dataType];
	}
}
