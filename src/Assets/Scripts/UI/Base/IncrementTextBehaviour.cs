/*
 * Animates a Text counter from its shown value toward a target by stepping a fixed amount on each
 * fixed-timestep tick, then raises IncrementedValueDone through EventRaiser. IncrementValue stores
 * the target, works out the step size and starts the repeating Increment call. Increment steps
 * toward the target, clamps at it and passes each value to SetValue. SetValue clears the target
 * once it is reached, and that is what makes the next Increment call stop the repetition. SetValue
 * can also be called directly to show a number at once without animating.
 */
using System;
using Passage.Assets.Scripts;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.UI.Base
{
    public class IncrementTextBehaviour : MonoBehaviour
    {
        public event EventHandler<EventArgs> IncrementedValueDone;

        public Text Text;

        private int _isIncrementing;
        private int? _finalValue;
        private int? _actualValue;
        public float incrementTime = 1f;
        private float _minFrameRate = 0.000011f;
        private int _coinsPerFrame = 1;
        
        private void Awake()
        {
            Text = GetComponent<Text>();
        }

        private void Increment()
        {
            // This is how the repetition stops: once SetValue has cleared the target, the tick
            // after the final step lands here and cancels the repeating call.
            if (!_finalValue.HasValue || !_actualValue.HasValue)
            {
                CancelInvoke("Increment");
                return;
            }

            bool reachedTheEnd = false;
            // Counts up when the target is above the shown value and down otherwise; an equal
            // value also takes the down branch and is clamped at once.
            if (_finalValue.Value > _actualValue.Value)
            {
                var value = _actualValue.Value + _coinsPerFrame;
                if (value >= _finalValue.Value)
                {
                    value = _finalValue.Value;
                    // Clamping keeps a large step from overshooting, e.g. from 95 toward 100 with
                    // a step of 10 it shows 100, not 105.
                    reachedTheEnd = true;
                }
                SetValue(value);
            }
            else
            {
                var value = _actualValue.Value - _coinsPerFrame;
                if (value <= _finalValue.Value)
                {
                    value = _finalValue.Value;
                    reachedTheEnd = true;
                }
                SetValue(value);
            }
            if (reachedTheEnd)
            {
                // Raised on the tick that shows the exact target, so listeners see the final
                // number already on screen.
                EventRaiser.Instance.RaiseEvent(IncrementedValueDone, new EventArgs());
            }
        }

        public void IncrementValue(int finalValue)
        {
            _finalValue = finalValue;
            // With incrementTime zero or negative, only the target is stored: no stepping starts
            // and no event is raised.
            if (incrementTime > 0)
            {
                // A counter that has never shown a value counts as 0, so the first call animates
                // up from zero.
                var difference = Math.Abs(_finalValue.GetValueOrDefault() - _actualValue.GetValueOrDefault());
                if (difference != 0)
                {
                    // The step is spread so the count takes about incrementTime seconds: with
                    // fixedDeltaTime 0.02, a difference of 500 and incrementTime 1, the step is 10
                    // per tick over 50 ticks. A small difference such as 10 gives 0.2, which
                    // rounds to 0 and is raised to 1, so that count ends early, after 10 ticks.
                    _coinsPerFrame = (int)Math.Max(Math.Round(Time.fixedDeltaTime * difference / incrementTime, 0), 1);
                    // Fixes the start value so that Increment's null check does not cancel the
                    // first tick.
                    _actualValue = _actualValue.GetValueOrDefault();
                    // The first tick runs at once, then one runs every fixed timestep until
                    // Increment cancels it.
                    InvokeRepeating("Increment", 0.0f, Time.fixedDeltaTime);
                }
                else
                {
                    EventRaiser.Instance.RaiseEvent(IncrementedValueDone, new EventArgs());
                }
            }
        }

        public void SetValue(int value)
        {
            _actualValue = value;
            if (_finalValue.HasValue)
            {
                if (_actualValue.Value == _finalValue.Value)
                {
                    // A null target is the signal for the next Increment tick to stop repeating.
                    _finalValue = null;
                }
            }
            Text.text = value.ToString();
        }
    }
}
