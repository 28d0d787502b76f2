/*
 * Advances the castle part of the main story from UI and server events. Each step handler records
 * the step in VolatileContext, calls MainStoryProvider.UpdateStory, then asks
 * MainStoryCastlePointersControllerBehavior.Current to check the next prompt. This chains castle
 * name, bedroom, leaderboards, wardrobe, treasury and exit. The flag is set and the story updated
 * before the check, so the check reads OutputContext after the update. Current, GameManager,
 * UiManager and the narrator must exist whenever these events arrive.
 */
using System;
using Passage.Assets.Scripts.GameManagment;
using Passage.Assets.Scripts.GameManagment.Server;
using Passage.Assets.Scripts.Localization;
using Passage.Assets.Scripts.UI.Base;
using Passage.Assets.Scripts.UI.Narration;
using UnityEngine;
using Passage.Assets.Scripts.Ftux.MainStory.Data;
using Passage.Assets.Scripts.Ftux.MainStory.Data.V3;

namespace Passage.Assets.Scripts.Ftux.MainStory.Components.Castle
{
	public class MainStoryCastleObserverBehavior : MonoBehaviour
	{
		/// <summary>
		/// These accessors resolve the singletons on every use rather than caching them.
		/// </summary>
		private IGameManager GameMgr { get { return GameManager.Instance; } }
		private IServerManager ServerMgr { get { return GameMgr.Server; } }
		private UiManager UiMgr { get { return UiManager.Instance; } }

		private VolatileData VolatileContext { get { return MainStoryProvider.VolatileContext; } }
		private PersistentOutputDataV3 OutputContext { get { return MainStoryProvider.PersistentContext.Output; } }
		private NarratorBehavior Narrator { get { return NarratorBehavior.Current; } }

		// Unity's lifecycle methods

		private void Start()
		{
			ObserverForEnterCastleName();
			MainStoryEventAggregator.PrincessWakeUpRewardAccepted += MainStoryEventAggregator_PrincessWakeUpRewardAccepted;
			MainStoryEventAggregator.LeaderboardsShowing += MainStoryEventAggregator_LeaderboardsShowing;
			MainStoryEventAggregator.LeaderboardsHiding += MainStoryEventAggregator_LeaderboardsHiding;
			MainStoryEventAggregator.WardrobeElementChanged += MainStoryEventAggregator_WardrobeElementChanged;
			MainStoryEventAggregator.WardrobeHiding += MainStoryEventAggregator_WardrobeHiding;
			MainStoryEventAggregator.TreasuryCoinsCollected += MainStoryEventAggregator_TreasuryCoinsCollected;
		}

		private void OnDestroy()
		{
			// Removing a handler that was never added does nothing, so this also holds when the
			// castle name prompt never ran.
			ServerMgr.OnSetCastleName -= ServerMgr_OnSetCastleName;
			MainStoryEventAggregator.PrincessWakeUpRewardAccepted -= MainStoryEventAggregator_PrincessWakeUpRewardAccepted;
			MainStoryEventAggregator.LeaderboardsShowing -= MainStoryEventAggregator_LeaderboardsShowing;
			MainStoryEventAggregator.LeaderboardsHiding -= MainStoryEventAggregator_LeaderboardsHiding;
			MainStoryEventAggregator.WardrobeElementChanged -= MainStoryEventAggregator_WardrobeElementChanged;
			MainStoryEventAggregator.WardrobeHiding -= MainStoryEventAggregator_WardrobeHiding;
			MainStoryEventAggregator.TreasuryCoinsCollected -= MainStoryEventAggregator_TreasuryCoinsCollected;
		}

		// Observers

		private void ObserverForEnterCastleName()
		{
			if (OutputContext.CastleExplanation.ForceToEnterCastleName)
			{
				Narrator.Show("FtuxCastleEnterCastleName", Texts.Ftxu_MS_Castle_N_ItIsYourCastle, () =>
				{
					// The server subscription starts only when the narrator runs this callback,
					// just before the name UI opens.
					ServerMgr.OnSetCastleName += ServerMgr_OnSetCastleName;
					UiMgr.ShowCastleNameUi(null);
				}, NarratorCharacterType.NeutralPrincess);
			}
		}

		private void ServerMgr_OnSetCastleName(object sender, ServerResponse<SetCastleNameResponse> e)
		{
			VolatileContext.CastleNameEntered = true;
			MainStoryProvider.UpdateStory();
			MainStoryCastlePointersControllerBehavior.Current.CheckForForceToTapOnBedroom();
		}

		private void MainStoryEventAggregator_PrincessWakeUpRewardAccepted(object sender, EventArgs e)
		{
			VolatileContext.PrincessWokenUpAndPrizeGiven = true;
			MainStoryProvider.UpdateStory();
			MainStoryCastlePointersControllerBehavior.Current.CheckForForceToTapOnLeaderboards();
		}

		/// <summary>
		/// Only hides the pointer; the leaderboards step is recorded when they hide.
		/// </summary>
		private void MainStoryEventAggregator_LeaderboardsShowing(object sender, EventArgs e)
		{
			UiMgr.HideFtuxPointerManager();
		}

		private void MainStoryEventAggregator_LeaderboardsHiding(object sender, EventArgs e)
		{
			VolatileContext.LeaderboardsExplained = true;
			MainStoryProvider.UpdateStory();
			MainStoryCastlePointersControllerBehavior.Current.CheckForForceToTapOnWardrobe();
		}

		/// <summary>
		/// Records the wardrobe step without a prompt; the treasury prompt waits until the wardrobe
		/// hides.
		/// </summary>
		private void MainStoryEventAggregator_WardrobeElementChanged(object sender, WardrobeElementChangedEventArgs e)
		{
			VolatileContext.WardrobeExplained = true;
			MainStoryProvider.UpdateStory();
		}

		private void MainStoryEventAggregator_WardrobeHiding(object sender, EventArgs e)
		{
			MainStoryCastlePointersControllerBehavior.Current.CheckForForceToTapOnTreasury();
		}

		/// <summary>
		/// The exit check that follows shows its pointer without narration.
		/// </summary>
		private void MainStoryEventAggregator_TreasuryCoinsCollected(object sender, EventArgs e)
		{
			VolatileContext.TreasuryExplained = true;
			MainStoryProvider.UpdateStory();
			MainStoryCastlePointersControllerBehavior.Current.CheckForForceToExitCastle();
		}
	}
}
