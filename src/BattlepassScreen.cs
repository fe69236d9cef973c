/*
 * Drives a 20-tier reward track. It builds cumulative experience totals for each tier, places the
 * player's experience on a slider measured in tiers, and shows each tier as locked, claimable or
 * claimed from the saved claim flags. Awake loads the saved cycle, builds the totals and wires
 * each tier's claim button to ClaimRewards; OnEnable then refreshes the track and scrolls to the
 * player's position. Claiming pays coins or opens a gear pack. Once experience passes the last
 * total and every tier is claimed, the cycle counter advances, claims are cleared and the totals
 * are rebuilt.
 */
using UnityEngine;
using UnityEngine.UI;

public class BattlepassScreen : MonoBehaviour
{
    [SerializeField]
    private BattlepassTier[] battlepasTiers;
    [SerializeField]
    private int[] tiersWithPack;

    private int reachedTier;
    private bool[] claimedTiers;
    /// <summary>
    /// Holds the cumulative experience needed to reach each tier. GenerateTargets fills it and
    /// UpdateBattlepass reads it by tier index, so the tier count is expected to stay within these
    /// 20 slots.
    /// </summary>
    private int[] tiersTargetSum = new int[20];

    private const int BASE_GOLD = 20;
    private const int BASE_EXP = 50;
    private const float XP_MULTIPLIER = 1.2f;
    private const float REWARD_MULTIPLIER = 1.2f;


    [SerializeField]
    private Slider progressBar;

    [SerializeField]
    private MenuManager menuManager;
    [SerializeField]
    private PackManager packManager;
    [SerializeField]
    private MenuScreen packOpeningScreen;

    [SerializeField]
    private ScrollRect scrollView;

    private float initScroll = -1;
    private bool effectAvailable = true;

    private int battlepassCycle;

    public int QUADRATIC_ADDITIVE;
    /// <summary>
    /// When this is zero or above, OnEnable overwrites the player's experience with it before the
    /// track is drawn.
    /// </summary>
    public int START_EXPERIENCE;

    private PlayerData playerData;


    void Awake()
    {

        battlepassCycle = PlayerPrefs.GetInt("cycle", 0);
        playerData = PlayerData.GetData();

        GenerateTargets();
        Debug.LogWarning("Debug value "+ playerData.experience);

        // Only indices below the tier count get a listener. buttonId is copied on each iteration,
        // so each lambda keeps its own tier index.
        for (int i = 0; i < battlepasTiers.Length+BASE_GOLD*battlepassCycle; i++)
        {
            var buttonId = i;
            if (i < battlepasTiers.Length)
            {
                battlepasTiers[i].claimButton.onClick.AddListener(() => ClaimRewards(buttonId));
            }
        }


        for (int i = 0; i < tiersWithPack.Length; i++)
        {
            battlepasTiers[tiersWithPack[i]].packReward = true;
        }
        // This sets the maximum to the final cumulative total. UpdateBattlepass later replaces it
        // with the tier count, and that is the scale CenterToProgress uses.
        progressBar.maxValue = tiersTargetSum[tiersTargetSum.Length-1];
    }


    private void GenerateTargets()
    {
        int sum = 0;
        Debug.Log("Generating Targets");
        for (int i = 0; i < battlepasTiers.Length+BASE_GOLD*battlepassCycle; i++)
        {

            // Indices wrap every 20 steps, so later cycles overwrite the same 20 slots. Each step
            // costs 50 * 1.2^i and is added to the previous slot: at i = 0 the total is 50, and at
            // i = 1 it is 60 + 50 = 110. At i = 20, 40 and so on, slot 0 builds on the last slot,
            // which still holds the previous cycle's final total, so totals keep growing across
            // cycles.
            int tierIdx = i % BASE_GOLD;
            sum = (int) (BASE_EXP * Mathf.Pow(XP_MULTIPLIER, i));

            if (tierIdx == 0 && i >= BASE_GOLD)
            {
                sum += tiersTargetSum[tiersTargetSum.Length - 1];
            }
            else if (i != 0)
            {
                sum += tiersTargetSum[tierIdx - 1];
            }
            tiersTargetSum[tierIdx] = sum;
            Debug.Log("Tier: " + i + " req: " + sum + " TierIdx: " + tierIdx);
        }
    }

    public void ScrollEnded()
    {
        initScroll = -1;
        effectAvailable = true;
        Debug.Log("Scroll Eneded");
    }

    public void Scrolled()
    {
    }

    void OnEnable()
    {
        if (START_EXPERIENCE >= 0)
        {
            playerData.experience = START_EXPERIENCE;
        }
        UpdateBattlepass();
        CenterToProgress();

    }

    /// <summary>
    /// This relies on claimedTiers having been loaded by UpdateBattlepass. Tiers flagged in Awake
    /// from tiersWithPack open a random gear pack instead of paying coins. In both cases the flag
    /// is saved and the tier is shown as claimed.
    /// </summary>
    public void ClaimRewards(int tier)
    {
        SoundBoard.PlaySoundEffect(SoundEffect.SMALL_REWARD);
        if (!battlepasTiers[tier].packReward)
        {
            menuManager.AddCoins(battlepasTiers[tier].GetReward());

        }
        else
        {
            packManager.PreparePack(PackType.RANDOM_GEAR);
            ScreenManger.SwitchScreen(packOpeningScreen);
        }
        claimedTiers[tier] = true;
        playerData.SaveBattlepass(claimedTiers);
        battlepasTiers[tier].SetClaimed();


    }

    void CenterToProgress()
    {
        // Example: with a maximum of 20 tiers and a slider value of 5.5, the position is 5.5 / 20
        // - 0.08 = 0.195, which shifts the view back by 0.08 of the scroll range.
        scrollView.horizontalNormalizedPosition = (progressBar.value / progressBar.maxValue ) - 0.08f;
        Debug.Log(string.Format("{0} == {1} / {2}",scrollView.horizontalNormalizedPosition, progressBar.value, progressBar.maxValue));
    }

    bool IsCompleted()
    {
        // Returns true when no saved claim flag is false, and also when the array is empty.
        bool isCompleted = true;

        foreach (var item in playerData.battlepassClaims)
        {
            if (!item)
            {
                isCompleted = false;
                break;
            }
        }
        return isCompleted;
    }
    public void UpdateBattlepass()
    {

        int exp = PlayerData.GetData().experience;
        Debug.Log("Expier " + exp);
        claimedTiers = PlayerData.GetData().battlepassClaims;

        // Past the last total the bar is filled, and a fully claimed track rolls into the next
        // cycle. The slider values set here are recomputed below.
        if (exp > tiersTargetSum[tiersTargetSum.Length - 1])
        {
            Debug.Log("More than 20 lvl");
            progressBar.value = progressBar.maxValue;
            if (IsCompleted())
            {
                Debug.Log("Is completed");
                AddCycle();
                GenerateTargets();
            }
        }

        progressBar.maxValue = battlepasTiers.Length;

        reachedTier = 0;
        // reachedTier ends as the highest index whose total exp meets, or 0 if exp meets none.
        for (int i = 0; i < battlepasTiers.Length; i++)
        {
            if (exp < tiersTargetSum[i])
            {
                break;
            }
            reachedTier = i;
        }

        float singleTierSize = 1f;

        progressBar.value = (reachedTier + 1) * singleTierSize;

        // The fraction toward the next tier is added only below the final total, which keeps
        // reachedTier + 1 inside the array. With totals 50 and 110 and exp = 80, reachedTier is 0
        // and the bar reads 1 + 30 / 60 = 1.5. With exp = 30 the fraction is negative and the bar
        // reads about 0.67.
        if (exp < tiersTargetSum[tiersTargetSum.Length - 1])
        {
            float additionalProgress = (exp - tiersTargetSum[reachedTier]) / ((float)tiersTargetSum[reachedTier + 1] - tiersTargetSum[reachedTier]);
            progressBar.value += additionalProgress * singleTierSize;
            Debug.Log(string.Format("({0} - {1}) / {2} == {3}, {4}", exp, tiersTargetSum[reachedTier], (float)tiersTargetSum[reachedTier + 1], additionalProgress, progressBar.value));
        }


        for (int i = 0; i < battlepasTiers.Length; i++)
        {
            // Tier i pays 20 * 1.2^i coins before NumberFormatter.RoundToFive is applied, for
            // example 20 for the first tier and 24 for the second.
            battlepasTiers[i].Init(i + 1, NumberFormatter.RoundToFive(BASE_GOLD * Mathf.Pow(REWARD_MULTIPLIER, i)), tiersTargetSum[i]);

            if (exp >= tiersTargetSum[i])
            {
                if (claimedTiers[i])
                {
                    Debug.Log("Claimed == true");
                    battlepasTiers[i].SetClaimed();
                }
                else
                {
                    Debug.Log("Claimed == false");
                    battlepasTiers[i].SetDefault();
                    battlepasTiers[i].SetClaimable();
                }
            }
            else 
            {
                battlepasTiers[i].SetDefault();
            }
        }
    }

    /// <summary>
    /// Stores the incremented cycle in PlayerPrefs and saves the cleared claims. GenerateTargets
    /// must run afterwards so the totals match the new cycle.
    /// </summary>
    private void AddCycle()
    {
        Debug.Log("Add cycle");
        battlepassCycle++;
        for (int i = 0; i < claimedTiers.Length; i++)
        {
            claimedTiers[i] = false;
        }
        PlayerPrefs.SetInt("cycle", battlepassCycle);
        reachedTier = 0;

        playerData.SaveBattlepass(claimedTiers);


    }

}
