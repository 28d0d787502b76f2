/*
 * Player control input. A source raises move, stop, turn and shoot request events, each with its
 * own event-args type.
 */
using System;

namespace Passage.Assets.Scripts.PassageBoard.BoardObjects.Players.Controlling
{
    public interface IPlayerInput
    {
        event EventHandler<PlayerMoveRequestedEventArgs> MoveRequested;

        event EventHandler<PlayerStopRequestedEventArgs> StopRequested;

        event EventHandler<PlayerTurnRequestedEventArgs> TurnRequested;

        event EventHandler<PlayerShootRequestedEventArgs> ShootRequested;
    }
}
