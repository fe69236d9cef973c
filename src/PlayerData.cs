/*
 * Holds the player's saved profile in one shared instance and mirrors changes into Unity
 * PlayerPrefs. The profile covers coins, experience, rating, name, equipment, abilities, owned
 * items, missions, achievements, battle pass claims, volumes and a reward timestamp. GetData
 * creates the instance on first use, and the constructor loads each section from its own key,
 * falling back to a default string when nothing is saved. Arrays are stored as comma-joined
 * strings and read back by fixed-length parse loops, so each save format must keep the entry count
 * its loader expects.
 */
using System.Linq;
using System.Collections.Generic;
using System;
using UnityEngine;

public class PlayerData
{
    private const int CUSTOMIZABLE_ITEMS_COUNT = 5;
    public int coins { get; set; }
    public int experience { get; set; }
    public int rating { get; set; }
    public string playerName;

    public Equip equip;

    /// <summary>
    /// Count held per ability, indexed by ability number; ABILITY_COUNT entries once loaded.
    /// </summary>
    public int[] abilitiesInventory { get; set; }
    /// <summary>
    /// The two chosen ability numbers; SaveAbilities persists only indices 0 and 1.
    /// </summary>
    public int[] selectedAbilities = new int[2];

    /// <summary>
    /// Per-item progress, 66 entries after loading, laid out in consecutive blocks per Customizable
    /// category; an entry counts as unlocked once it reaches the matching maxItems entry.
    /// </summary>
    public int[] ownedItems;
    public int[] maxItems;
    public ShopData shopData { get; set; }

    public const int ABILITY_COUNT = 10;

    public ShopData GetShopData()
    {
        return shopData;
    }

    /// <summary>
    /// Parallel arrays: activeMissionsProgress[i] belongs to the mission id in activeMissions[i].
    /// </summary>
    public int[] activeMissions = new int[4];
    public int[] activeMissionsProgress = new int[4];
    internal static PlayerData data;

    public int[] achievementTiers;
    public int[] achievementProgress;



    const string GOLD_KEY = "gold";
    const string EXP_KEY = "exp";
    const string RATING_KEY = "rating";
    public bool[] battlepassClaims;
    const string BPASS_CLAIMS_KEY = "battlepassTiers";
    const string EQUP_KEY = "equip";
    const string ACH_TIER = "ach_tiers";
    const string ACH_PROGRESS = "ach_progress";
    const string ABILITIES_KEY = "abilities";
    const string SELECTED_ABILITIES_KEY = "selectedAbilities";
    const string MISSIONS_ACTIVE = "missionsActive";
    const string MISSIONS_PROGREES = "missionsProgress";
    const string MISSIONS_USED = "missionsPassed";
    const string BIG_REWARD_PROGRESS = "bigRewardProgress";
    const string BIG_REWARD_AVAILABILITY = "bigRewardAvailability";
    const string OWNED_ITEMS = "ownedItems";
    const string PLAYER_NAME = "playerName";

    public int missionsBigRewardProgress;
    /// <summary>
    /// One flag per mission id 0 to 18; generation marks each chosen id, and loading expects 19
    /// saved flags.
    /// </summary>
    public bool[] missionsUsed = new bool[19];


    public DateTime bigRewardAvailable;

    public float musicVolume;
    public float effectsVolume;




    public string dateFormat = @"yyyy'-'MM'-'dd'T'HH':'mm':'ss";
    /// <summary>
    /// LoadMissions must run before the login check below, because AddMissionProgress searches
    /// activeMissions.
    /// </summary>
    public PlayerData()
    {
        // A second construction returns here with its own fields left at defaults; the loaded
        // profile is the one held in data.
        if (data != null)
            return;
        data = this;
        // A new player starts with 250 coins and zero experience and rating.
        coins = PlayerPrefs.GetInt(GOLD_KEY, 250);
        experience = PlayerPrefs.GetInt(EXP_KEY, 0);
        rating = PlayerPrefs.GetInt(RATING_KEY, 0);

        musicVolume = PlayerPrefs.GetFloat("music", 1.0f);
        effectsVolume = PlayerPrefs.GetFloat("effects", 1.0f);

        playerName = PlayerPrefs.GetString(PLAYER_NAME, "Player");
        ownedItems = LoadOwnedItems();

        bigRewardAvailable = GetBigRewardTime();
        shopData = new ShopData();

        battlepassClaims = GetBattlepasClaims();
        equip = GetEquip();
        abilitiesInventory = GetAbilities();
        LoadAchievements();
        LoadMissions();


        // Only the day of year is compared, so the first run on each new day adds one LOGIN
        // progress. With no saved value the default is yesterday, so a first run also counts.
        string lastLoginKey = "tejm";
        DateTime dateLastLoggedIn = DateTime.Parse(PlayerPrefs.GetString(lastLoginKey,
                                                     DateTime.Now.AddDays(-1).ToString(dateFormat)));
        int lastLoggedInDay = dateLastLoggedIn.DayOfYear;
        if (lastLoggedInDay != DateTime.Now.DayOfYear)
        {
            PlayerPrefs.SetString(lastLoginKey, DateTime.Now.ToString(dateFormat));
            AddMissionProgress(MissionType.LOGIN, 1);
        }
    }

    /// <summary>
    /// Saves both volumes and applies them to the SoundBoard audio sources at once.
    /// </summary>
    public void SetVolume(float musicVolume, float effectsVolume)
    {
        this.musicVolume = musicVolume;
        this.effectsVolume = effectsVolume;

        PlayerPrefs.SetFloat("music", musicVolume);
        PlayerPrefs.SetFloat("effects", effectsVolume);
        SoundBoard.musicAudioSource.volume = musicVolume;
        SoundBoard.effectsAudioSource.volume = effectsVolume;

        Debug.Log($"{effectsVolume} <<");


    }

    /// <summary>
    /// Applies the volumes loaded by the constructor without saving them again.
    /// </summary>
    public void InitVolume()
    {
        SoundBoard.musicAudioSource.volume = musicVolume;
        SoundBoard.effectsAudioSource.volume = effectsVolume;
    }

    /// <summary>
    /// Block length (ABILITY_COUNT for FACE, 14 otherwise) minus the unlocked count. When
    /// GetUnlockedTiers hits the end of ownedItems it reports 0, so the full length comes back.
    /// </summary>
    public int GetAvailableTiers(Customizable category)
    {
        var unlockedTiers = GetUnlockedTiers(category);
        int length = category == Customizable.FACE? ABILITY_COUNT : 14;
        Debug.Log("____________________ " + length + "  " + unlockedTiers);
        return length - unlockedTiers;
        
    }
    public int GetUnlockedTiers(Customizable category)
    {
        int startingIndex = 0;
        int length = category == Customizable.FACE ? ABILITY_COUNT : 14;
        
        // Blocks up to and including FACE start at category*14; later ones are offset back by 4,
        // which equals 14 minus FACE's ABILITY_COUNT length. For example, value 3 gives 42 in the
        // first case and 38 in the second.
        if (category <= Customizable.FACE)
        {
            startingIndex += ((int)category * 14);
        }
        else
        {
            startingIndex += (int)category * 14 - 4;
        }

        int unlockedCount = 0;

        for (int i = startingIndex; i < startingIndex + length; i++)
        {
            // Running past the end of ownedItems abandons the count and returns 0 rather than a
            // partial total.
            if (i == ownedItems.Length)
            {
                Debug.Log(i + " iCounts: " + length);
                return 0;
            }
            Debug.Log(i + " Length:" + ownedItems.Length + " cat: " + category);
            if(ownedItems[i] >= maxItems[i])
            {
                unlockedCount++;
            }
        }
        Debug.Log("You have unlocked Tiers:" + unlockedCount);
        return unlockedCount;
    }

    public void ChangeNickname(string name)
    {
        playerName = name;
        PlayerPrefs.SetString(PLAYER_NAME, name);
    }

    public static PlayerData GetData()
    {
        if (data == null)
            data = new PlayerData();

        return data;
    }


    /// <summary>
    /// A missing key yields the "-1" default and an all-zero array; a shorter saved list leaves the
    /// trailing slots at 0.
    /// </summary>
    private int[] LoadOwnedItems()
    {
        string loaded = PlayerPrefs.GetString(OWNED_ITEMS, "-1");
        int[] items = new int[66];
        //New player has no items
        if (loaded.Equals("-1"))
            return items;
        var strings = loaded.Split(',');
        int i = 0;
        foreach (var item in strings)
        {
            items[i] = int.Parse(item);
            i++;
        }
        return items;
    }

    /// <summary>
    /// Uses the comma-joined form that LoadOwnedItems parses.
    /// </summary>
    public void SaveOwnedItems()
    {
        string toSave = string.Join(",", ownedItems.Select(b => b.ToString()).ToArray());
        PlayerPrefs.SetString(OWNED_ITEMS, toSave);
    }



    /// <summary>
    /// Either restores the four active missions, their progress and the used flags, or, when
    /// nothing is saved, generates a fresh set and saves it.
    /// </summary>
    private void LoadMissions()
    {
        string missionLoaded = PlayerPrefs.GetString(MISSIONS_ACTIVE, "None");

        string missionsUsedLoad = PlayerPrefs.GetString(MISSIONS_USED, "None");
        string missionsProgress = PlayerPrefs.GetString(MISSIONS_PROGREES, "0,0,0,0");
        

        missionsBigRewardProgress = PlayerPrefs.GetInt(BIG_REWARD_PROGRESS, 0);


        string[] missions = missionLoaded.Split(',');
        string[] used = missionsUsedLoad.Split(',');
        string[] progress = missionsProgress.Split(',');

        int[] generatedMissions = new int[4];
        if (missions[0].Equals("None"))
        {
            missionsUsed = new bool[19];

            List<int> missionTypes = new List<int>();
            // Types 0 to 6 are candidates; each pick is removed so the four missions get distinct
            // types.
            for (int i = 0; i < 7; i++)
            {
                missionTypes.Add(i);
            }

            for (int i = 0; i < generatedMissions.Length; i++)
            {
                int chosenMissionType = missionTypes[UnityEngine.Random.Range(0, missionTypes.Count)];
                // Random.Range(0, 3) yields 0, 1 or 2, so type t maps to t*3, t*3-1 or t*3-2,
                // while type 0 always maps to id 0. Example: type 2 gives 6, 5 or 4.
                int missionId = chosenMissionType == 0 ? 0 : chosenMissionType * 3 - UnityEngine.Random.Range(0, 3);
                generatedMissions[i] = missionId;
                missionTypes.Remove(chosenMissionType);
                missionsUsed[missionId] = true;
                Debug.Log(string.Format("<color=red> Generated mission: {0} </color>." +
                    " Type is: {1}", missionId, (MissionType)chosenMissionType));
            }
            // Progress is not parsed on this path, so activeMissionsProgress keeps its initial
            // zeros.
            activeMissions = generatedMissions;
            SaveMissions();
            return;
        }


        // Each saved string must hold at least four numeric entries, as SaveMissions writes them.
        for (int i = 0; i < 4; i++)
        {
            activeMissions[i] = int.Parse(missions[i]);
            activeMissionsProgress[i] = int.Parse(progress[i]);
        }

        // Expects 19 flags in bool.ToString form.
        for (int i = 0; i < missionsUsed.Length; i++)
        {
            missionsUsed[i] = bool.Parse(used[i]);
        }
    }

    public void SaveMissions()
    {
        Debug.Log("Saving missions");
        string missions = string.Join(",", activeMissions.Select(b => b.ToString()).ToArray());
        string used = string.Join(",", missionsUsed.Select(b => b.ToString()).ToArray());
        string progress = string.Join(",", activeMissionsProgress.Select(b => b.ToString()).ToArray());

        PlayerPrefs.SetString(MISSIONS_ACTIVE, missions);
        PlayerPrefs.SetString(MISSIONS_USED, used);
        PlayerPrefs.SetString(MISSIONS_PROGREES, progress);
    }

    public void SaveBigRewardProgress(int progress)
    {
        PlayerPrefs.SetInt(BIG_REWARD_PROGRESS, progress);
        missionsBigRewardProgress = progress;
    }

    /// <summary>
    /// Type t owns ids t*3-2 to t*3, the same range the generator draws from; type 2 matches 4, 5
    /// or 6. For type 0 the range is -2 to 0, which catches id 0. The first active mission in range
    /// gets the progress.
    /// </summary>
    public void AddMissionProgress(MissionType missionType, int progress = 1)
    {
        int missionId = ((int)missionType) * 3 - 2;
        int ctr = 0;
        foreach (var item in activeMissions)
        {
            if (item >= missionId && item < missionId + 3)
            {
                missionId = item;
                break;
            }
            ctr++;
        }
        // No mission of this type is active: the loop ran through all four slots, so nothing
        // changes.
        if (ctr == activeMissionsProgress.Length)
            return;


        Debug.Log(string.Format("Mission idx: {0}, {1}", ctr, missionType));
        activeMissionsProgress[ctr] += progress;
        SaveMissions();
    }

    public void AddMissionProgress(int activeMission, int progress)
    {
        activeMissionsProgress[activeMission] += progress;
        SaveMissions();
    }

    /// <summary>
    /// The default is twenty "False" entries joined by commas, the same text SaveBattlepass
    /// produces for an all-false array, so both forms go through bool.Parse.
    /// </summary>
    private bool[] GetBattlepasClaims()
    {
        var claims = new bool[20];
        string defaultUnclaimed = "";
        for (int i = 0; i < 20; i++)
        {
            if (i != 19)
                defaultUnclaimed += "False,";
            else
                defaultUnclaimed += $"False";
        }
        string claimsStr = PlayerPrefs.GetString(BPASS_CLAIMS_KEY, defaultUnclaimed);
        var strings = claimsStr.Split(',');
        int ctr = 0;
        foreach (var item in strings)
        {
            claims[ctr] = bool.Parse(item);
            ctr++;
        }

        return claims;
    }

    public void SaveBattlepass(bool[] claims)
    {
        string toSave = string.Join(",", claims.Select(b => b.ToString()).ToArray());
        // Keeps the passed array itself, not a copy.
        this.battlepassClaims = claims;
        Debug.Log("Saving: " + toSave);
        PlayerPrefs.SetString(BPASS_CLAIMS_KEY, toSave);

    }


    /// <summary>
    /// A "none" name becomes a null slot, matching what SaveSkin writes for empty slots.
    /// </summary>
    private Equip GetEquip()
    {
        string equpdStr = PlayerPrefs.GetString(EQUP_KEY, $"none,none,ir,none,asset 92");

        Item[] itemsEquiped = new Item[CUSTOMIZABLE_ITEMS_COUNT];
        string[] assetNames = equpdStr.Split(',');

        for (int i = 0; i < CUSTOMIZABLE_ITEMS_COUNT; i++)
        {
            itemsEquiped[i] = assetNames[i].Equals("none") ? null : new Item(assetNames[i]);
        }



        return new Equip(itemsEquiped);

    }

    /// <summary>
    /// Restores six progress values and six tiers from parallel strings indexed by AchievementType.
    /// </summary>
    private void LoadAchievements()
    {
        string achProgressLoaded = PlayerPrefs.GetString(ACH_PROGRESS, "0,0,0,0,0,0");
        string achTiersLoaded = PlayerPrefs.GetString(ACH_TIER, "0,0,0,0,0,0");

        var achPrgStrs = achProgressLoaded.Split(',');
        var achTiStrs = achTiersLoaded.Split(',');

        achievementProgress = new int[6];
        achievementTiers = new int[6];

        for (int i = 0; i < 6; i++)
        {
            achievementProgress[i] = int.Parse(achPrgStrs[i]);
            achievementTiers[i] = int.Parse(achTiStrs[i]);
        }
    }
    private void SaveAchievements()
    {
        string achProgr = string.Join(",", achievementProgress.Select(b => b.ToString()).ToArray());
        string achTiers = string.Join(",", achievementTiers.Select(b => b.ToString()).ToArray());


        PlayerPrefs.SetString(ACH_PROGRESS, achProgr);
        PlayerPrefs.SetString(ACH_TIER, achTiers);
    }

    /// <summary>
    /// Also fills selectedAbilities from its own key as a side effect; the defaults select
    /// abilities 0 and 2.
    /// </summary>
    private int[] GetAbilities()
    {
        string abilitiesLoaded = PlayerPrefs.GetString(ABILITIES_KEY, "3,50,3,0,0,0,0,0,0,0");
        string selectedAbils = PlayerPrefs.GetString(SELECTED_ABILITIES_KEY, "0,2");

        var abiStr = abilitiesLoaded.Split(',');
        int[] abilities = new int[ABILITY_COUNT];

        for (int i = 0; i < ABILITY_COUNT; i++)
        {
            abilities[i] = int.Parse(abiStr[i]);
        }

        var selectStr = selectedAbils.Split(',');
        selectedAbilities[0] = int.Parse(selectStr[0]);
        selectedAbilities[1] = int.Parse(selectStr[1]);

        return abilities;
    }

    /// <summary>
    /// With consuming set, every selected non-BLANK slot whose ability count is 0 or less is set to
    /// -1 and the selection is saved. This happens before the counts themselves are written.
    /// </summary>
    public void SaveAbilitiesInventory(bool consuming = false)
    {
        if (consuming)
        {
            for (int i = 0; i < selectedAbilities.Length; i++)
            {
                if(selectedAbilities[i] != (int)AbilityName.BLANK)
                {
                    Debug.Log(abilitiesInventory.Length + " <<<<<<<  " + i);
                    Debug.Log(selectedAbilities.Length + " <<<<<<< this.abilitiesInventoryi[]" + selectedAbilities[i]);
                    if (abilitiesInventory[selectedAbilities[i]] <= 0)
                    {
                        selectedAbilities[i] = -1;
                        SaveAbilities(selectedAbilities);
                    }
                }
                
            }
        }
        string toSave = string.Join(",", abilitiesInventory.Select(b => b.ToString()).ToArray());
        PlayerPrefs.SetString(ABILITIES_KEY, toSave);
    }

    

    public void SaveBigRewardTime(DateTime dateTime)
    {
        bigRewardAvailable = dateTime;
        PlayerPrefs.SetString(BIG_REWARD_AVAILABILITY, bigRewardAvailable.ToString(dateFormat));
    }

    private DateTime GetBigRewardTime()
    {
        // With nothing saved, the current time is returned.
        return System.DateTime.Parse(PlayerPrefs.GetString(BIG_REWARD_AVAILABILITY,
                                                     DateTime.Now.ToString(dateFormat)));
    }

    /// <summary>
    /// Empty slots are written as "none", the form GetEquip reads; also plays UI_BUTTON_3.
    /// </summary>
    public void SaveSkin(Equip equip)
    {
        string toSave = "";
        string[] types = new string[equip.items.Length];
        for (int i = 0; i < equip.items.Length; i++)
        {
            if (equip.items[i] == null)
                types[i] = "none";
            else
                types[i] = equip.items[i].assetName;
        }
        toSave = string.Join(",", types);
        this.equip = equip;
        PlayerPrefs.SetString(EQUP_KEY, toSave);
        SoundBoard.PlaySoundEffect(SoundEffect.UI_BUTTON_3);
        Debug.Log($"Saving equip... SaveString is: " + toSave);
    }

    /// <summary>
    /// A negative amount subtracts; the new total is saved at once, as in AddExperience and
    /// AddRating.
    /// </summary>
    public void AddCoins(int coins)
    {
        this.coins += coins;
        PlayerPrefs.SetInt(GOLD_KEY, this.coins);
    }

    public void AddExperience(int experience)
    {
        this.experience += experience;
        PlayerPrefs.SetInt(EXP_KEY, this.experience);
    }

    internal void SaveAbilities(int[] selectedAbilities)
    {
        this.selectedAbilities = selectedAbilities;
        PlayerPrefs.SetString(SELECTED_ABILITIES_KEY, selectedAbilities[0] + "," + selectedAbilities[1]);
    }

    /// <summary>
    /// Overwrites tier and progress together, whereas AddAchievementProgress only increments
    /// progress and leaves the tier unchanged.
    /// </summary>
    public void SetAchievementProgress(AchievementType achievement, int tier, int progress)
    {
        achievementProgress[(int)achievement] = progress;
        achievementTiers[(int)achievement] = tier;
        SaveAchievements();
    }
    public void AddAchievementProgress(AchievementType achievement, int progress = 1)
    {
        achievementProgress[(int)achievement] += progress;
        SaveAchievements();
    }

    internal void AddRating(int ratingGained)
    {
        rating += ratingGained;
        PlayerPrefs.SetInt(RATING_KEY, rating);
    }
}
