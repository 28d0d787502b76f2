// Stand-in for the Unity engine (UnityEngine.UI and UnityEngine.EventSystems): UI components as
// plain state; nothing is drawn, laid out or clicked by a pointer. A click is simulated with
// onClick.Invoke(). Not Unity's code.
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    /// <summary>Base of the UI components that show something (Text, Image).</summary>
    [RequireComponent(typeof(RectTransform))]
    public class Graphic : MonoBehaviour
    {
        private Color _color = Color.white;

        public Color color
        {
            get { return _color; }
            set { _color = value; }
        }
    }

    public class Text : Graphic
    {
        private const int FontSize = 14;

        private string _text = "";

        public virtual string text
        {
            get { return _text; }
            set { _text = value ?? ""; }
        }

        /// <summary>An estimate of the width the text needs on one line: 0.55 of the 14-point font
        /// size per character of its longest line.</summary>
        public float preferredWidth
        {
            get
            {
                int longest = 0;
                foreach (string line in _text.Split('\n')) longest = Math.Max(longest, line.Length);
                return longest * FontSize * 0.55f;
            }
        }
    }

    public class Image : Graphic
    {
        private Sprite _sprite;
        private float _fillAmount = 1f;

        public Sprite sprite
        {
            get { return _sprite; }
            set { _sprite = value; }
        }

        /// <summary>Part of the image shown, from 0 to 1.</summary>
        public float fillAmount
        {
            get { return _fillAmount; }
            set { _fillAmount = Mathf.Clamp01(value); }
        }

        /// <summary>Sizes the rectangle to the sprite's size in pixels.</summary>
        public void SetNativeSize()
        {
            var rt = transform as RectTransform;
            if (_sprite == null || rt == null) return;
            rt.anchorMax = rt.anchorMin;
            rt.sizeDelta = _sprite.rect.size;
        }
    }

    /// <summary>Base of the UI components the player can interact with.</summary>
    [RequireComponent(typeof(RectTransform))]
    public class Selectable : MonoBehaviour
    {
        private bool _interactable = true;
        private Image _image;

        public bool interactable
        {
            get { return _interactable; }
            set { _interactable = value; }
        }

        /// <summary>The image that shows the control; by default the Image on the same object.</summary>
        public Image image
        {
            get
            {
                if (_image == null && gameObject != null) _image = GetComponent<Image>();
                return _image;
            }
            set { _image = value; }
        }
    }

    public class Button : Selectable
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent
        {
        }

        private ButtonClickedEvent _onClick = new ButtonClickedEvent();

        /// <summary>Listeners run when the button is clicked; a test clicks with onClick.Invoke().</summary>
        public ButtonClickedEvent onClick
        {
            get { return _onClick; }
            set { _onClick = value; }
        }
    }

    public class Toggle : Selectable
    {
        [Serializable]
        public class ToggleEvent : UnityEvent<bool>
        {
        }

        private ToggleEvent _onValueChanged = new ToggleEvent();

        public ToggleEvent onValueChanged
        {
            get { return _onValueChanged; }
            set { _onValueChanged = value; }
        }
    }

    public class InputField : Selectable
    {
        /// <summary>Called for each typed character; returns the character to insert (or '\0').</summary>
        public delegate char OnValidateInput(string text, int charIndex, char addedChar);

        private string _text = "";
        [NonSerialized] private bool _focused;

        /// <summary>Filter for typed characters. Setting text directly does not go through it.</summary>
        public OnValidateInput onValidateInput;

        public string text
        {
            get { return _text; }
            set { _text = value ?? ""; }
        }

        /// <summary>Gives the field the keyboard focus (recorded; there is no keyboard).</summary>
        public void ActivateInputField()
        {
            _focused = true;
        }
    }

    [RequireComponent(typeof(RectTransform))]
    public class ScrollRect : MonoBehaviour
    {
        private bool _horizontal = true;
        private bool _inertia = true;

        public bool horizontal
        {
            get { return _horizontal; }
            set { _horizontal = value; }
        }

        public bool inertia
        {
            get { return _inertia; }
            set { _inertia = value; }
        }
    }

    public class Scrollbar : Selectable
    {
        private float _size = 0.2f;

        /// <summary>Size of the handle as a part of the bar, from 0 to 1.</summary>
        public float size
        {
            get { return _size; }
            set { _size = Mathf.Clamp01(value); }
        }

        private float _value;

        /// <summary>The handle's position from 0 to 1; a change is reported to onValueChanged.</summary>
        public float value
        {
            get { return _value; }
            set
            {
                var clamped = Mathf.Clamp01(value);
                if (clamped == _value)
                {
                    return;
                }
                _value = clamped;
                onValueChanged.Invoke(_value);
            }
        }

        public int numberOfSteps { get; set; }

        public ScrollEvent onValueChanged = new ScrollEvent();

        public class ScrollEvent : UnityEngine.Events.UnityEvent<float>
        {
        }
    }

    [RequireComponent(typeof(RectTransform))]
    public class LayoutElement : MonoBehaviour
    {
        private float _minWidth = -1f;

        /// <summary>Smallest width a layout group gives the element; -1 when not set.</summary>
        public float minWidth
        {
            get { return _minWidth; }
            set { _minWidth = value; }
        }
    }

    [RequireComponent(typeof(RectTransform))]
    public class HorizontalLayoutGroup : MonoBehaviour
    {
        private float _spacing;
        private RectOffset _padding = new RectOffset();

        public float spacing
        {
            get { return _spacing; }
            set { _spacing = value; }
        }

        public RectOffset padding
        {
            get { return _padding; }
            set { _padding = value; }
        }
    }

    [RequireComponent(typeof(RectTransform))]
    public class GridLayoutGroup : MonoBehaviour
    {
        private Vector2 _cellSize = new Vector2(100f, 100f);
        private Vector2 _spacing;
        private int _constraintCount = 2;

        public Vector2 cellSize
        {
            get { return _cellSize; }
            set { _cellSize = value; }
        }

        public Vector2 spacing
        {
            get { return _spacing; }
            set { _spacing = value; }
        }

        public int constraintCount
        {
            get { return _constraintCount; }
            set { _constraintCount = Math.Max(1, value); }
        }
    }

    /// <summary>Lets the canvas receive pointer events; there are no pointers here.</summary>
    [RequireComponent(typeof(Canvas))]
    public class GraphicRaycaster : MonoBehaviour
    {
    }
}

namespace UnityEngine
{
    /// <summary>Margins inside a rectangle: left, right, top, bottom.</summary>
    [Serializable]
    public class RectOffset
    {
        private int _left;
        private int _right;
        private int _top;
        private int _bottom;

        public RectOffset()
        {
        }

        public RectOffset(int left, int right, int top, int bottom)
        {
            _left = left;
            _right = right;
            _top = top;
            _bottom = bottom;
        }
    }
}

namespace UnityEngine.EventSystems
{
    /// <summary>Routes input to the UI; current is the most recently enabled one.</summary>
    public class EventSystem : MonoBehaviour
    {
        public static EventSystem current { get; set; }

        private void OnEnable()
        {
            current = this;
        }

        private void OnDisable()
        {
            if (current == this) current = null;
        }
    }
}
