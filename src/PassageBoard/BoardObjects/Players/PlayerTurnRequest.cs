/*
 * A turn request that starts disabled with a zero direction. Disable clears only the flag and
 * leaves the last Direction in place.
 */
using UnityEngine;

namespace Passage.Assets.Scripts.PassageBoard.BoardObjects.Players
{
    public class PlayerTurnRequest
    {
        public PlayerTurnRequest()
        {
        }

        public bool Enabled { get; private set; }
        public Vector2 Direction { get; private set; }

        public void Enable(Vector2 direction)
        {
            Enabled = true;
            Direction = direction;
        }

        public void Disable()
        {
            Enabled = false;
        }
    }
}
