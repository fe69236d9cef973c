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

        void Start()
        {
            Localize();
            LocalizationManager.LocalizationChanged += Localize;
        }

        void OnDestroy()
        {
            LocalizationManager.LocalizationChanged -= Localize;
        }

        void Localize()
        {
            GetComponent<TMP_Text>().text = LocalizationManager.Localize(localizationKey) + additionalText;
        }
    }
}
