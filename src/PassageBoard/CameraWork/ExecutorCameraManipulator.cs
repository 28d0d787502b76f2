/*
 * Routes camera input during a level to the current board camera, with the executor's viewport
 * margin. Zoom steps always pass, and ZoomUsed fires once at each gesture start. A pan is dropped
 * while the player's controller is active; otherwise its Begin step enters free camera mode, which
 * unfollows the player with the executor clamp area and shows the exit hint, and later steps move
 * the camera. A request from the manipulator input leaves the mode, hides the hint and follows the
 * player again. Release removes every subscription the constructor made.
 */
using System;
using Passage.Assets.Scripts.PassageBoard.BoardObjects.Players.Controlling;
using Passage.Assets.Scripts.PassageBoard.CameraWork.Input;
using Passage.Assets.Scripts.UI.Base;

namespace Passage.Assets.Scripts.PassageBoard.CameraWork
{
    /// <summary>
    /// Lets the camera inputs zoom and pan the camera while a level runs. Zooming is always
    /// allowed. Panning is allowed only while the player's own input is not active (previews and
    /// replays), because then a drag does not steer the player; it switches to free camera mode,
    /// which stops following the player until the manipulator input asks to leave it.
    /// </summary>
    public class ExecutorCameraManipulator
    {
        private readonly ICameraInput[] _cameraInputs;
        private readonly IExecutorCameraManipulatorInput _manipulatorInput;

        /// <summary>
        /// Raised when a zoom gesture begins.
        /// </summary>
        public static event EventHandler<EventArgs> ZoomUsed;

        public ExecutorCameraManipulator(ICameraInput[] cameraInputs, IExecutorCameraManipulatorInput manipulatorInput)
        {
            _cameraInputs = cameraInputs ?? new ICameraInput[0];
            // May be null; then nothing in this class ever leaves free camera mode once it is
            // entered.
            _manipulatorInput = manipulatorInput;

            foreach (var cameraInput in _cameraInputs)
            {
                cameraInput.ZoomRequested += CameraInput_ZoomRequested;
                cameraInput.MoveRequested += CameraInput_MoveRequested;
            }

            if (_manipulatorInput != null)
            {
                _manipulatorInput.ExitFreeCameraModeRequested += ManipulatorInput_ExitFreeCameraModeRequested;
            }
        }

        /// <summary>
        /// Set only by a pan's Begin step and cleared only by the exit request, so unfollowing, the
        /// hint and refollowing each happen once per switch.
        /// </summary>
        public bool FreeCameraMode { get; private set; }

        private static PassageBoardCameraBehavior Camera
        {
            get { return PassageBoardCameraBehavior.Current; }
        }

        public void Release()
        {
            foreach (var cameraInput in _cameraInputs)
            {
                cameraInput.ZoomRequested -= CameraInput_ZoomRequested;
                cameraInput.MoveRequested -= CameraInput_MoveRequested;
            }

            if (_manipulatorInput != null)
            {
                _manipulatorInput.ExitFreeCameraModeRequested -= ManipulatorInput_ExitFreeCameraModeRequested;
            }
        }

        private void CameraInput_ZoomRequested(object sender, ZoomRequestedEventArgs e)
        {
            if (Camera == null) return;

            // Raised once per gesture, before its first zoom step is applied, not on every Ongoing
            // step.
            if (e.State == CameraInputRequestState.Begin)
            {
                EventRaiser.Instance.RaiseEvent(ZoomUsed, EventArgs.Empty);
            }

            if (e.State == CameraInputRequestState.Begin || e.State == CameraInputRequestState.Ongoing)
            {
                Camera.ChangeCameraZoom(e.DeltaScale, e.PivotWorldPositionOffset, BoardExecutorBehavior.CameraViewportMargin);
            }
        }

        private void CameraInput_MoveRequested(object sender, MoveRequestedEventArgs e)
        {
            // Checked on every step: if the player's controller turns active mid-drag the
            // remaining steps are ignored, but FreeCameraMode stays on.
            if (Camera == null || PlayerControllerActivityManager.Instance.IsActive) return;

            // Only a Begin enters the mode. Example: Begin, Ongoing, Ongoing enters the mode on
            // the first step and moves on all three; an Ongoing with no Begin outside the mode
            // moves nothing.
            if (e.State == CameraInputRequestState.Begin && !FreeCameraMode)
            {
                FreeCameraMode = true;
                Camera.UnfollowPlayer(ClampAreaType.Executor);
                UiManager.Instance.ShowUiTapOnScreenToExitFreeCameraMode();
            }

            if (FreeCameraMode && (e.State == CameraInputRequestState.Begin || e.State == CameraInputRequestState.Ongoing))
            {
                Camera.MoveCamera(e.DeltaPosition, BoardExecutorBehavior.CameraViewportMargin);
            }
        }

        private void ManipulatorInput_ExitFreeCameraModeRequested(object sender, EventArgs e)
        {
            // A tap or arrow key outside free mode does nothing, so taps in normal play neither
            // hide the hint nor touch the camera.
            if (!FreeCameraMode) return;

            FreeCameraMode = false;
            UiManager.Instance.HideUiTapOnScreenToExitFreeCameraMode();

            // With no player object the camera stays where the last pan left it.
            if (Camera != null && PlayerBoardObjectBehaviorExists())
            {
                Camera.FollowPlayer(true);
            }
        }

        private static bool PlayerBoardObjectBehaviorExists()
        {
            return BoardObjects.PlayerBoardObjectBehavior.Current != null;
        }
    }
}
