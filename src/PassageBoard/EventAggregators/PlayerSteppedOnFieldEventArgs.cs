using System;
using UnityEngine;

namespace Passage.Assets.Scripts.PassageBoard.EventAggregators
{
    /// <summary>
    /// The field the player has just finished a step on, as a world position and as a board cell.
    /// </summary>
    public class PlayerSteppedOnFieldEventArgs : EventArgs
    {
        public PlayerSteppedOnFieldEventArgs(Vector2 position)
        {
            Position = position;
            BoardPosition = BW.WorldPositionToBoardPosition(position);
        }

        public Vector2 Position { get; private set; }

        public Int32Vector2 BoardPosition { get; private set; }
    }
}
