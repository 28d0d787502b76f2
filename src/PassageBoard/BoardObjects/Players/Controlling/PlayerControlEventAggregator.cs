/*
 * Four static events, one per kind of player control request, are each fired by a Raise method
 * that loads the request into that event's single args object and hands it to whatever handlers
 * are attached at that moment. The args objects live for the whole program and are never replaced,
 * and none of them is touched while its event has no handlers. No state links one event to
 * another, so the four Raise methods may be called in any order.
 */
using System;

namespace Passage.Assets.Scripts.PassageBoard.BoardObjects.Players.Controlling
{
    /// <summary>
    /// Announces every control request the player receives, whoever issued it (the player's
    /// input, a replay or the editor). One event-args object per event is reused, so handlers
    /// must copy what they keep.
    /// </summary>
    public static class PlayerControlEventAggregator
    {
        /// <summary>
        /// Created once, before any Raise; UpdateData overwrites its contents on every raise
        /// instead of a new object being allocated.
        /// </summary>
        private static readonly PlayerMoveRequestedEventArgs MoveRequestedEventArgs = new PlayerMoveRequestedEventArgs();
        private static readonly PlayerStopRequestedEventArgs StopRequestedEventArgs = new PlayerStopRequestedEventArgs();
        private static readonly PlayerTurnRequestedEventArgs TurnRequestedEventArgs = new PlayerTurnRequestedEventArgs();
        private static readonly PlayerShootRequestedEventArgs ShootRequestedEventArgs = new PlayerShootRequestedEventArgs();

        public static event EventHandler<PlayerMoveRequestedEventArgs> MoveRequested;

        public static event EventHandler<PlayerStopRequestedEventArgs> StopRequested;

        public static event EventHandler<PlayerTurnRequestedEventArgs> TurnRequested;

        public static event EventHandler<PlayerShootRequestedEventArgs> ShootRequested;

        public static void RaiseMoveRequested(object sender, PlayerMoveRequest request)
        {
            // Copying the delegate first means the null check and the call see the same handler
            // list, even if a handler is removed in between.
            var handler = MoveRequested;
            if (handler != null)
            {
                MoveRequestedEventArgs.UpdateData(request);
                handler(sender, MoveRequestedEventArgs);
            }
        }

        public static void RaiseStopRequested(object sender, PlayerStopRequest request)
        {
            var handler = StopRequested;
            if (handler != null)
            {
                StopRequestedEventArgs.UpdateData(request);
                handler(sender, StopRequestedEventArgs);
            }
        }

        public static void RaiseTurnRequested(object sender, PlayerTurnRequest request)
        {
            var handler = TurnRequested;
            if (handler != null)
            {
                TurnRequestedEventArgs.UpdateData(request);
                handler(sender, TurnRequestedEventArgs);
            }
        }

        public static void RaiseShootRequested(object sender, PlayerShootRequest request)
        {
            var handler = ShootRequested;
            if (handler != null)
            {
                ShootRequestedEventArgs.UpdateData(request);
                handler(sender, ShootRequestedEventArgs);
            }
        }
    }
}
