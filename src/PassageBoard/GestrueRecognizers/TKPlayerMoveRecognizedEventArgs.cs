/*
 * Carries the recognized move direction to PlayerMoveRecognized event handlers.
 */
using System;

namespace Passage.Assets.Scripts.PassageBoard.GestrueRecognizers
{
    public class TKPlayerMoveRecognizedEventArgs : EventArgs
    {
        public PlayerMoveDirection MoveDirection { get; set; }
    }
}
