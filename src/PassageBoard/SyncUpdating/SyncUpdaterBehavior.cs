/*
 * MonoBehaviour that ticks its SyncUpdater from FixedUpdate, but only while BoardOperationInfo
 * reports the Active board objects activity mode. The mode is re-read on every board object state
 * change and on each reset. The updater still ticks only after its own EnableUpdate.
 */
using Passage.Assets.Scripts.PassageBoard;
using UnityEngine;

namespace Passage.Assets.Scripts.PassageBoard.SyncUpdating
{
	public class SyncUpdaterBehavior : MonoBehaviour
	{
		private bool IsEnabled { get; set; }
		
		public SyncUpdater SyncUpdater { get; private set; }
		
		private void Awake() {
			// Subscribed in Awake and removed in OnDestroy, so the singleton aggregator keeps no
			// handler of a destroyed behaviour.
			BoardStateEventAggregator.Instance.ObjectStateChanged += BoardStateEventAggregator_Instance_ObjectStateChanged;
			
			ResetSyncUpdater();
		}

		private void FixedUpdate() {
			if (this.IsEnabled) {
				this.SyncUpdater.Update();
			}
		}

		private void OnDestroy() {
			BoardStateEventAggregator.Instance.ObjectStateChanged -= BoardStateEventAggregator_Instance_ObjectStateChanged;
		}
		
		/// <summary>
		/// The new updater starts with no registrations, UpdateIndex zero, and updates disabled
		/// until EnableUpdate.
		/// </summary>
		public void ResetSyncUpdater() {
			this.SyncUpdater = new SyncUpdater();
			RefreshIsEnabled();
		}
		
		private void BoardStateEventAggregator_Instance_ObjectStateChanged(object sender, System.EventArgs e) {
			RefreshIsEnabled();
		}
		
		private void RefreshIsEnabled() {
			this.IsEnabled = (BoardOperationInfo.Instance.BoardObjectsActivityMode == BoardObjectActivityMode.Active);
		}
	}
}
