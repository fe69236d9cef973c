// Stand-in for the SimpleLocalization LocalizedText: shows the translation of its key, plus the
// additional text, on the text of its object, and again when the key or the language changes.
using TMPro;
using UnityEngine;

namespace Assets.SimpleLocalization
{
    public class LocalizedText : MonoBehaviour
    {
        string localizationKey;
        string additionalText = "";
        string localizedIn;

        public string LocalizationKey
        {
            get => localizationKey;
            set
            {
                localizationKey = value;
                Localize();
            }
        }

        public string AdditionalText
        {
            get => additionalText;
            set
            {
                additionalText = value;
                Localize();
            }
        }

        /// <summary>
        /// Fonts are not drawn in the stand-in, so there is no font to switch for the language.
        /// </summary>
        public void CheckFont()
        {
        }

        /// <summary>
        /// Localizes again only if the language changed since the key was set, so a text that the
        /// game filled in after setting the key is kept.
        /// </summary>
        void Start()
        {
            if (localizedIn != LocalizationManager.Language) Localize();
            LocalizationManager.LocalizationChanged += Localize;
        }

        void OnDestroy()
        {
            LocalizationManager.LocalizationChanged -= Localize;
        }

        void Localize()
        {
            localizedIn = LocalizationManager.Language;
            GetComponent<TMP_Text>().text = LocalizationManager.Localize(localizationKey) + additionalText;
        }
    }
}
