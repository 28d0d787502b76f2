/*
 * Raises a request to leave free camera mode.
 */
using System;

namespace Passage.Assets.Scripts.PassageBoard.CameraWork.Input
{
    public interface IExecutorCameraManipulatorInput
    {
        event EventHandler<EventArgs> ExitFreeCameraModeRequested;
    }
}
