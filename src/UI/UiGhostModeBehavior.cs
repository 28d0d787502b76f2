/*
 * Ghost-mode overlay. It fills a progress bar over the ghost time and leaves ghost mode one second
 * after a replay action ends. The aggregator's replay-end event starts the countdown in Update.
 * Exit resets the countdown and restores the level type: an offline level is reloaded, while an
 * online level raises a ghost-mode-exited event.
 */
using Passage.Assets.Scripts.PassageBoard;
using Passage.Assets.Scripts.PassageBoard.LevelManagement;
using Passage.Assets.Scripts.PassageBoard.LevelManagement.Model;
using UnityEngine;
using UnityEngine.UI;

namespace Passage.Assets.Scripts.UI
{
    public class UiGhostModeBehavior : MonoBehaviour
    {
        /// <summary>
        /// Delay in seconds between the replay end and Exit; half of it is also taken off the bar's
        /// duration.
        /// </summary>
        const float ExitAfterActionEnd = 1f;

        public Scrollbar ProgressBar;

        private float _interval;
        private bool _countingActive;

        private float _currentProgress;
        private float _progressLength;

        void Start()
        {
            _interval = ExitAfterActionEnd;
            // The aggregator is a shared instance, so OnDestroy removes this handler to stop calls
            // into a destroyed object.
            BoardStateEventAggregator.Instance.ReplayActionEnd += OnReplayActionEnd;
        }

        void OnDestroy()
        {
            BoardStateEventAggregator.Instance.ReplayActionEnd -= OnReplayActionEnd;
        }

        void Update()
        {
            // The countdown runs only after a replay end has set _countingActive; before that,
            // _interval stays at 1.
            if (_interval > 0 && _countingActive)
            {
                _interval -= Time.deltaTime;
            }

            if (_interval <= 0 && _countingActive)
            {
                Exit();
            }

            if (_currentProgress < _progressLength)
            {
                _currentProgress += Time.deltaTime;
            }
            // Using <= lets the bar update on the frame where progress exactly equals the length.
            if(_currentProgress <= _progressLength)
            {
                SetProgressBar();
            }
        }

        private void OnReplayActionEnd(object sender, System.EventArgs e)
        {
            _countingActive = true;
        }

        private void SetProgressBar()
        {
            // The zero checks avoid dividing by a zero length and keep the bar empty at the start.
            ProgressBar.size = _currentProgress == 0 || _progressLength == 0 ? 0 : _currentProgress / _progressLength;
        }

        public void Exit()
        {
            // Resetting both fields stops Update from calling Exit again on the next frames.
            _interval = ExitAfterActionEnd;
            _countingActive = false;

            switch (LevelLoader.Instance.LevelType)
            {
                case LevelType.GhostModeOffline:
                    LevelLoader.Instance.LevelType = LevelType.Offline;
                    LevelLoader.Instance.LoadLevel();
                    break;
                case LevelType.GhostModeOnline:
                    LevelLoader.Instance.LevelType = LevelType.Online;
                    BoardStateEventAggregator.Instance.RaiseGhostModeExited();
                    break;
                // Any other level type is only logged; the countdown has still been reset above.
                default:
                    Debug.LogError("incorrect leveltype: " + LevelLoader.Instance.LevelType);
                    break;
            }
        }

        public void SetGhostModeTime(float time)
        {
            // A time of 5 gives a 4.5-second bar, so the bar fills half a second before the ghost
            // time ends.
            _progressLength = time - ExitAfterActionEnd/2;
            _currentProgress = 0;
        }
    }
}
