/*
 * Updatable that calls onUpdating on its first tick and onUpdated on its second. On its third tick
 * it asks the updater to unregister it. The updater applies that request at the start of its next
 * Update, so there is never a fourth call.
 */
using System;
using System.Diagnostics;

namespace Passage.Assets.Scripts.PassageBoard.SyncUpdating
{
	[DebuggerDisplay("{Name}")]
	public class OneTimeSyncUpdatable :
		ISyncUpdatable
	{
		private string _name;
		private Action<SyncUpdateInfo> _onUpdating;
		private Action<SyncUpdateInfo> _onUpdated;
		
		private int _updateCounter = 0;

		public OneTimeSyncUpdatable(string name, Action onUpdating, Action onUpdated) {
			_name = name;
			// Wraps parameterless callbacks so they ignore the SyncUpdateInfo. A null callback
			// stays null and is skipped.
			_onUpdating = (onUpdating == null) ? (Action<SyncUpdateInfo>)null : (sui) => { onUpdating(); };
			_onUpdated = (onUpdated == null) ? (Action<SyncUpdateInfo>)null : (sui) => { onUpdated(); };
		}

		public OneTimeSyncUpdatable(string name, Action<SyncUpdateInfo> onUpdating, Action<SyncUpdateInfo> onUpdated) {
			_name = name;
			_onUpdating = onUpdating;
			_onUpdated = onUpdated;
			_updateCounter = 0;
		}
		
		private string Name { get { return _name; } }
		
		/// <summary>
		/// The counter decides the phase: 1 calls onUpdating, 2 calls onUpdated, and any later
		/// value requests unregistration.
		/// </summary>
		public void SyncUpdate(SyncUpdateInfo syncUpdateInfo) {
			_updateCounter++;
			
			if (_updateCounter == 1) {
				if (_onUpdating != null) {
					_onUpdating(syncUpdateInfo);
				}
			} else if (_updateCounter == 2) {
				if (_onUpdated != null) {
					_onUpdated(syncUpdateInfo);
				}
			} else {
				syncUpdateInfo.SyncUpdater.Unregister(this);
			}
		}
	}
}
