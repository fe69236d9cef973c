/*
 * Shows the achievement cards. Each enable rebuilds every card from a loaded data table and the
 * player's saved progress. Each card's button pays out its coin and experience rewards and saves
 * the updated progress.
 */
using UnityEngine;

public class AchievementScreen : MonoBehaviour
{
    [SerializeField] TextAsset achievementData;
    [SerializeField] int dataColumns;
    [SerializeField] MenuManager menuManager;

    public Sprite[] icons;
    public AchievementCard[] achievementCards;

    float[][] data = new float[6][];

    int[] tiersReached;
    int[] progressMade;

    private void Awake()
    {
        foreach (AchievementCard card in achievementCards)
        {
            // Awake runs before the first OnEnable, so re-enabling the screen adds no extra
            // listeners. Rewards are read before ClaimRewards is called, and progress is saved
            // after it.
            card.panelButton.onClick.AddListener(delegate
            {
                menuManager.AddCoins(card.GetCoinsReward());
                menuManager.AddExperience(card.GetExpRewards());
                card.ClaimRewards();

                Achievement achievement = card.GetLoadedAchievement();
                PlayerData.GetData().SetAchievementProgress(achievement.type, achievement.GetTier(), achievement.progress);
            });
        }
    }

    private void OnEnable()
    {
        PlayerData playerData = PlayerData.GetData();
        progressMade = playerData.achievementProgress;
        tiersReached = playerData.achievementTiers;
        data = DataLoader.LoadData(achievementData, dataColumns, true);

        for (int i = 0; i < achievementCards.Length; i++)
        {
            AchievementCard card = achievementCards[i];
            Debug.Log("IDX: " + i);
            // Card i uses data row i, progress i, tier i and icon i, so each of these needs at
            // least as many entries as there are cards.
            Achievement achievement = new Achievement(data[i], progressMade[i], tiersReached[i]);
            card.Init(achievement, icons[i]);
        }
    }
}
