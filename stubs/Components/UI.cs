// Stand-in for Unity's UI components (UnityEngine.UI: Graphic, MaskableGraphic, Image, RawImage,
// Text, Selectable, Button, Slider). It draws nothing and takes no input of its own: it keeps what
// the scripts set (texts, colours, sprites, fill amounts, slider values) and runs the button and
// slider events when the host presses or slides them.
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        private Color graphicColor = new Color(1f, 1f, 1f, 1f);

        // The tint, white by default.
        public virtual Color color
        {
            get { return graphicColor; }
            set { graphicColor = value; }
        }

        // A UI object's transform is a RectTransform.
        public RectTransform rectTransform
        {
            get { return transform as RectTransform; }
        }
    }

    public class MaskableGraphic : Graphic
    {
    }

    public class Image : MaskableGraphic
    {
        public enum Type
        {
            Simple = 0,
            Sliced = 1,
            Tiled = 2,
            Filled = 3
        }

        private float fill = 1f;

        public Sprite sprite;

        // How the sprite is drawn (Filled for the countdown circles). Kept only.
        public Type type = Type.Simple;

        // The direction a radial fill runs. Kept only.
        public bool fillClockwise = true;

        // How much of the image is shown, clamped to 0..1 as in Unity.
        public float fillAmount
        {
            get { return fill; }
            set { fill = value < 0f ? 0f : (value > 1f ? 1f : value); }
        }
    }

    public class RawImage : MaskableGraphic
    {
        public Texture texture;
    }

    public class Text : MaskableGraphic
    {
        private string shown = "";

        public virtual string text
        {
            get { return shown; }
            set { shown = value ?? ""; }
        }
    }

    public class Selectable : MonoBehaviour
    {
        // Whether the control answers presses, true by default.
        public bool interactable = true;
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent
        {
        }

        // The listeners run when the host presses the button (the host checks that the object is
        // active in hierarchy and the button interactable first).
        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        // Listeners added at run time are not copied to a clone, as in Unity.
        internal override void AfterClone()
        {
            base.AfterClone();
            onClick = new ButtonClickedEvent();
        }
    }

    public class Slider : Selectable
    {
        public class SliderEvent : UnityEvent<float>
        {
        }

        private float sliderValue;
        private float sliderMin;
        private float sliderMax = 1f;

        // Runs with the new value whenever `value` changes (a change of the range that moves the
        // value too).
        public SliderEvent onValueChanged = new SliderEvent();

        // Clamped to minValue..maxValue (0..1 by default).
        public float value
        {
            get { return sliderValue; }
            set { Set(value); }
        }

        public float minValue
        {
            get { return sliderMin; }
            set
            {
                if (sliderMin == value)
                {
                    return;
                }
                sliderMin = value;
                Set(sliderValue);
            }
        }

        public float maxValue
        {
            get { return sliderMax; }
            set
            {
                if (sliderMax == value)
                {
                    return;
                }
                sliderMax = value;
                Set(sliderValue);
            }
        }

        private void Set(float input)
        {
            float v = input < sliderMin ? sliderMin : (input > sliderMax ? sliderMax : input);
            if (sliderValue == v)
            {
                return;
            }
            sliderValue = v;
            onValueChanged.Invoke(v);
        }

        // Listeners added at run time are not copied to a clone, as in Unity.
        internal override void AfterClone()
        {
            base.AfterClone();
            onValueChanged = new SliderEvent();
        }
    }
}
