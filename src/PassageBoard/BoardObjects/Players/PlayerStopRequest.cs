/*
 * A flag-only stop request. It starts disabled because a bool defaults to false.
 */
namespace Passage.Assets.Scripts.PassageBoard.BoardObjects.Players
{
    public class PlayerStopRequest
    {
        public PlayerStopRequest()
        {
        }

        public bool Enabled { get; private set; }

        public void Enable()
        {
            Enabled = true;
        }

        public void Disable()
        {
            Enabled = false;
        }
    }
}
