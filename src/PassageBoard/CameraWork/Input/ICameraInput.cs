/*
 * Camera input source that raises zoom and move request events.
 */
using System;

namespace Passage.Assets.Scripts.PassageBoard.CameraWork.Input
{
    public interface ICameraInput
    {
        event EventHandler<ZoomRequestedEventArgs> ZoomRequested;

        event EventHandler<MoveRequestedEventArgs> MoveRequested;
    }
}
