/*
 * Turns play-mode story events into tutorial progress. It subscribes to four static
 * MainStoryEventAggregator events in Awake and removes the same handlers in OnDestroy. The
 * play-ready event asks the executor pointer controller to point at the play button. The other
 * three set a flag on the volatile story data and then call MainStoryProvider.UpdateStory, and
 * starting a level also hides the pointer first.
 */
using UnityEngine;
using System;

using Passage.Assets.Scripts.GameManagment;
using Passage.Assets.Scripts.Ftux.MainStory.Data;
using Passage.Assets.Scripts.UI.Base;

namespace Passage.Assets.Scripts.Ftux.MainStory.Components.LevelExecutor
{
	/// <summary>
	/// Watches <see cref="Passage.Assets.Scripts.Ftux.MainStory.MainStoryEventAggregator"/> and updates MainStory process progress.
	/// </summary>
	public class MainStoryExecutorObserverBehavior : MonoBehaviour
	{
		#region --Properties--

		private IGameManager GameMgr => GameManager.Instance;
		private IServerManager ServerMgr => GameMgr.Server;
		private UiManager UiMgr => UiManager.Instance;
		private VolatileData VolatileContext => MainStoryProvider.VolatileContext;

		#endregion

		/// <summary>
		/// Subscribing in Awake, unlike the editor observer which uses Start, means events raised
		/// from the Start methods of components loaded alongside this one are not missed.
		/// </summary>
		private void Awake()
		{
			// subscribe to events
			MainStoryEventAggregator.PlayOnlineUiReady += MainStoryEventAggregator_PlayOnlineUiReady;
			MainStoryEventAggregator.OnlineLevelPlayStarted += MainStoryEventAggregator_OnlineLevelPlayStarted;
			MainStoryEventAggregator.DefenseLogFakeEntryWatchStarted += MainStoryEventAggregator_DefenseLogFakeEntryWatchStarted;
			MainStoryEventAggregator.DefenseLogFakeEntryRevengeStarted += MainStoryEventAggregator_DefenseLogFakeEntryRevengeStarted;
		}


		private void Start()
		{
		}


		/// <summary>
		/// The events are static, so without removing these handlers the aggregator would keep
		/// calling this destroyed behaviour.
		/// </summary>
		private void OnDestroy()
		{
			// unsubscribe from events
			MainStoryEventAggregator.PlayOnlineUiReady -= MainStoryEventAggregator_PlayOnlineUiReady;
			MainStoryEventAggregator.OnlineLevelPlayStarted -= MainStoryEventAggregator_OnlineLevelPlayStarted;
			MainStoryEventAggregator.DefenseLogFakeEntryWatchStarted -= MainStoryEventAggregator_DefenseLogFakeEntryWatchStarted;
			MainStoryEventAggregator.DefenseLogFakeEntryRevengeStarted -= MainStoryEventAggregator_DefenseLogFakeEntryRevengeStarted;
		}


		private void MainStoryEventAggregator_PlayOnlineUiReady(object sender, EventArgs e)
		{
			MainStoryExecutorPointersControllerBehavior.Current.CheckForForceToTapOnPlay();
		}


		private void MainStoryEventAggregator_OnlineLevelPlayStarted(object sender, EventArgs e)
		{
			// The play button pointer is removed before the story update, since the level has
			// already started.
			UiMgr.HideFtuxPointerManager();
			VolatileContext.FirstOnlineLevelPlayStarted = true;
			MainStoryProvider.UpdateStory();
		}


		private void MainStoryEventAggregator_DefenseLogFakeEntryWatchStarted(object sender, EventArgs e)
		{
			VolatileContext.FakeDefenseLogWatched = true;
			MainStoryProvider.UpdateStory();
		}


		private void MainStoryEventAggregator_DefenseLogFakeEntryRevengeStarted(object sender, EventArgs e)
		{
			VolatileContext.FakeDefenseLogRevenged = true;
			MainStoryProvider.UpdateStory();
		}
	}
}
