/*
 * Object passed to each call, carrying the owning updater and the seconds elapsed since the
 * registration's previous call.
 */
namespace Passage.Assets.Scripts.PassageBoard.SyncUpdating
{
	public class SyncUpdateInfo
	{
		public SyncUpdateInfo(SyncUpdater syncUpdater) {
			this.SyncUpdater = syncUpdater;
		}
		
		public SyncUpdater SyncUpdater { get; private set; }
		public float DeltaTime { get; set; }
	}
}
