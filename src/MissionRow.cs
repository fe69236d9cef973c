/*
 * Displays one mission in the missions list. Init copies the Mission's values, sets the icons and
 * localized text, and draws the progress. SetProgress clamps the progress and enables the reward
 * button once the target is met. ClaimReward pays coins or experience through MenuManager, passes
 * the mission and its slot to MissionsScreen.CompleteMission, and counts one COMPLETE_MISSION
 * achievement. ResetProgress returns the row to its empty, unclaimable look.
 */
using Assets.SimpleLocalization;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class MissionRow : MonoBehaviour
{
    [SerializeField]
    Slider progressBar;
    [SerializeField, Header("Sprites")]
    Sprite normalBar, fullBar;
    [SerializeField]
    Sprite normalReward, fullbarReward;
    [SerializeField]
    Sprite normalBigReward, claimableBigReward;
    [SerializeField]
    Sprite expIcon, coinsIcon;
    [SerializeField, Header("GameObjects")]
    Image sliderFill;
    [SerializeField]
    Image rewardIcon, previewIcon;
    [SerializeField]
    Button reward;
    [SerializeField]
    GameObject rewardContent;
    [SerializeField]
    TextMeshProUGUI progressText;
    [SerializeField]
    TextMeshProUGUI rewardText;
    [SerializeField]
    MenuManager menuManager;
    [SerializeField]
    MissionsScreen missionsScreen;
    [SerializeField]
    LocalizedText localizedText;

    RewardType rewardType;
    int targetProgress, missionSlot, currProgress, rewardCount;

    Mission loadedMission;
    public Mission GetMission()
    {
        return loadedMission;
    }

    public void Init(Mission mission, Sprite previewSprite, int missionSlot)
    {
        this.missionSlot = missionSlot;
        currProgress = mission.progress;
        targetProgress = mission.target;
        rewardCount = mission.rewardAmount;
        loadedMission = mission;
        rewardType = mission.rewardType;
        // Any reward type other than EXP shows the coins icon.
        rewardIcon.sprite = rewardType == RewardType.EXP ? expIcon : coinsIcon;

        previewIcon.sprite = previewSprite;


        progressBar.maxValue = targetProgress;
        rewardText.text = rewardCount.ToString();

        // The text key uses the mission type plus one. "[x]" in the translation is replaced by the
        // target, so a target of 5 fills in "5".
        localizedText.LocalizationKey = "Mission_" + ((int)loadedMission.missionType+1);
        localizedText.GetComponent<TextMeshProUGUI>().text = LocalizationManager.Localize("Mission_" + ((int)loadedMission.missionType+1)).Replace("[x]", targetProgress.ToString());
        localizedText.CheckFont();
        // Removing the handler before adding it keeps a single CheckFont handler even when Init
        // runs several times on the same row.
        LocalizationManager.LocalizationChanged -= localizedText.CheckFont;
        LocalizationManager.LocalizationChanged += localizedText.CheckFont;
        SetProgress(currProgress);
    }


    private void Awake()
    {
    }

    private void OnEnable()
    {
    }

    public void SetClaimable()
    {
        sliderFill.sprite = fullBar;
        reward.interactable = true;
    }

    public void ClaimReward()
    {
        SoundBoard.PlaySoundEffect(SoundEffect.SMALL_REWARD);
        // Only COINS and EXP pay out; other reward types go straight to completing the mission.
        if (rewardType == RewardType.COINS)
        {
            menuManager.AddCoins(rewardCount);
        }
        else if (rewardType == RewardType.EXP)
        {
            menuManager.AddExperience(rewardCount);

        }
        missionsScreen.CompleteMission(loadedMission, missionSlot);
        PlayerData.GetData().AddAchievementProgress(AchievementType.COMPLETE_MISSION, 1);
    }

    void Start()
    {

    }

    void GenerateRandomMission()
    {
        Random.Range(2, 4);
    }

    public void SetProgress(int progress)
    {
        // Progress above the target is capped, so 7 of 5 shows 5 / 5 and makes the reward
        // claimable.
        if(progress > targetProgress)
        {
            progress = targetProgress;
        }
        progressBar.value = progress;
        // Dropping below the target again doesn't undo SetClaimable; only ResetProgress restores
        // the normal bar and disables the button.
        if (progress == targetProgress)
        {
            SetClaimable();
        }
        else
        {
            progressBar.value = progress;
        }
        progressText.text = progress + " / " + targetProgress;
    }


    public void ResetProgress()
    {
        sliderFill.sprite = normalBar;
        reward.interactable = false;

        GenerateRandomMission();
        SetProgress(0);
    }

    private void callback(float value)
    {
        Debug.Log(value);
        progressBar.value = value;
    }
}
