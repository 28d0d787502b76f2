/*
 * Event data holding one PlayerShootRequest created with the args. UpdateData refills that same
 * request through Enable with a shoot mode instead of replacing it.
 */
using System;

namespace Passage.Assets.Scripts.PassageBoard.BoardObjects.Players.Controlling
{
    public class PlayerShootRequestedEventArgs : EventArgs
    {
        public PlayerShootRequestedEventArgs()
        {
            ShootRequest = new PlayerShootRequest();
        }

        public void UpdateData(PlayerShootRequest request)
        {
            UpdateData(request.Mode);
        }

        public void UpdateData(RequestedPlayerShootMode shootMode)
        {
            ShootRequest.Enable(shootMode);
        }

        public PlayerShootRequest ShootRequest { get; private set; }
    }
}
