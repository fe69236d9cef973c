// The menu's missions, achievements and battlepass screens: MissionsScreen with its 4 mission
// rows, reward timer and big reward; AchievementScreen with its 6 cards; BattlepassScreen with its
// 20 tiers in a scroll view.
using Assets.SimpleLocalization;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>
    /// Builds the missions screen on the object from Menu, which AddScreen leaves inactive, so
    /// MissionsScreen's Awake and Start do not run until the screen is first shown. Four rows are
    /// built first and the big reward panel after, and each part reaches its component only through
    /// the named Set calls at the end of its block.
    /// </summary>
    static partial void BuildMissions(MenuParts m)
    {
        GameObject screen = m.missions.gameObject;
        MissionsScreen missions = screen.AddComponent<MissionsScreen>();

        MissionRow[] rows = new MissionRow[4];
        for (int i = 0; i < rows.Length; i++)
        {
            // Both the array slot and the local hold the same MissionRow, so the Set calls below
            // fill in the component that missionRows will later hand to MissionsScreen.
            MissionRow row = rows[i] = UI<MissionRow>("MissionRow" + (i + 1), screen);
            GameObject go = row.gameObject;
            Image preview = Image("Preview", go);
            TextMeshProUGUI description = Text("Description", go);
            LocalizedText localized = description.gameObject.AddComponent<LocalizedText>();
            Slider bar = Slider("ProgressBar", go);
            // Fill lies under the slider's object with the plain bar sprite; the row receives this
            // image as sliderFill, together with both the normal and the full bar sprites.
            Image fill = Image("Fill", bar.gameObject, "mission bar");
            TextMeshProUGUI progress = Text("ProgressText", go);
            // Listeners run in the order they are added, so a click calls ClaimReward first and
            // ResetProgress second; swapping the two lines would reset before claiming.
            Button reward = Button("MissionReward" + (i + 1), go, row.ClaimReward);
            reward.onClick.AddListener(row.ResetProgress);
            // The reward button starts disabled; nothing in this method turns it back on, so the
            // row's own code has to do that.
            reward.interactable = false;
            GameObject content = Panel("RewardContent", reward.gameObject);
            Image icon = Image("RewardIcon", content);
            TextMeshProUGUI amount = Text("RewardText", content);

            Set(row, "progressBar", bar);
            Set(row, "normalBar", Art.Sprite("mission bar"));
            Set(row, "fullBar", Art.Sprite("mission bar full"));
            Set(row, "normalReward", Art.Sprite("mission reward"));
            Set(row, "fullbarReward", Art.Sprite("mission reward full"));
            Set(row, "normalBigReward", Art.Sprite("big reward"));
            Set(row, "claimableBigReward", Art.Sprite("big reward claimable"));
            Set(row, "expIcon", Art.Sprite("exp"));
            Set(row, "coinsIcon", Art.Sprite("coin"));
            Set(row, "sliderFill", fill);
            Set(row, "rewardIcon", icon);
            Set(row, "previewIcon", preview);
            Set(row, "reward", reward);
            Set(row, "rewardContent", content);
            Set(row, "progressText", progress);
            Set(row, "rewardText", amount);
            // Each row gets references back to the menu manager and to its own screen, in addition
            // to its widgets.
            Set(row, "menuManager", m.menuManager);
            Set(row, "missionsScreen", missions);
            Set(row, "localizedText", localized);
        }

        // The big reward panel starts with its completion texts, pack image, shadow and timer
        // visible; the time texts, the claim button and the claimed overlay start hidden.
        Image panel = Image("BigReward", screen, "big reward");
        Image frame = Image("Frame", panel.gameObject, "big reward frame");
        GameObject bigContent = Panel("Content", panel.gameObject);
        GameObject rewardImage = Image("RewardImage", bigContent, "big reward pack").gameObject;
        GameObject shadow = Image("Shadow", bigContent, "big reward shadow").gameObject;
        GameObject completion = Panel("CompletionTexts", bigContent);
        TextMeshProUGUI completed = Text("CompleteMissions", completion);
        // The false argument makes the panel start inactive, the same way AddScreen uses it for
        // every screen except the landing page.
        GameObject timeTexts = Panel("TimeToReward", bigContent, false);
        Text("NextRewardIn", timeTexts, "Next reward in");
        TextMeshProUGUI rewardTime = Text("RewardTime", timeTexts);
        // The claim button is a child of the panel itself, not of bigContent, so hiding the
        // content leaves the button's state unchanged.
        GameObject claim = Button("ClaimBigReward", panel.gameObject, missions.ClaimBigReward).gameObject;
        claim.SetActive(false);
        Timer timer = UI<Timer>("Timer", panel.gameObject);
        Image overlay = Image("ClaimedOverlay", panel.gameObject, "claimed");
        overlay.gameObject.SetActive(false);

        Set(missions, "missionsInfo", Art.Text("Missions.csv"));
        Set(missions, "completeMissionsText", completed);
        // Seven icon sprites are listed here, more than the four rows, in this order.
        Set(missions, "missionIcons", Art.Sprites("mission login", "mission skills", "mission goals", "mission wins",
            "mission matches", "mission gear packs", "mission skill packs"));
        Set(missions, "missionRows", rows);
        Set(missions, "rewardTimer", timer);
        Set(missions, "packManager", m.packManager);
        Set(missions, "packOpeningScreen", m.packOpening);
        Set(missions, "panelImage", panel);
        Set(missions, "frameImage", frame);
        Set(missions, "bigRewardNormal", Art.Sprite("big reward"));
        Set(missions, "bigRewardClaimable", Art.Sprite("big reward claimable"));
        Set(missions, "bigRewardClaimed", Art.Sprite("big reward claimed"));
        Set(missions, "bigRewardTime", Art.Sprite("big reward time"));
        Set(missions, "framelClaimable", Art.Sprite("big reward frame claimable"));
        Set(missions, "framelNormal", Art.Sprite("big reward frame"));
        Set(missions, "claimButton", claim);
        Set(missions, "content", bigContent);
        Set(missions, "timer", timer.gameObject);
        Set(missions, "rewardImage", rewardImage);
        Set(missions, "completitionTexts", completion);
        Set(missions, "timeToRewardTexts", timeTexts);
        Set(missions, "shadow", shadow);
        Set(missions, "rewardTimeText", rewardTime);
        Set(missions, "claimedOverlay", overlay);
    }

    /// <summary>
    /// Builds six achievement cards on the inactive achievements screen. Each card's root is a
    /// Button whose image is the panel sprite. The claimable sprites are handed over so the card
    /// can swap its panel, bar and claim images.
    /// </summary>
    static partial void BuildAchievements(MenuParts m)
    {
        GameObject screen = m.achievements.gameObject;
        AchievementScreen achievements = screen.AddComponent<AchievementScreen>();

        AchievementCard[] cards = new AchievementCard[6];
        for (int i = 0; i < cards.Length; i++)
        {
            Button panel = Button("Achievement" + (i + 1), screen);
            panel.image.sprite = Art.Sprite("achievement panel");
            AchievementCard card = cards[i] = panel.gameObject.AddComponent<AchievementCard>();
            GameObject go = card.gameObject;
            Image icon = Image("Icon", go);
            TextMeshProUGUI title = Text("Title", go);
            LocalizedText localized = title.gameObject.AddComponent<LocalizedText>();
            Image barPanel = Image("ProgressBarPanel", go, "achievement bar");
            Slider bar = Slider("ProgressBar", barPanel.gameObject);
            TextMeshProUGUI progress = Text("ProgressText", barPanel.gameObject);
            GameObject rewards = Panel("RewardPanel", go);
            Image("Coin", rewards, "coin");
            TextMeshProUGUI coins = Text("CoinReward", rewards);
            Image("Exp", rewards, "exp");
            TextMeshProUGUI exp = Text("ExpReward", rewards);
            // Unlike the panel, the claim target is only an Image with no Button; the card gets
            // both its default and its claimable sprite.
            Image claim = Image("ClaimButton", go, "achievement claim");

            Set(card, "localizedText", localized);
            Set(card, "progressBar", bar);
            Set(card, "coinRewardText", coins);
            Set(card, "expRewardText", exp);
            Set(card, "progressText", progress);
            Set(card, "iconImage", icon);
            Set(card, "claimableBgSprite", Art.Sprite("achievement panel claimable"));
            Set(card, "claimableBtnSprite", Art.Sprite("achievement claim claimable"));
            Set(card, "claimableBarBg", Art.Sprite("achievement bar claimable"));
            Set(card, "defaultButton", Art.Sprite("achievement claim"));
            Set(card, "claimableButton", Art.Sprite("achievement claim claimable"));
            Set(card, "panelButton", panel);
            Set(card, "rewardPanel", rewards);
            Set(card, "progressBarPanel", barPanel);
            Set(card, "claimButton", claim);
        }

        // The CSV is passed together with a column count of 7.
        Set(achievements, "achievementData", Art.Text("Achievements.csv"));
        Set(achievements, "dataColumns", 7);
        Set(achievements, "menuManager", m.menuManager);
        // Six icons for six cards. These two fields are assigned directly rather than through Set.
        achievements.icons = Art.Sprites("achievement wins", "achievement goals", "achievement gear packs",
            "achievement skill packs", "achievement exp", "achievement missions");
        achievements.achievementCards = cards;
    }

    /// <summary>
    /// Builds the battlepass: a scroll view whose content holds one progress slider and twenty
    /// tiers, all wired into BattlepassScreen.
    /// </summary>
    static partial void BuildBattlepass(MenuParts m)
    {
        GameObject screen = m.battlepass.gameObject;
        BattlepassScreen battlepass = screen.AddComponent<BattlepassScreen>();

        ScrollRect scroll = UI<ScrollRect>("ScrollView", screen);
        // Every time a drag on the scroll view ends, the EventTrigger calls ScrollEnded; lifting a
        // finger after a drag is the only way it fires.
        EventTrigger.Entry endDrag = new EventTrigger.Entry { eventID = EventTriggerType.EndDrag };
        endDrag.callback.AddListener(data => battlepass.ScrollEnded());
        scroll.gameObject.AddComponent<EventTrigger>().triggers.Add(endDrag);
        GameObject content = Panel("Content", scroll.gameObject);
        // The slider lies inside the scrolled content, so it moves together with the tiers.
        Slider bar = Slider("ProgressBar", content);

        BattlepassTier[] tiers = new BattlepassTier[20];
        for (int i = 0; i < tiers.Length; i++)
        {
            // Tier names count from 1, so index i is named "Tier" + (i + 1); for example, tiers[4]
            // is Tier5.
            BattlepassTier tier = tiers[i] = UI<BattlepassTier>("Tier" + (i + 1), content);
            GameObject go = tier.gameObject;
            Image baseImage = Image("Base", go, "tier base");
            GameObject handle = Image("Handle", go, "tier handle").gameObject;
            GameObject greenHandle = Image("GreenHandle", go, "tier handle green").gameObject;
            GameObject greenLink = Image("GreenLink", go, "tier link green").gameObject;
            GameObject reward = Panel("Reward", go);
            GameObject coins = Image("Coins", reward, "coin").gameObject;
            TextMeshProUGUI amount = Text("RewardText", coins);
            GameObject pack = Image("PackOverlay", reward, "RANDOM_GEAR pack top").gameObject;
            TextMeshProUGUI number = Text("TierText", go);
            GameObject claimOverlay = Panel("ClaimOverlay", go);
            // The claim button is a child of claimOverlay, which starts inactive, so the button
            // cannot be seen or pressed until the overlay is turned on.
            tier.claimButton = Button("ClaimTier" + (i + 1), claimOverlay);
            GameObject greenOverlay = Image("GreenOverlay", go, "tier claimed").gameObject;
            // The green handle, green link, pack overlay, claim overlay and claimed overlay all
            // start off. The base, grey handle, reward, coins and texts stay visible.
            foreach (GameObject hidden in new[] { greenHandle, greenLink, pack, claimOverlay, greenOverlay })
                hidden.SetActive(false);

            Set(tier, "rotatedBase", Art.Sprite("tier base rotated"));
            Set(tier, "greenHandle", greenHandle);
            Set(tier, "handle", handle);
            Set(tier, "greenLink", greenLink);
            Set(tier, "claimOverlay", claimOverlay);
            Set(tier, "greenOverlay", greenOverlay);
            Set(tier, "reward", reward);
            Set(tier, "packOverlay", pack);
            Set(tier, "rewardText", amount);
            Set(tier, "tierText", number);
            // The field named baseSprite receives the base Image, while rotatedBase above receives
            // a Sprite.
            Set(tier, "baseSprite", baseImage);
        }

        Set(battlepass, "battlepasTiers", tiers);
        // All four values are below 20. Read as indices into the tiers array, they are Tier5,
        // Tier10, Tier15 and Tier20, because names count from i + 1.
        Set(battlepass, "tiersWithPack", new[] { 4, 9, 14, 19 });
        Set(battlepass, "progressBar", bar);
        Set(battlepass, "menuManager", m.menuManager);
        Set(battlepass, "packManager", m.packManager);
        Set(battlepass, "packOpeningScreen", m.packOpening);
        Set(battlepass, "scrollView", scroll);
        // Set directly on the component after all the named fields have been injected.
        battlepass.START_EXPERIENCE = -1;
    }
}
