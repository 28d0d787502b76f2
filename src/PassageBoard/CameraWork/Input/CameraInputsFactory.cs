using UnityEngine;

namespace Passage.Assets.Scripts.PassageBoard.CameraWork.Input
{
    /// <summary>
    /// Creates the camera inputs on their own game objects: touch pinch and drag (with TouchKit
    /// recognizers made here or given by the caller) and the request to leave free camera mode.
    /// </summary>
    public static class CameraInputsFactory
    {
        public static ICameraInput[] CreateWithInternalRecognizers()
        {
            var touchCameraInput = new GameObject("Touch Camera Input").AddComponent<TouchCameraInput>();
            touchCameraInput.SetInternalTKRecognizers();

            return new ICameraInput[] { touchCameraInput };
        }

        public static ICameraInput[] CreateWithExternalRecognizers(TKPinchRecognizer pinchRecognizer, TKTouchPadRecognizer touchPadRecognizer)
        {
            var touchCameraInput = new GameObject("Touch Camera Input").AddComponent<TouchCameraInput>();
            touchCameraInput.SetExternalTKRecognizers(pinchRecognizer, touchPadRecognizer);

            return new ICameraInput[] { touchCameraInput };
        }

        public static IExecutorCameraManipulatorInput CreateExecutorCameraManipulatorInput()
        {
            return new GameObject("Executor Camera Manipulator Input").AddComponent<ExecutorCameraManipulatorInput>();
        }
    }
}
