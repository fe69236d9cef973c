/*
 * On awake sets the localization language to the name of a supported system language, and any
 * other language falls back to "English" after a log. The call always passes English.
 */
using UnityEngine;
using Assets.SimpleLocalization;
using TMPro;

public class MultiLanguage : MonoBehaviour
{
    void Awake()
    {
        LocalizationManager.Language = GetLanguage(SystemLanguage.English);
    }

    string GetLanguage(SystemLanguage language)
    {
        if (language == SystemLanguage.Spanish
            || language == SystemLanguage.Italian
            || language == SystemLanguage.Portuguese
            || language == SystemLanguage.Russian
            || language == SystemLanguage.German
            || language == SystemLanguage.English)
        {
            return language.ToString();
        }

        Debug.Log("Language unrecognized");
        return "English";
    }
}
