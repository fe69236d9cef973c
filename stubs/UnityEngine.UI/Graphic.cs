// Stand-in for UnityEngine.UI's graphics: Graphic (colour and rect), MaskableGraphic and Image.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Graphic : UIBehaviour
    {
        public Color color { get; set; } = Color.white;
        public bool raycastTarget { get; set; } = true;

        public RectTransform rectTransform => transform as RectTransform;
    }

    public class MaskableGraphic : Graphic
    {
    }

    public class Image : MaskableGraphic
    {
        float fillAmount_ = 1;

        public Sprite sprite { get; set; }

        /// <summary>
        /// The filled part, from 0 to 1.
        /// </summary>
        public float fillAmount
        {
            get => fillAmount_;
            set => fillAmount_ = Mathf.Clamp(value, 0, 1);
        }
    }
}
