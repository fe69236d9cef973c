/*
 * Lets the player pick the localization language with left and right buttons that cycle through a
 * fixed language list, showing the matching flag and saving the choice in PlayerPrefs. On start it
 * restores a saved index, or else finds the list entry that matches the localization manager's
 * current language. flagSprites must follow the same order as the language list, since one index
 * selects both.
 */
using UnityEngine;
using UnityEngine.UI;
using Assets.SimpleLocalization;
public class LanguageChanger : MonoBehaviour
{
    public Sprite[] flagSprites;
    public Button leftButton;
    public Button rightButton;

    public Image flag;    

    SystemLanguage chosenLanguage = SystemLanguage.English;
    int chosenIndex;

    SystemLanguage[] availbleLanguages = new SystemLanguage[] {
        SystemLanguage.English,
        SystemLanguage.French,
        SystemLanguage.Italian,
        SystemLanguage.Spanish,
        SystemLanguage.Portuguese,
        SystemLanguage.Russian,
        SystemLanguage.German,
    };

    // Start is called before the first frame update
    void Start()
    {
        // -1 marks that no choice has been saved yet.
        chosenIndex = PlayerPrefs.GetInt("chosenLanguage", -1);
        if (chosenIndex == -1)
        {
            chosenIndex = 0;
            foreach (var language in availbleLanguages)
            {
                if (language.ToString() == LocalizationManager.Language)
                {
                    chosenLanguage = language;
                    // Applying the match also saves it, so the next start takes the saved-index
                    // branch.
                    SetLanguage(chosenIndex);
                    break;
                }
                chosenIndex++;
            }
        }
        else
        {
            SetLanguage(chosenIndex);
        }

        leftButton.onClick.AddListener(CycleLeft);
        rightButton.onClick.AddListener(CycleRight);
    }

    void SetLanguage(int index)
    {
        LocalizationManager.Language = availbleLanguages[index].ToString();
        Debug.Log(string.Format("CHQOSEN INDEX: {0} and its lang: {1}",index,  availbleLanguages[index].ToString()));
        flag.sprite = flagSprites[index];
        chosenIndex = index;

        PlayerPrefs.SetInt("chosenLanguage", chosenIndex);
    }

    public void CycleRight()
    {
        chosenIndex++;

        // Wrapping uses the flag count, e.g. with seven flags index 7 goes back to 0.
        if (chosenIndex >= flagSprites.Length)
        {
            chosenIndex = 0;
        }
        SoundBoard.PlaySoundEffect(SoundEffect.MENU_CLICK);

        SetLanguage(chosenIndex);
    }

    public void CycleLeft()
    {
        chosenIndex--;

        if (chosenIndex == -1)
        {
            // Going left from 0 wraps to the last flag, index 6 with seven flags.
            chosenIndex = flagSprites.Length - 1 ;
        }
        SoundBoard.PlaySoundEffect(SoundEffect.MENU_CLICK);
        SetLanguage(chosenIndex);
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
