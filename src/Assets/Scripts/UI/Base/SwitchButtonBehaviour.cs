/*
 * Two-state switch that shows one of two sprites on its own Image. InitializeState sets the state
 * and sprite without notifying anyone, while ReverseState flips the state, updates the sprite and
 * raises OnSwitchChanged with the new value. Awake must have run before either call, because
 * SetSprite uses the Image it looks up.
 */
using System;
using Passage.Assets.Scripts;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.UI.Base
{
    public class SwitchButtonBehaviour : MonoBehaviour
    {
        public Sprite switchedOnSprite;
        public Sprite switchedOffSprite;
        private Image _switchImage;
        private bool _state;
        public event EventHandler<EventArgs<bool>> OnSwitchChanged;

        public void Awake()
        {
            _switchImage = GetComponent<Image>();
        }

        /// <summary>
        /// Used for the starting value, so it updates the sprite but raises no event.
        /// </summary>
        public void InitializeState(bool state)
        {
            _state = state;
            SetSprite();
        }

        public void ReverseState()
        {
            _state = !_state;
            SetSprite();
            RaiseEvent();
        }

        private void SetSprite()
        {
            if (_state)
            {
                _switchImage.sprite = switchedOnSprite;
            }
            else
            {
                _switchImage.sprite = switchedOffSprite;
            }
        }

        private void RaiseEvent()
        {
            // Copies the delegate once, so a listener removed between the check and the call
            // cannot cause a null call.
            var handler = OnSwitchChanged;
            if (handler != null)
            {
                handler(this, new EventArgs<bool>(_state));
            }
        }
    }
}
