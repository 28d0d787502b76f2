/*
 * Event data holding a single PlayerMoveRequest created with the args. Both UpdateData overloads
 * refill that same request through Enable with a direction and an option, so the args object can
 * be raised again with new data.
 */
using System;
using UnityEngine;

namespace Passage.Assets.Scripts.PassageBoard.BoardObjects.Players.Controlling
{
    public class PlayerMoveRequestedEventArgs : EventArgs
    {
        public PlayerMoveRequestedEventArgs()
        {
            MoveRequest = new PlayerMoveRequest();
        }

        public void UpdateData(PlayerMoveRequest request)
        {
            UpdateData(request.Direction, request.Option);
        }

        public void UpdateData(Vector2 direction, RequestedPlayerMoveOption option)
        {
            MoveRequest.Enable(
                direction,
                option
            );
        }

        public PlayerMoveRequest MoveRequest { get; private set; }
    }
}
