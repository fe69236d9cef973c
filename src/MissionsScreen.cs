/*
 * Manages four active mission slots and a big reward. The big reward is earned by completing four
 * missions and is then locked behind a two-hour cooldown. Mission data comes from a text asset
 * loaded into a float table; columns 1 to 3 of a row feed the Mission built for a slot, and the
 * mission id determines its type. OnEnable uses the saved availability time to decide whether the
 * big reward shows a countdown or is ready, replays the claim overlay after a pack opening, and
 * rebuilds every row from the saved active missions. CompleteMission swaps a finished slot for a
 * fresh mission from GetAvailableMission and advances the big reward counter, which
 * SetBigRewardProgress saves and displays.
 */
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class MissionsScreen : MonoBehaviour
{
    [SerializeField]
    private TextAsset missionsInfo;

    private const int BIG_REWARD_TARGET = 4;
    private const int BIG_REWARD_COOLDOWN = 2;
    private const int MISSIONS_COUNT = 19;

    [SerializeField]
    private TextMeshProUGUI completeMissionsText;
    [SerializeField]
    private Sprite[] missionIcons;
    [SerializeField]
    private MissionRow[] missionRows;
    [SerializeField]
    private Timer rewardTimer;
    [SerializeField]
    private PackManager packManager;
    [SerializeField]
    private MenuScreen packOpeningScreen;

    [Header("BigReward")]
    [SerializeField]
    private Image panelImage;
    [SerializeField]
    private Image frameImage;
    [SerializeField]
    private Sprite bigRewardNormal;
    [SerializeField]
    private Sprite bigRewardClaimable;
    [SerializeField]
    private Sprite bigRewardClaimed;
    [SerializeField]
    private Sprite bigRewardTime;


    [SerializeField]
    private Sprite framelClaimable;
    [SerializeField]
    private Sprite framelNormal;
    [SerializeField]
    private GameObject claimButton;
    [SerializeField]
    private GameObject content;
    [SerializeField]
    private GameObject timer;

    [SerializeField]
    private GameObject rewardImage;
    [SerializeField]
    private GameObject completitionTexts;
    [SerializeField]
    private GameObject timeToRewardTexts;
    [SerializeField]
    private GameObject shadow;

    [SerializeField]
    private TextMeshProUGUI rewardTimeText;
    [SerializeField]
    private Image claimedOverlay;

    private int bigRewardProgress;
    private RewardType[] rewardTypes = new RewardType[] {RewardType.COINS, RewardType.EXP, RewardType.COINS, RewardType.EXP, RewardType.COINS, RewardType.EXP, RewardType.COINS };
    private Mission[] missions;
    private float[][] missionsData;
    private PlayerData playerData;
    private bool pendingClaimAnimation;

    const string NEW_REWARD_TIME = "newRewardTime";

    void Awake()
    {
        // This length is provisional; StartTimer re-initialises the timer with the actual seconds
        // remaining.
        rewardTimer.Init(60);
        // Rows are indexed by mission id, and columns 1, 2 and 3 are read when building a Mission.
        missionsData = DataLoader.LoadData(missionsInfo, 4, true);
        playerData = PlayerData.GetData();
        // Holds one Mission per slot, which OnEnable fills in slot order.
        missions = new Mission[4];
    }

    /// <summary>
    /// Saves first. It then shows the "n / 4" counter, or from 4 upward switches the panel to its
    /// claimable look.
    /// </summary>
    void SetBigRewardProgress(int progress)
    {
        bigRewardProgress = progress;
        playerData.SaveBigRewardProgress(bigRewardProgress);

        if (bigRewardProgress < BIG_REWARD_TARGET)
        {
            completeMissionsText.text = bigRewardProgress + " / " + BIG_REWARD_TARGET;
        }
        else
        {
            SetBigRewardClaimable();
        }
    }

    void SetBigRewardClaimable()
    {
        completitionTexts.SetActive(false);
        claimButton.SetActive(true);
        frameImage.sprite = framelClaimable;
        panelImage.sprite = bigRewardClaimable;
        completitionTexts.SetActive(false);
    }

    public void StartTimer()
    {
        // The remaining time is derived from the saved availability moment. TimeSpan.Hours is only
        // the hours component, which covers the two-hour cooldown.
        TimeSpan timeToReward = (playerData.bigRewardAvailable - DateTime.Now);
        rewardTimeText.text = String.Format("{0}h, {1}min, {2}s", timeToReward.Hours, timeToReward.Minutes, timeToReward.Seconds);
        Debug.Log("Starting timer");
        Debug.Log((int)timeToReward.TotalSeconds);
        rewardTimer.Init((int)(timeToReward.TotalSeconds));
        rewardTimer.StartTimer();
        // Assigned with =, so it replaces any handler from an earlier OnEnable. Each tick
        // recomputes the time from DateTime.Now; once the saved moment has passed, the panel
        // switches to ready and the timer stops.
        rewardTimer.OnTimeChanged = () =>
        {
            var rewardTimeDuration = (playerData.bigRewardAvailable - DateTime.Now);

            if (rewardTimeDuration.TotalSeconds < 0)
            {
                SetBigRewardReady();
                rewardTimer.StopTimer();

            }
            else
            {
                rewardTimeText.text = String.Format("{0}h, {1}min, {2}s", rewardTimeDuration.Hours, rewardTimeDuration.Minutes, rewardTimeDuration.Seconds);
            }
        };
    }

    public void PlayClaimedOverlay()
    {
        claimedOverlay.gameObject.SetActive(true);
        // Tweens the overlay alpha from 1 down to 0.3 over 1.5 seconds with an ease-in sine,
        // reusing panelImage's colour channels, then hides the overlay.
        LeanTween.value(claimedOverlay.gameObject, value =>
        {
            Color newColor = panelImage.color;
            newColor.a = value;
            claimedOverlay.color = newColor;
        }, 1f, 0.3f, 1.5f)
            .setEaseInSine().setOnComplete(() => {
            claimedOverlay.gameObject.SetActive(false);
        });
    }

    public bool IsRewardAvailable()
    {
        // True once the current local time reaches or passes the saved availability moment.
        return DateTime.Compare(DateTime.Now, playerData.bigRewardAvailable) >= 0;
    }

    public void SetBigRewardClaimed()
    {
        frameImage.sprite = framelNormal;
        completitionTexts.gameObject.SetActive(false);
        content.SetActive(true);
        shadow.SetActive(true);
        rewardImage.SetActive(false);
        timeToRewardTexts.SetActive(true);
        claimButton.SetActive(false);
        panelImage.sprite = bigRewardNormal;
    }

    /// <summary>
    /// The next claim becomes possible two hours from now. Progress returns to 0 through
    /// SetBigRewardProgress, so the reset is saved. pendingClaimAnimation makes the next OnEnable,
    /// after the pack screen closes, play the claimed overlay.
    /// </summary>
    public void ClaimBigReward()
    {
        DateTime rewardTime = DateTime.Now.AddHours(BIG_REWARD_COOLDOWN);
        playerData.SaveBigRewardTime(rewardTime);

        SetBigRewardProgress(0);
        pendingClaimAnimation = true;

        packManager.PreparePack(PackType.RANDOM_GEAR);
        ScreenManger.SwitchScreen(packOpeningScreen);

        SoundBoard.PlaySoundEffect(SoundEffect.BIG_REWARD);
    }

    public void SetBigRewardReady()
    {
        frameImage.sprite = framelNormal;
        completitionTexts.SetActive(true);
        timeToRewardTexts.SetActive(false);
        rewardImage.SetActive(true);
        shadow.gameObject.SetActive(false);
    }

    void OnEnable()
    {
        Debug.Log("<color=red> OnEnable </color>");
        if (!IsRewardAvailable())
        {
            SetBigRewardClaimed();
            StartTimer();
            Debug.Log("Big reward unavailable");
        }
        else
        {
            Debug.Log("Big reward available");
            SetBigRewardReady();
        }

        // Only ClaimBigReward sets this flag. It is consumed here, so the overlay plays once per
        // claim.
        if (pendingClaimAnimation)
        {
            if (!IsRewardAvailable())
            {
                SetBigRewardClaimed();
            }

            pendingClaimAnimation = false;
            PlayClaimedOverlay();
            Debug.Log("Shoudl be playing animation of claim");
        }
        else
        {
            Debug.Log("Shouldnt be playinganimationof claim");

        }


        int i = 0;

        bigRewardProgress = playerData.missionsBigRewardProgress;
        completeMissionsText.text = bigRewardProgress + " / " + BIG_REWARD_TARGET;

        // Slot i pairs activeMissions[i] with activeMissionsProgress[i]. Rows are indexed by slot,
        // and icons by mission type.
        foreach (var missionId  in playerData.activeMissions)
        {
            MissionType missionType = GetMissionType(missionId);

            missions[i] = new Mission(missionId, missionType, (int)missionsData[missionId][1], playerData.activeMissionsProgress[i], (RewardType)(int)missionsData[missionId][3], (int)missionsData[missionId][2]);
            missionRows[i].Init(missions[i], missionIcons[(int)missionType], i);
            i++;
        }

        // Applied after the rows, so a saved count of 4 or more shows the claimable panel.
        if (bigRewardProgress >= BIG_REWARD_TARGET)
        {
            Debug.Log(bigRewardProgress + " PROG<<<");
            SetBigRewardClaimable();
        }
    }

    /// <summary>
    /// Id 0 maps to LOGIN. Every other id falls in a group of three: (id + 2) / 3 gives 1 for ids
    /// 1-3, 2 for ids 4-6 and 6 for ids 16-18.
    /// </summary>
    private MissionType GetMissionType(int missionId)
    {
        if (missionId == 0)
        {
            return MissionType.LOGIN;
        }

        return (MissionType)((missionId + 2) / 3);
    }

    public void CompleteMission(Mission mission, int missionSlot)
    {
        Debug.Log("Mission completed> " + playerData.activeMissions[missionSlot]);
        // This runs before the slot's row is reinitialised, so the finished mission's type is
        // still on a row and is excluded from the pick.
        int missionId = GetAvailableMission();
        playerData.activeMissions[missionSlot] = missionId;
        playerData.activeMissionsProgress[missionSlot] = 0;
        playerData.missionsUsed[missionId] = true;

        int activeMissionId = playerData.activeMissions[missionSlot];
        MissionType missionType = GetMissionType(activeMissionId);

        playerData.SaveMissions();

        Mission newMission = new Mission(activeMissionId, missionType, (int)missionsData[activeMissionId][1], playerData.activeMissionsProgress[missionSlot], (RewardType)(int)missionsData[activeMissionId][3], (int)missionsData[activeMissionId][2]);
        missionRows[missionSlot].Init(newMission, missionIcons[(int)missionType], missionSlot);

        // Each completed mission adds one toward the big reward.
        SetBigRewardProgress(bigRewardProgress + 1);

    }

    public void Test()
    {
        for (int i = 0; i < playerData.missionsUsed.Length; i++)
        {
            Debug.Log(String.Format("mission:{0} is used: {1}",i, playerData.missionsUsed[i]));
        }
    }

    /// <summary>
    /// Picks a random unused mission id whose type is not shown on any row. It marks which of the
    /// seven types, grouped as in GetMissionType, still have an unused id, then removes the types
    /// currently on the rows, draws one remaining type and finally one of its unused ids.
    /// </summary>
    private int GetAvailableMission()
    {
        int idx = 0;
        // 19 / 3 + 1 gives 7 entries, one per type.
        bool[] availableMissionTypes = new bool[(MISSIONS_COUNT/3)+1];
        int availableMissionsCount = 0;
        foreach (var isUsed in playerData.missionsUsed)
        {
            var missionType = idx == 0 ? 0 : (idx+2) / 3;
            if (!isUsed)
            {
                availableMissionTypes[missionType] = true;
                availableMissionsCount ++;
            }
            idx++;
        }
        List<int> availableMissionTypeIds = new List<int>();

        idx = 0;
        foreach (var item in availableMissionTypes)
        {
            if (item && !availableMissionTypeIds.Contains(idx))
            {
                availableMissionTypeIds.Add(idx);
            }
            idx++;
        }

        foreach (var missionRow in missionRows)
        {
            availableMissionTypeIds.Remove((int)missionRow.GetMission().missionType);
        }

        Debug.Log(String.Format("You have '{0}' missions left and '{1} available mission types'", availableMissionsCount, availableMissionTypeIds.Count));

        // When no type is left, every used flag is cleared and saved and the search runs again.
        // With all ids unused, the retry finds a type whenever the rows show fewer than seven
        // types.
        if (availableMissionTypeIds.Count == 0)
        {
            for (int i = 0; i < availableMissionTypes.Length; i++)
            {
                availableMissionTypes[i] = true;
            }
            playerData.missionsUsed = new bool[MISSIONS_COUNT];
            playerData.SaveMissions();
            return GetAvailableMission();
        }

        int missionTypeId = availableMissionTypeIds[UnityEngine.Random.Range(0, availableMissionTypeIds.Count)];
        // Computes the first id of the chosen type: type 1 starts at 1 and type 2 at 4. Type 0
        // gives -2, which is raised to 0, and only one id is scanned for it.
        int missionId = missionTypeId * 3 - 2;

        if (missionId <= 0)
        {
            missionId = 0;
        }
        List<int> availableMissionIds = new List<int>();

        for (int i = 0; i < (missionTypeId == 0 ? 1 : 3); i++)
        {
            if (!playerData.missionsUsed[missionId+i])
            {
                availableMissionIds.Add(missionId + i);
            }
        }
        // The chosen type was marked for having an unused id, so this list is not empty. Integer
        // Random.Range excludes its upper bound, so every collected id can be drawn.
        return availableMissionIds[UnityEngine.Random.Range(0, availableMissionIds.Count)];

    }

    void Update()
    {
        // F1 to F4 add 500 progress with arguments 0 to 3. F5 and F6 force the big reward panel's
        // claimable and ready looks, and T logs every used flag.
        if (Input.GetKeyDown(KeyCode.F1))
        {
            playerData.AddMissionProgress(0, 500);
        }

        if (Input.GetKeyDown(KeyCode.F2))
        {
            playerData.AddMissionProgress(1, 500);
        }

        if (Input.GetKeyDown(KeyCode.F3))
        {
            playerData.AddMissionProgress(2, 500);
        }

        if (Input.GetKeyDown(KeyCode.F4))
        {
            playerData.AddMissionProgress(3, 500);
        }

        if (Input.GetKeyDown(KeyCode.F5))
        {
            SetBigRewardClaimable();
        }

        if (Input.GetKeyDown(KeyCode.F6))
        {
            SetBigRewardReady();
        }

        if (Input.GetKeyDown(KeyCode.T))
        {
            Test();
        }
    }
}
