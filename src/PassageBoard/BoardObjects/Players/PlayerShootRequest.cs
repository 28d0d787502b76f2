/*
 * Holds whether a shot is requested and in which mode. Disable clears only the flag, so Mode keeps
 * its last value.
 */
namespace Passage.Assets.Scripts.PassageBoard.BoardObjects.Players
{
	public class PlayerShootRequest
	{
		public bool Enabled
		{
			get;
			private set;
		}

		public RequestedPlayerShootMode Mode
		{
			get;
			private set;
		}

		public void Enable(RequestedPlayerShootMode mode)
		{
			Enabled = true;
			Mode = mode;
		}

		public void Disable()
		{
			Enabled = false;
		}
	}
}
