/*
 * Fills one side's intro panel with that player's skin, rating, name and ability cards, and
 * remembers where the panel started so Intro can move it back there.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class IntroPanel : MonoBehaviour
{
    [SerializeField] private TextMeshProUGUI ratingText;
    [SerializeField] private TextMeshProUGUI nameText;
    [SerializeField] private Image skillCardPrimary;
    [SerializeField] private Image skillCardSecondary;
    [SerializeField] private SkinChanger skinChanger;
    const int MAX_ABILITIES = 2;

    public Vector3 originalPosition { get; set; }

    public void Init(Equip equip, int rating, string name, List<AbilityName> abilities, Sprite[] abilitiesIcons)
    {
        // Recorded before Intro moves the panel, so OpenPanels can return it here.
        originalPosition = transform.position;
        skinChanger.Init(equip);
        Debug.Log("INITING + " + gameObject.name);
        Image[] skillcards = new[] {skillCardPrimary, skillCardSecondary};

        // At most two cards are shown; icons are looked up by the ability's enum value, and unused
        // cards are left as they are.
        var numberOfAbilities = abilities.Count > MAX_ABILITIES ? MAX_ABILITIES : abilities.Count;

        for (int i = 0; i < numberOfAbilities; i++)
        {
            skillcards[i].gameObject.SetActive(true);
            skillcards[i].sprite = abilitiesIcons[(int) abilities[i]];
        }

        ratingText.text = rating.ToString();
        nameText.text = name;
    }
}
