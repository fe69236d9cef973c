// Stand-in for UnityEngine.UI's controls: Selectable, Button (clicked through the pointer click
// handler, as a tap does), Slider and ScrollRect.
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Selectable : UIBehaviour
    {
        Image image_;

        public bool interactable { get; set; } = true;

        /// <summary>
        /// The Image on the control's object unless another is set.
        /// </summary>
        public Image image
        {
            get => image_ != null ? image_ : GetComponent<Image>();
            set => image_ = value;
        }

        /// <summary>
        /// There is no highlight or keyboard navigation in the stand-in, so selecting shows nothing.
        /// </summary>
        public void Select()
        {
        }
    }

    public class Button : Selectable, IPointerClickHandler
    {
        public UnityEvent onClick { get; set; } = new UnityEvent();

        public void OnPointerClick(PointerEventData eventData)
        {
            if (!IsActive() || !interactable) return;
            onClick.Invoke();
        }
    }

    public class Slider : Selectable
    {
        float value_, minValue_, maxValue_ = 1;
        bool wholeNumbers_;

        public UnityEvent<float> onValueChanged { get; set; } = new UnityEvent<float>();

        /// <summary>
        /// The handle, moved along its parent's width with the value.
        /// </summary>
        public RectTransform handleRect;

        public float value
        {
            get => value_;
            set => Set(value);
        }

        public float minValue
        {
            get => minValue_;
            set
            {
                minValue_ = value;
                Set(value_);
            }
        }

        public float maxValue
        {
            get => maxValue_;
            set
            {
                maxValue_ = value;
                Set(value_);
            }
        }

        public bool wholeNumbers
        {
            get => wholeNumbers_;
            set
            {
                wholeNumbers_ = value;
                Set(value_);
            }
        }

        /// <summary>
        /// Clamps (and rounds) the value, moves the handle and fires onValueChanged when it changed.
        /// </summary>
        void Set(float v)
        {
            v = Mathf.Clamp(v, minValue_, maxValue_);
            if (wholeNumbers_) v = Mathf.RoundToInt(v);
            bool changed = v != value_;
            value_ = v;
            if (handleRect != null && handleRect.parent is RectTransform area)
            {
                float t = maxValue_ == minValue_ ? 0 : (value_ - minValue_) / (maxValue_ - minValue_);
                Rect r = area.rect;
                handleRect.localPosition = new Vector3(r.x + t * r.width, handleRect.localPosition.y, handleRect.localPosition.z);
            }
            if (changed) onValueChanged.Invoke(value_);
        }
    }

    public class ScrollRect : UIBehaviour
    {
        public float horizontalNormalizedPosition { get; set; }
        public float verticalNormalizedPosition { get; set; } = 1;
    }
}
