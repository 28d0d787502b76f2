/*
 * Event data holding one PlayerStopRequest, created when the args are constructed and exposed
 * through StopRequest with a private setter.
 */
using System;

namespace Passage.Assets.Scripts.PassageBoard.BoardObjects.Players.Controlling
{
    public class PlayerStopRequestedEventArgs : EventArgs
    {
        public PlayerStopRequestedEventArgs()
        {
            StopRequest = new PlayerStopRequest();
        }

        public void UpdateData(PlayerStopRequest request)
        {
            
        }

        public PlayerStopRequest StopRequest { get; private set; }
    }
}
