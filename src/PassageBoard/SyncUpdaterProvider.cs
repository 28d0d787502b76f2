/*
 * On first access, lazily creates a GameObject hosting SyncUpdaterBehavior and exposes that
 * behaviour's current SyncUpdater. ResetSyncUpdater swaps in a new updater, so any SyncUpdater
 * reference a caller kept earlier no longer gets ticked.
 */
using Passage.Assets.Scripts.PassageBoard.SyncUpdating;
using UnityEngine;

namespace Passage.Assets.Scripts.PassageBoard
{
	public static class SyncUpdaterProvider
	{
		private static SyncUpdaterBehavior _syncUpdaterBehavior;

		private static SyncUpdaterBehavior SyncUpdaterBehavior {
			get {
				// Unity's overloaded null check treats a destroyed behaviour as null, so a fresh
				// host is created after destruction.
				if (_syncUpdaterBehavior == null) {
					
					GameObject gameObject = new GameObject("SyncUpdaterGameObject");
					_syncUpdaterBehavior = gameObject.AddComponent<SyncUpdaterBehavior>();
				}
				
				return _syncUpdaterBehavior;
			}
		}

		
		public static SyncUpdater SyncUpdater {
			get { return SyncUpdaterBehavior.SyncUpdater; }
		}
		
		public static void ResetSyncUpdater() {
			SyncUpdaterBehavior.ResetSyncUpdater();
		}
	}
}
