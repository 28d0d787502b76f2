/*
 * Raises ExitFreeCameraModeRequested through EventRaiser from one source chosen by
 * GameControllerTypeProvider: a TouchKit tap recognizer, registered while the component is
 * enabled, for touch, or the four arrow keys polled each frame for keyboard. Any other controller
 * type raises nothing.
 */
using System;
using UnityEngine;

namespace Passage.Assets.Scripts.PassageBoard.CameraWork.Input
{
    /// <summary>
    /// Asks to leave free camera mode on a tap (touch) or on an arrow key (keyboard).
    /// </summary>
    public class ExecutorCameraManipulatorInput : MonoBehaviour, IExecutorCameraManipulatorInput
    {
        private static readonly KeyCode[] ExitKeys = { KeyCode.RightArrow, KeyCode.UpArrow, KeyCode.LeftArrow, KeyCode.DownArrow };

        private TKTapRecognizer _tapRecognizer;

        public event EventHandler<EventArgs> ExitFreeCameraModeRequested;

        private void OnEnable()
        {
            // The type is read only on enable, so switching to touch later takes effect after a
            // disable and enable.
            if (GameControllerTypeProvider.GameControllerType != GameControllerType.Touch)
            {
                return;
            }

            _tapRecognizer = new TKTapRecognizer();
            _tapRecognizer.gestureRecognizedEvent += TapRecognizer_gestureRecognizedEvent;
            TouchKit.addGestureRecognizer(_tapRecognizer);
        }

        private void OnDisable()
        {
            // Null when the controller type was not touch at enable; clearing the field lets the
            // next OnEnable register a fresh recognizer.
            if (_tapRecognizer != null)
            {
                _tapRecognizer.gestureRecognizedEvent -= TapRecognizer_gestureRecognizedEvent;
                TouchKit.removeGestureRecognizer(_tapRecognizer);
                _tapRecognizer = null;
            }
        }

        private void Update()
        {
            if (GameControllerTypeProvider.GameControllerType != GameControllerType.Keyboard)
            {
                return;
            }

            foreach (var key in ExitKeys)
            {
                if (UnityEngine.Input.GetKeyDown(key))
                {
                    RaiseExitFreeCameraModeRequested();
                    // Returning after the first key raises at most one request per frame, even
                    // when several arrows go down together.
                    return;
                }
            }
        }

        private void TapRecognizer_gestureRecognizedEvent(TKTapRecognizer recognizer)
        {
            RaiseExitFreeCameraModeRequested();
        }

        private void RaiseExitFreeCameraModeRequested()
        {
            EventRaiser.Instance.RaiseEvent(ExitFreeCameraModeRequested, EventArgs.Empty);
        }
    }
}
