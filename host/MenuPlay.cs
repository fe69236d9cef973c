// The menu's play, skills and leaderboard screens: PlayScreen with its two skill slots, league
// label and Play button; the skills screen with the SkillGalery, its ten slots and two picked
// slots; the leaderboard's 50 rows and its LeaderboardManager, which starts with the menu.
using Assets.SimpleLocalization;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static partial class Scenes
{
    static partial void BuildPlay(MenuParts m)
    {
        GameObject play = m.play.gameObject;
        MenuScreen skills = AddScreen<MenuScreen>(m, "Skills", PanelType.COIN, BackButtonAction.TO_PREVIOUS);
        SkillGalery galery = skills.gameObject.AddComponent<SkillGalery>();
        galery.skillsSprites = Art.Sprites(SkillCards());
        SkillSlot[] slots = new SkillSlot[PlayerData.ABILITY_COUNT];
        for (int i = 0; i < slots.Length; i++)
        {
            slots[i] = SkillSlot("Skill_" + (AbilityName)i, skills.gameObject, m.shop);
        }
        SkillSlot[] picked = new SkillSlot[2];
        for (int i = 0; i < picked.Length; i++)
        {
            int idx = i;
            picked[i] = SkillSlot("Picked" + (i + 1), skills.gameObject, m.shop, () => galery.DeselectAbility(idx));
        }
        Set(galery, "slots", slots);
        Set(galery, "pickedSlots", picked);

        PlayScreen playScreen = play.AddComponent<PlayScreen>();
        LocalizedText league = Text("League", play).gameObject.AddComponent<LocalizedText>();
        SkillSlot[] playSlots = new SkillSlot[2];
        for (int i = 0; i < playSlots.Length; i++)
        {
            playSlots[i] = SkillSlot("PlaySkill" + (i + 1), play, m.shop);
            playSlots[i].gameObject.AddComponent<ScreenSwitcher>().followingScreen = skills;
        }
        Set(playScreen, "skillGalery", galery);
        Set(playScreen, "skillSlots", playSlots);
        Set(playScreen, "ratingText", league);
        Button("PlayMatch", play, playScreen.PlayGame);
    }

    /// <summary>
    /// A skill slot: the card button, its count, the deselect icon (a button when given an action),
    /// the picked and shadow overlays that lie over the card, and the shop button that switches to
    /// the shop.
    /// </summary>
    static SkillSlot SkillSlot(string name, GameObject parent, MenuScreen shop, UnityAction deselect = null)
    {
        SkillSlot slot = Image(name, parent, "skill_slot").gameObject.AddComponent<SkillSlot>();
        GameObject go = slot.gameObject;
        GameObject deselectIcon = deselect == null ? Image("Deselect", go, "deselect").gameObject : Button("Deselect", go, deselect).gameObject;
        Set(slot, "content", Button("Card", go));
        Button pickedOverlay = Button("PickedOverlay", go);
        Button shadowOverlay = Button("Shadow", go);
        pickedOverlay.gameObject.AddComponent<Cover>();
        shadowOverlay.gameObject.AddComponent<Cover>();
        Button shopButton = Button("Shop", go);
        shopButton.gameObject.AddComponent<ScreenSwitcher>().followingScreen = shop;
        TextMeshProUGUI count = Text("Count", go);
        Set(slot, "countsText", count);
        Set(slot, "countGo", count.gameObject);
        Set(slot, "deselectIcon", deselectIcon);
        Set(slot, "pickedOverlay", pickedOverlay);
        Set(slot, "shadowOverlay", shadowOverlay);
        Set(slot, "shopButton", shopButton);
        deselectIcon.SetActive(false);
        pickedOverlay.gameObject.SetActive(false);
        shadowOverlay.gameObject.SetActive(false);
        shopButton.gameObject.SetActive(false);
        return slot;
    }

    static partial void BuildLeaderboard(MenuParts m)
    {
        ScrollRect scrollView = UI<ScrollRect>("ScrollView", m.leaderboard.gameObject);
        LeagueRow[] rows = new LeagueRow[50];
        for (int i = 0; i < rows.Length; i++)
        {
            Image panel = Image("LeagueRow" + (i + 1), scrollView.gameObject, "league_row");
            rows[i] = panel.gameObject.AddComponent<LeagueRow>();
            Set(rows[i], "placeText", Text("Place", panel.gameObject));
            Set(rows[i], "ratingText", Text("Rating", panel.gameObject));
            Set(rows[i], "playerNameText", Text("Name", panel.gameObject));
            Set(rows[i], "rowPanel", panel);
            Set(rows[i], "playerPanelSprite", Art.Sprite("league_row_player"));
        }
        // On an object of its own that is active from the start, so that its players are loaded
        // before Play can be pressed.
        LeaderboardManager manager = Make<LeaderboardManager>("LeaderboardManager", m.canvas, l =>
        {
            Set(l, "leagueRows", rows);
            Set(l, "namesFile", Art.Text("Names.txt"));
            Set(l, "scrollView", scrollView);
        });
        Set(m.play.GetComponent<PlayScreen>(), "leaderboardManager", manager);
    }
}
