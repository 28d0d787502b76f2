/*
 * Scheduling state for one registered updatable: its period in ticks, a one-time delay, and
 * countdowns that SyncUpdater.Update decrements. Each registration also carries its own
 * SyncUpdateInfo.
 */
using System;

namespace Passage.Assets.Scripts.PassageBoard.SyncUpdating
{
	public class SyncUpdatableRegistration
	{
		public SyncUpdatableRegistration(ISyncUpdatable updatable, int tickCount, int delayTickCount, int offsetTickCount, SyncUpdateInfo syncUpdateInfo) {
			
			// TickCount below 1 or a negative delay throws. Offset may be any integer.
			if (tickCount < 1) {
				throw new ArgumentOutOfRangeException("Tick count has to be greater than zero.");
			}
			
			if (delayTickCount < 0) {
				throw new ArgumentOutOfRangeException(string.Format("Delay tick count has to be non-negative but was {0}.", delayTickCount));
			}
			
			this.Updatable = updatable;
			this.TickCount = tickCount;
			this.DelayTickCount = delayTickCount;
			
			// The offset is normalised into [0, TickCount) and then incremented, so the first call
			// comes offset+1 post-delay ticks in. With TickCount 4 and offset -1: -1 % 4 is -1, +4
			// gives 3, +1 gives 4. With offset 5: 5 % 4 is 1, +1 gives 2.
			this.TickDownCounter = offsetTickCount;
			this.TickDownCounter %= this.TickCount;
			if (this.TickDownCounter < 0) {
				this.TickDownCounter += this.TickCount;
			}
			this.TickDownCounter++;
			
			this.SyncUpdateInfo = syncUpdateInfo;
			
			this.DelayTickDownCounter = this.DelayTickCount;
			this.RealTickCounter = 0;
		}
		
		public ISyncUpdatable Updatable { get; private set; }
		public int TickCount { get; private set; }
		public int DelayTickCount { get; private set; }
		
		public int TickDownCounter { get; set; }
		public int DelayTickDownCounter { get; set; }
		public int RealTickCounter { get; set; }
		
		public SyncUpdateInfo SyncUpdateInfo { get; private set; }
	}
}
