using UnityEngine;
using System;

using Passage.Assets.Scripts.GameManagment;
using Passage.Assets.Scripts.Ftux.MainStory.Data;
using Passage.Assets.Scripts.UI.Base;
using Passage.Assets.Scripts.UI.EditorMenu;

namespace Passage.Assets.Scripts.Ftux.MainStory.Components.LevelEditor
{
	/// <summary>
	/// Watches <see cref="Passage.Assets.Scripts.Ftux.MainStory.MainStoryEventAggregator"/> and updates MainStory process progress.
	/// </summary>
	public class MainStoryEditorObserverBehavior : MonoBehaviour
	{
		#region --Properties--

		private IGameManager GameMgr => GameManager.Instance;
		private IServerManager ServerMgr => GameMgr.Server;
		private UiManager UiMgr => UiManager.Instance;
		private VolatileData VolatileContext => MainStoryProvider.VolatileContext;
		private Passage.Assets.Scripts.Ftux.MainStory.Data.V3.PersistentOutputDataV3 OutputContext => MainStoryProvider.PersistentContext.Output;

		#endregion

		/// <summary>
		/// Subscribes in Start, so handlers are live only after the first frame; events raised
		/// during Awake of other objects are missed. Every += here has a matching -= in OnDestroy,
		/// because the aggregator events are static and would otherwise keep this destroyed
		/// component alive and keep calling it.
		/// </summary>
		private void Start()
		{
			// subscribe to events
			MainStoryEventAggregator.BuildingMazeChoosed += MainStoryEventAggregator_BuildingMazeChoosed;
			MainStoryEventAggregator.BuildingMazePostponed += MainStoryEventAggregator_BuildingMazePostponed;
			MainStoryEventAggregator.FloorToolSelected += MainStoryEventAggregator_FloorToolsSelected;
			MainStoryEventAggregator.FloorToolDeselected += MainStoryEventAggregator_FloorToolDeselected;
			MainStoryEventAggregator.FloorToolUsed += MainStoryEventAggregator_FloorToolUsed;
			MainStoryEventAggregator.FreeSpikesBuild += MainStoryEventAggregator_FreeSpikesBuild;
			MainStoryEventAggregator.ApproveEditedLevelRequested += MainStoryEventAggregator_ApproveEditedLevelRequested;
			MainStoryEventAggregator.LevelApproved += MainStoryEventAggregator_LevelApproved;

			// Only the offer flag decides whether the popup appears; the choose and postpone
			// handlers below check the same flag, so events arriving without an offer change
			// nothing.
			if (OutputContext.EditorExplanation.OfferRewardForBuildingMaze)
			{
				// player have to accept reward for building maze to start it
				UiManager.Instance.ShowRewardForBuildingMazePopup();
			}
		}


		private void OnDestroy()
		{
			// unsubscribe from events
			MainStoryEventAggregator.BuildingMazeChoosed -= MainStoryEventAggregator_BuildingMazeChoosed;
			MainStoryEventAggregator.BuildingMazePostponed -= MainStoryEventAggregator_BuildingMazePostponed;
			MainStoryEventAggregator.FloorToolSelected -= MainStoryEventAggregator_FloorToolsSelected;
			MainStoryEventAggregator.FloorToolDeselected -= MainStoryEventAggregator_FloorToolDeselected;
			MainStoryEventAggregator.FloorToolUsed -= MainStoryEventAggregator_FloorToolUsed;
			MainStoryEventAggregator.FreeSpikesBuild -= MainStoryEventAggregator_FreeSpikesBuild;
			MainStoryEventAggregator.ApproveEditedLevelRequested -= MainStoryEventAggregator_ApproveEditedLevelRequested;
			MainStoryEventAggregator.LevelApproved -= MainStoryEventAggregator_LevelApproved;
		}


		/// <summary>
		/// Sets the volatile flag and updates the story before asking the pointer controller to
		/// continue, because that controller reads the updated output context (BuildingMazeChoosed)
		/// to decide whether to narrate.
		/// </summary>
		private void MainStoryEventAggregator_BuildingMazeChoosed(object sender, EventArgs e)
		{
			if (OutputContext.EditorExplanation.OfferRewardForBuildingMaze)
			{
				VolatileContext.BuildingMazeChoosed = true;
				MainStoryProvider.UpdateStory();

				// continue main story when player blocked at building maze choosing
				MainStoryEditorPointersControllerBehavior.Current.CheckForForBuildingMazeIntroduction();
			}
		}


		private void MainStoryEventAggregator_BuildingMazePostponed(object sender, EventArgs e)
		{
			if (OutputContext.EditorExplanation.OfferRewardForBuildingMaze)
			{
				VolatileContext.BuildingMazePostponed = true;
				MainStoryProvider.UpdateStory();
			}
		}


		/// <summary>
		/// Selecting the floor tool only locks approve and exit; unlocking happens in
		/// OnFloorToolLearned, reached by deselecting the tool or placing enough fields.
		/// </summary>
		private void MainStoryEventAggregator_FloorToolsSelected(object sender, EventArgs e)
		{
			if (OutputContext.EditorExplanation.ForceToCreateFloor)
			{
				// prevent from saving not finished maze
				EditorMenuUiBehaviour.Current.SetApproverAndExitButtonsInteractable(false);

				// hide tutorial pointer on floars tool
				UiMgr.HideFtuxPointerManager();

				// NOTE - next tutorial step after floor tool selection is floor tool deselect event
			}
		}


		private void MainStoryEventAggregator_FloorToolDeselected(object sender, EventArgs e)
		{
			OnFloorToolLearned();
		}


		/// <summary>
		/// Twelve or more fields on the board counts as having learned the floor tool even if it is
		/// never deselected; eleven fields does nothing. This can fire on every later placement, so
		/// OnFloorToolLearned relies on ForceToCreateFloor turning false after the story update.
		/// </summary>
		private void MainStoryEventAggregator_FloorToolUsed(object sender, EventArgs e)
		{
			if (PassageBoard.BoardEditorInfo.Instance.FieldsCount >= 12)
			{
				OnFloorToolLearned();
			}
		}


		/// <summary>
		/// Shared by deselect and by placing enough fields; whichever comes first while
		/// ForceToCreateFloor holds completes the floor step.
		/// </summary>
		private void OnFloorToolLearned()
		{
			if (OutputContext.EditorExplanation.ForceToCreateFloor)
			{
				// allow to save maze postended to deselect floor tool (this is only important tutorial task)
				EditorMenuUiBehaviour.Current.SetApproverAndExitButtonsInteractable(true);
				// The flag is set and the story updated before the spikes check, so
				// ForceToCreateFreeSpikes is read after the floor step is recorded.
				VolatileContext.FloorCreated = true;
				MainStoryProvider.UpdateStory();

				// show pointer towards spikes tool
				if (OutputContext.EditorExplanation.ForceToCreateFreeSpikes)
				{
					// give some free spikes to player means add one to his FREE inventory, that obviously will be decreased after build that one spike
					GameManager.Instance.Inventory.AddFreeObject("spikes");
				}

				// Called whether or not a free spike was granted; the controller checks the spikes
				// flag itself and shows nothing when it is false.
				MainStoryEditorPointersControllerBehavior.Current.CheckForForceToBuildFreeSpikes();
			}
		}


		private void MainStoryEventAggregator_FreeSpikesBuild(object sender, EventArgs e)
		{
			if (OutputContext.EditorExplanation.ForceToCreateFreeSpikes)
			{
				// stop hiding pointer on player
				UiMgr.HideFtuxPointerManager();

				VolatileContext.FreeSpikesCreated = true;
				MainStoryProvider.UpdateStory();

				// After spikes are recorded the story is updated first, so the finish-and-save
				// check reads the new state.
				MainStoryEditorPointersControllerBehavior.Current.CheckForAllowToFinishMazeAndSaveIt();
			}
		}


		private void MainStoryEventAggregator_ApproveEditedLevelRequested(object sender, EventArgs e)
		{
			MainStoryEditorPointersControllerBehavior.Current.CheckForExplainDoubleApproval();
		}


		/// <summary>
		/// Always recorded, with no flag check, so approval counts even outside the forced steps.
		/// </summary>
		private void MainStoryEventAggregator_LevelApproved(object sender, EventArgs e)
		{
			VolatileContext.LevelApproved = true;
			MainStoryProvider.UpdateStory();
		}
	}
}
