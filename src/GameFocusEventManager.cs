/*
 * Turns Unity focus and pause callbacks into one BackFromPause event, raised when the tracked
 * pause flag goes from true to false. Awake stores the most recent instance as the static
 * singleton.
 */
using System;
using UnityEngine;

namespace Passage.Assets.Scripts
{
    public class GameFocusEventManager : MonoBehaviour
    {
        private static GameFocusEventManager _instance;

        private bool _isPaused;

        public static GameFocusEventManager Instance { get { return _instance; } }

        public event EventHandler<EventArgs> BackFromPause;

        private bool IsPaused
        {
            set
            {
                // Only the change from paused to not paused raises the event. Both callbacks feed
                // the same flag, so a resume without an earlier pause or focus loss raises
                // nothing.
                if (_isPaused && !value)
                {
                    if (BackFromPause != null)
                    {
                        EventRaiser.Instance.RaiseEvent(BackFromPause, new EventArgs());
                    }
                }

                _isPaused = value;
            }
        }

        public void Awake()
        {
            // singleton
            _instance = this;
        }

        // Called when another app takes focus or app is switched back
        private void OnApplicationFocus(bool hasFocus)
        {
            IsPaused = !hasFocus;
        }

        // Called when the application is paused or resumed
        private void OnApplicationPause(bool pauseStatus)
        {
            IsPaused = pauseStatus;
        }
    }
}
