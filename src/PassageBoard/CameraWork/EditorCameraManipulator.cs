/*
 * Subscribes to the zoom and pan requests of every given camera input on construction and passes
 * them on to the current board camera with the editor's viewport margin. Release takes the same
 * handlers off again; until it is called, the inputs hold delegates to this manipulator and keep
 * calling it.
 */
using Passage.Assets.Scripts.PassageBoard.CameraWork.Input;

namespace Passage.Assets.Scripts.PassageBoard.CameraWork
{
    /// <summary>
    /// Lets the camera inputs zoom and pan the camera in the board editor. Panning can be switched
    /// off while a touch is busy with something else (dragging an object).
    /// </summary>
    public class EditorCameraManipulator
    {
        private readonly ICameraInput[] _cameraInputs;
        private bool _moveEnabled = true;

        public EditorCameraManipulator(ICameraInput[] cameraInputs)
        {
            // A null array becomes an empty one, so the loops here and in Release need no null
            // check.
            _cameraInputs = cameraInputs ?? new ICameraInput[0];

            foreach (var cameraInput in _cameraInputs)
            {
                cameraInput.ZoomRequested += CameraInput_ZoomRequested;
                cameraInput.MoveRequested += CameraInput_MoveRequested;
            }
        }

        /// <summary>
        /// Read again on each request, so a camera made later is picked up, and while there is none
        /// the handlers simply return.
        /// </summary>
        private static PassageBoardCameraBehavior Camera
        {
            get { return PassageBoardCameraBehavior.Current; }
        }

        public void EnableMove()
        {
            _moveEnabled = true;
        }

        /// <summary>
        /// Only pans are blocked; zoom requests still reach the camera.
        /// </summary>
        public void DisableMove()
        {
            _moveEnabled = false;
        }

        public void Release()
        {
            foreach (var cameraInput in _cameraInputs)
            {
                cameraInput.ZoomRequested -= CameraInput_ZoomRequested;
                cameraInput.MoveRequested -= CameraInput_MoveRequested;
            }
        }

        private void CameraInput_ZoomRequested(object sender, ZoomRequestedEventArgs e)
        {
            if (Camera == null) return;

            // Begin and Ongoing both apply their step, so the first step of a pinch already zooms;
            // any other state is dropped.
            if (e.State == CameraInputRequestState.Begin || e.State == CameraInputRequestState.Ongoing)
            {
                Camera.ChangeCameraZoom(e.DeltaScale, e.PivotWorldPositionOffset, BoardEditorBehvior.CameraViewportMargin);
            }
        }

        private void CameraInput_MoveRequested(object sender, MoveRequestedEventArgs e)
        {
            if (Camera == null || !_moveEnabled) return;

            // Same rule as zooming: the Begin step already pans, so no movement is lost at the
            // start of a drag.
            if (e.State == CameraInputRequestState.Begin || e.State == CameraInputRequestState.Ongoing)
            {
                Camera.MoveCamera(e.DeltaPosition, BoardEditorBehvior.CameraViewportMargin);
            }
        }
    }
}
