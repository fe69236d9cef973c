// Stand-in for TextMesh Pro: the UI text (TMP_Text, TextMeshProUGUI) and the input field.
using UnityEngine.Events;
using UnityEngine.UI;

namespace TMPro
{
    public class TMP_Text : MaskableGraphic
    {
        string text_ = "";

        public virtual string text
        {
            get => text_;
            set => text_ = value;
        }
    }

    public class TextMeshProUGUI : TMP_Text
    {
    }

    public class TMP_InputField : Selectable
    {
        string text_ = "";

        public UnityEvent<string> onValueChanged { get; set; } = new UnityEvent<string>();
        public UnityEvent<string> onEndEdit { get; set; } = new UnityEvent<string>();

        /// <summary>
        /// Whether the field has been activated for typing.
        /// </summary>
        public bool isFocused { get; private set; }

        /// <summary>
        /// The field's text; a change fires onValueChanged.
        /// </summary>
        public string text
        {
            get => text_;
            set
            {
                value ??= "";
                if (value == text_) return;
                text_ = value;
                onValueChanged.Invoke(text_);
            }
        }

        public void ActivateInputField()
        {
            isFocused = true;
        }
    }
}
