/*
 * A move request that is either enabled with a direction and option or disabled. Disable also
 * resets the direction to zero and the option to None, and the parameterless constructor starts it
 * disabled.
 */
using UnityEngine;

namespace Passage.Assets.Scripts.PassageBoard.BoardObjects.Players
{
    public class PlayerMoveRequest
    {
        public PlayerMoveRequest() { Disable(); }
        public PlayerMoveRequest(Vector2 direction, RequestedPlayerMoveOption option)
        {
            Enable(direction, option);
        }

        public bool Enabled { get; private set; }
        public Vector2 Direction { get; private set; }
        public RequestedPlayerMoveOption Option { get; private set; }

        public void Enable(Vector2 direction, RequestedPlayerMoveOption option)
        {
            Enabled = true;
            Direction = direction;
            Option = option;
        }

        public void Disable()
        {
            Enabled = false;
            Direction = Vector2.zero;
            Option = RequestedPlayerMoveOption.None;
        }
    }
}
