/*
 * Calls a delegate on each scheduled tick. A positive repetitionCount limits the number of calls,
 * after which it unregisters itself. Zero or negative runs until something else unregisters it.
 */
using System;

namespace Passage.Assets.Scripts.PassageBoard.SyncUpdating
{
	public class SyncUpdatable : ISyncUpdatable
	{
		private Action<SyncUpdateInfo> _syncUpdate;
		private int _repetitionCounter = 0;
		private int _repetitionCount;

		public SyncUpdatable(Action<SyncUpdateInfo> syncUpdate, int repetitionCount) {
			_syncUpdate = syncUpdate;
			_repetitionCount = repetitionCount;
			_repetitionCounter = 0;
		}

		public void SyncUpdate(SyncUpdateInfo syncUpdateInfo) {
			
			_syncUpdate(syncUpdateInfo);
			CheckForUnregisterDueToRepetitionLimit(syncUpdateInfo);
		}
		
		private void CheckForUnregisterDueToRepetitionLimit(SyncUpdateInfo syncUpdateInfo) {
			if (_repetitionCount > 0) {
				_repetitionCounter++;
				
				// With repetitionCount 3, the third call queues the unregistration, and the next
				// Update removes the registration before any fourth call.
				if (_repetitionCounter == _repetitionCount) {
					syncUpdateInfo.SyncUpdater.Unregister(this);
				}
			}
		}
	}
}
