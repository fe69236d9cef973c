/*
 * Prepares the play menu. Awake shows the player's league from their rating, each enable fills the
 * first two skill slots from the saved ability choices, and PlayGame loads the gameplay scene.
 */
using Assets.SimpleLocalization;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class PlayScreen : MonoBehaviour
{
    [SerializeField]
    private SkillGalery skillGalery;
    [SerializeField]
    private SkillSlot[] skillSlots;
    [SerializeField]
    private LocalizedText ratingText;
    [SerializeField]
    private LeaderboardManager leaderboardManager;

    public void PlayGame()
    {
        leaderboardManager.SetOponentname();
        Debug.Log("PlayingGame");
        SceneManager.LoadScene("GamePlay", LoadSceneMode.Single);
        SoundBoard.PlaySoundEffect(SoundEffect.PLAY_2);
    }



    void Awake()
    {
        RewardManager rewardManager = new RewardManager(PlayerData.GetData().rating);

        // Ranks come in groups of four per league. Rank 6 gives key League_1 and, unless it is the
        // top rank, subdivision text 3.
        ratingText.LocalizationKey = "League_" + rewardManager.GetCurrentRank() / 4;
        if (rewardManager.GetCurrentRank() != rewardManager.GetMaxRank())
        {
            ratingText.AdditionalText = ((rewardManager.GetCurrentRank() % 4) + 1).ToString();
        }
    }

    void OnEnable()
    {
        var playerData = PlayerData.GetData();

        // Every slot is cleared first, so a BLANK choice leaves its slot empty instead of showing
        // an earlier ability.
        foreach (var item in skillSlots)
        {
            item.ClearSlot();
        }

        for (int i = 0; i < 2; i++)
        {
            if (playerData.selectedAbilities[i] != (int)AbilityName.BLANK)
            {
                AbilityName abilityName = (AbilityName)playerData.selectedAbilities[i];
                skillGalery.SetSlot(skillSlots[i], abilityName);
            }
            else
            {
                Debug.Log("no ability selected for slot: " + i);
            }  
        }
    }
}
