/*
 * Static relay that any code can use to announce a shockwave. ShockwaveEmitted subscribers receive
 * it wrapped in EventArgs, raised through EventRaiser.
 */
using System;

namespace Passage.Assets.Scripts.PassageBoard
{
	public static class ShockwaveEventAggregator
	{
		public static event EventHandler<EventArgs<Shockwave>> ShockwaveEmitted;

		public static void RaiseShockwaveEmitted(Shockwave shockwave) {
			EventRaiser.Instance.RaiseEvent(ShockwaveEmitted, new EventArgs<Shockwave>(shockwave));
		}
	}
}
