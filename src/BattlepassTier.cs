using TMPro;
using UnityEngine.UI;
using UnityEngine;

/// <summary>
/// This class represents every tier equivalent to a level of a battlepass.
/// </summary>
public class BattlepassTier : MonoBehaviour {
	public bool packReward;

	[Header("Sprites")]
	[SerializeField] private Sprite rotatedBase;  // Every tier has a zigzag pattern, we flip it for aestethic balancing

	[Header("GameObjects")]
	[SerializeField] private GameObject greenHandle;
	[SerializeField] private GameObject handle;
	[SerializeField] private GameObject greenLink;
	[SerializeField] private GameObject claimOverlay;
	[SerializeField] private GameObject greenOverlay;
	[SerializeField] private GameObject reward;
	[SerializeField] private GameObject packOverlay;

	[Header("Texts")]
	[SerializeField] private TextMeshProUGUI rewardText;
	[SerializeField] private TextMeshProUGUI tierText;

	[Header("Image")]
	[SerializeField] private Image baseSprite;
	public Button claimButton;

	public int targetExp;
	private int rewardAmount;

	/// <summary>
	/// Class' constructor.
	/// </summary>
	/// <param name="tier">The level of the current tier.</param>
	/// <param name="rewardAmount">The amount in tang coins this level gives.</param>
	/// <param name="expRequired">The amount of experience tokens this tier claims.</param>
	public void Init(int tier, int rewardAmount, int expRequired) {
		tierText.text = tier.ToString();
		targetExp = expRequired;

		if (packReward) {
			packOverlay.SetActive(true);
			rewardText.transform.parent.gameObject.SetActive(false);
		} else {
			this.rewardAmount = rewardAmount;
			rewardText.text = rewardAmount.ToString();
		}

		// Rotates the tier sprite accordingly.
		if (tier % 2 == 0) {
			if (this.transform.rotation.eulerAngles == Vector3.zero) {
				this.transform.Rotate(new Vector3(0, 0, 180));
				baseSprite.sprite = rotatedBase;
        		reward.transform.Rotate(new Vector3(0, 0, 180));
        		greenLink.transform.Rotate(new Vector3(0, 0, 180));
        		greenOverlay.transform.Rotate(new Vector3(0, 0, 180));
        		handle.transform.Rotate(new Vector3(0, 0, 180));
        		claimOverlay.transform.Rotate(new Vector3(0, 0, 180));
			}
		}
	}

	public void SetClaimable() {
		this.claimOverlay.SetActive(true);
		this.greenHandle.SetActive(true);
		this.greenLink.SetActive(true);
	}
	
	public void SetDefault() {
		this.greenOverlay.SetActive(false);
		this.reward.SetActive(true);
		this.greenHandle.SetActive(false);
		this.greenLink.SetActive(false);
	}

	public void SetClaimed() {
		this.greenOverlay.SetActive(true);
		this.claimOverlay.SetActive(false);
		this.reward.SetActive(false);
		this.greenHandle.SetActive(true);
		this.greenLink.SetActive(true);
	}

	public int GetReward() {
		return this.rewardAmount;
	}
}
