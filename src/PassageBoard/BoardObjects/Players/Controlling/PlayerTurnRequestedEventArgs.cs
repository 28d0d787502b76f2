/*
 * Event data holding one PlayerTurnRequest created with the args. UpdateData refills that same
 * request through Enable with a new direction instead of replacing it.
 */
using System;
using UnityEngine;

namespace Passage.Assets.Scripts.PassageBoard.BoardObjects.Players.Controlling
{
    public class PlayerTurnRequestedEventArgs : EventArgs
    {
        public PlayerTurnRequestedEventArgs()
        {
            TurnRequest = new PlayerTurnRequest();
        }

        public void UpdateData(PlayerTurnRequest request)
        {
            UpdateData(request.Direction);
        }

        public void UpdateData(Vector2 direction)
        {
            TurnRequest.Enable(direction);
        }

        public PlayerTurnRequest TurnRequest { get; private set; }
    }
}
