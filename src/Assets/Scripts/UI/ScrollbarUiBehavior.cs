/*
 * Turns a Unity Scrollbar into a stepped integer input for data binding. In Awake the component
 * subscribes to the scrollbar's change event, which rounds the scrollbar position to a step and
 * passes it to SetStep. SetStep clamps the step, computes the value, and notifies the binding only
 * when that value differs from Value. InitializeScrollbarValue sets Value first and then moves the
 * scrollbar, so the echoed change event finds an equal value. Value is the shared state: Step is
 * derived from it, and both the position and the label are drawn from it.
 */
using Foundation.Databinding;
using Passage.Assets.Scripts.Localization;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.UI
{
    /// <summary>
    /// Stepped slider of an object config panel. Step n (0 to StepCount - 1) stands for the value
    /// (StepStartingValue + n) * ValueMultiplier; a change made by the player raises
    /// OnBindingUpdate with that value as an int.
    /// </summary>
    public class ScrollbarUiBehavior : ObservableBehaviour
    {
        /// <summary>
        /// The property name passed to NotifyProperty when SetStep changes Value.
        /// </summary>
        public const string ValuePropertyName = "Value";

        public Scrollbar Scrollbar;
        public Text TitleText;
        public Text ValueText;
        public Image HandlerImage;

        public int StepStartingValue;
        /// <summary>
        /// Two steps unless set otherwise, as in RScrollbarUiBehavior's three.
        /// </summary>
        public int StepCount = 2;
        public int ValueMultiplier = 1;
        public bool ShowValueLabel;
        public string ValueLabelUnit;

        private HandlerColors _handlerColor;
        private string _titleKey;

        public int Value { get; private set; }

        public int Step
        {
            // Reverses the value mapping, with a multiplier of 0 treated as 1. With start -1 and
            // multiplier 1, a Value of 1 gives step 1 - (-1) = 2.
            get { return Value / (ValueMultiplier == 0 ? 1 : ValueMultiplier) - StepStartingValue; }
        }

        public HandlerColors HandlerColor
        {
            get { return _handlerColor; }
            // Goes through ChangeColor so that the handle image is recoloured as well as the field
            // being stored.
            set { ChangeColor(value); }
        }

        public string TitleKey
        {
            get { return _titleKey; }
            set
            {
                _titleKey = value;
                if (TitleText != null)
                {
                    TitleText.text = Translations.GetText(value);
                }
            }
        }

        /// <summary>
        /// Shows the value without raising OnBindingUpdate: Value is set before the scrollbar, so
        /// the scrollbar's change event finds nothing to report.
        /// </summary>
        public void InitializeScrollbarValue(int value)
        {
            Value = value;
            if (Scrollbar != null)
            {
                // The step count is set before the value so that the scrollbar snaps to the same
                // grid that Step uses.
                Scrollbar.numberOfSteps = StepCount;
                // Step as a fraction of the track. Step 2 of 3 gives 2 / 2 = 1. A StepCount of 1
                // or less gives 0, so no division by zero happens.
                Scrollbar.value = StepCount > 1 ? (float)Step / (StepCount - 1) : 0f;
            }
            UpdateValueLabel();
        }

        /// <summary>
        /// The player moved the slider to the given step.
        /// </summary>
        public void SetStep(int step)
        {
            // Positions coming from the scrollbar are already in range, so this clamp is for
            // direct callers.
            if (step < 0)
            {
                step = 0;
            }
            if (step > StepCount - 1)
            {
                step = StepCount - 1;
            }

            var value = (StepStartingValue + step) * ValueMultiplier;
            // Equal values stop here, so dragging within one step and the echo from
            // InitializeScrollbarValue notify nothing.
            if (value == Value)
            {
                return;
            }

            Value = value;
            UpdateValueLabel();
            NotifyProperty(ValuePropertyName, Value);
        }

        public void ChangeColor(HandlerColors handlerColor)
        {
            _handlerColor = handlerColor;
            if (HandlerImage != null)
            {
                HandlerImage.color = ToColor(handlerColor);
            }
        }

        protected override void Awake()
        {
            base.Awake();
            if (Scrollbar != null)
            {
                Scrollbar.onValueChanged.AddListener(OnScrollbarValueChanged);
            }
        }

        protected override void OnDestroy()
        {
            if (Scrollbar != null)
            {
                Scrollbar.onValueChanged.RemoveListener(OnScrollbarValueChanged);
            }
            base.OnDestroy();
        }

        private void OnScrollbarValueChanged(float position)
        {
            // The position runs from 0 to 1. With StepCount 3, a position of 0.7 gives 1.4, which
            // rounds to step 1.
            SetStep(Mathf.RoundToInt(position * (StepCount - 1)));
        }

        private void UpdateValueLabel()
        {
            if (ValueText == null)
            {
                return;
            }

            // A hidden label still gets its text, so showing it later needs no refresh.
            ValueText.gameObject.SetActive(ShowValueLabel);
            ValueText.text = string.Format("{0}{1}", Value, ValueLabelUnit);
        }

        private static Color ToColor(HandlerColors handlerColor)
        {
            switch (handlerColor)
            {
                case HandlerColors.Orange:
                    return new Color(1f, 0.55f, 0f);
                case HandlerColors.Yellow:
                    return Color.yellow;
                default:
                    // Green also covers any value outside the three colours.
                    return Color.green;
            }
        }
    }
}
