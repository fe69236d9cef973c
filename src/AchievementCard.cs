/*
 * Binds one Achievement to a card and keeps the card's text, progress bar and sprites in step with
 * it. Init records the card's original sprites, sets the localization key from the achievement
 * type, fills in the rewards and passes the stored progress to SetProgress. SetProgress updates
 * the text and bar and switches the claimable look on or off. ClaimRewards carries extra progress
 * into the next tier after Upgrade, then refreshes the card. Init must run first, because every
 * other method reads loadedAchievement.
 */
using System;
using Assets.SimpleLocalization;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// This is the User Interface version of an Achievement.
/// </summary>
public class AchievementCard : MonoBehaviour {
	// Achievement info
	[SerializeField] private LocalizedText localizedText;
	private string localizationKey;
	[SerializeField] private Slider progressBar;
	[SerializeField] private TextMeshProUGUI coinRewardText;
	[SerializeField] private TextMeshProUGUI expRewardText;
	[SerializeField] private TextMeshProUGUI progressText;
	private Achievement loadedAchievement;
	[SerializeField] private Image iconImage;

	// Object changing
	[Header("Object changing")]
	[SerializeField] private Sprite claimableBgSprite;
	[Header("Object changing")]
	[SerializeField] private Sprite claimableBtnSprite;
	[SerializeField] private Sprite claimableBarBg;
	[SerializeField] private Sprite defaultButton;
	[SerializeField] private Sprite claimableButton;
	[SerializeField] public Button panelButton;
	[SerializeField] private GameObject rewardPanel;
	[SerializeField] private Image progressBarPanel;
	[SerializeField] private Image claimButton;
	private Sprite originalBg;
	private Sprite originalBarSprite;
	private Sprite originalButtonSprite;



	private bool claimable = false;

    public Achievement GetLoadedAchievement() {
		return loadedAchievement;
	}
	public void Init(Achievement loadedAchievement, Sprite sprite) {
		// Gets the original values before customization
		originalBarSprite ??= progressBarPanel.sprite; 
		originalBg ??= panelButton.image.sprite;
		originalButtonSprite ??= claimButton.sprite;

		this.loadedAchievement = loadedAchievement;

		// The key uses the enum's integer value, so a type whose value is 2 gives "Achievement_2".
		localizationKey = "Achievement_" + (int)loadedAchievement.type;
		
		localizedText.LocalizationKey = localizationKey;

		this.progressBar.maxValue = loadedAchievement.target;
		coinRewardText.text = loadedAchievement.coinReward.ToString();
		expRewardText.text = loadedAchievement.expReward.ToString();

		SetProgress(loadedAchievement.progress);
		iconImage.sprite = sprite;
    }

	private void Start() {
	}

	public void ClaimRewards() {
		Debug.Log("Claim");
		SoundBoard.PlaySoundEffect(SoundEffect.SMALL_REWARD);
		// Applies the remaining progress before upgrading the achievement
		int achievementProgress = this.loadedAchievement.progress - this.loadedAchievement.target;
		this.loadedAchievement.Upgrade();
		// Applies the remaining progress
		this.loadedAchievement.progress = achievementProgress;
		// maxValue is set before SetProgress assigns the value, because a Slider clamps its value
		// to the current maximum.
		progressBar.maxValue = this.loadedAchievement.target;
		this.coinRewardText.text = this.loadedAchievement.coinReward.ToString();
		this.expRewardText.text  = this.loadedAchievement.expReward.ToString();
		Debug.Log(string.Format("DEBUG fd>   {0} - {1} == {2}", this.loadedAchievement.progress, this.loadedAchievement.target, achievementProgress));
		SetProgress(loadedAchievement.progress);
	}

	public int GetCoinsReward() {
		return this.loadedAchievement.coinReward;
    }
	public int GetExpRewards() {
		return this.loadedAchievement.expReward;
    }

	public void SetProgress(int progress) {
		Debug.Log(this.loadedAchievement.type + ":  Setting progrtess to " + progress + ". its target is: " + this.loadedAchievement.target);
		progressText.text = progress + " / " + this.loadedAchievement.target;
		progressBar.value = progress;

		// At or above the target, for example 10 / 10, the panel button becomes interactable.
		// Below it, the button is disabled.
		if (progress >= this.loadedAchievement.target) {
			ToggleClaimable(true);
			return;
		}
		ToggleClaimable(false);
	}

	/// <summary>
	/// Toggles a graphical and interactable effect for a claimable achievement.
    /// </summary>
	/// <param name="claimable">If the achievement is claimable or not.</param>
	public void ToggleClaimable(bool claimable) {
		Debug.Log("Claimamble: " + claimable.ToString()); 
		this.claimable = claimable;
		this.panelButton.interactable = claimable;
		// A claimable bar is shown full. Otherwise the value set by SetProgress stays.
		progressBar.value = claimable? progressBar.maxValue : progressBar.value;
		this.claimButton.sprite = claimable? claimableBtnSprite : originalButtonSprite;
		this.progressBarPanel.sprite = claimable? claimableBarBg : originalBarSprite;
		this.panelButton.image.sprite = claimable? claimableBgSprite : originalBg;
		
	}
}
