/*
 * Shows the maze-building reward dialog in one of two modes chosen by a main-story persistent
 * flag: an offer with build-later and build-now buttons, or a plain notice with OK. Buttons and
 * text are set once in Start, while Name reads the flag each time it is asked.
 */
namespace Passage.Assets.Scripts.UI
{
	using Ftux.MainStory;
	using GameManagment;
	using Localization;
	using UnityEngine;
	using UnityEngine.UI;

	public class UiRewardForBuildingMazeContentBehavior : UiContentBehavior
	{
		public Text Description;
		public GameObject BuildLaterButton;
		public GameObject BuildNowButton;
		public GameObject OkButton;

		public override string Name
		{
			get
			{
				return OfferActive
					? "RewardOfferForBuildingMaze"
					: "RewardForBuildingMaze";
			}
		}

		bool OfferActive
		{
			get { return MainStoryOutputContext.EditorExplanation.OfferRewardForBuildingMaze; }
		}

		Ftux.MainStory.Data.VolatileData MainStoryVolatileContext
		{
			get { return MainStoryProvider.VolatileContext; }
		}

		Ftux.MainStory.Data.V3.PersistentOutputDataV3 MainStoryOutputContext
		{
			get { return MainStoryProvider.PersistentContext.Output; }
		}

		void Start()
		{
			var offer = OfferActive;
			BuildLaterButton.SetActive(offer);
			BuildNowButton.SetActive(offer);
			OkButton.SetActive(!offer);

			if (offer)
			{
				Description.text = Texts.Ftux_MS_Editor_Q_RewardOfferForBuildingMaze;
			}
			else
			{
				Description.text = Texts.Ftux_MS_Editor_N_RewardForBuildingMaze;
			}
		}

		public void UE_BuildLater()
		{
			// Build later navigates to the level board and raises the postponed event without
			// calling Close.
			GameManager.Instance.Navigation.LoadLevelBoard(null);

			MainStoryEventAggregator.RaiseBuildingMazePostponed();
		}

		public void UE_BuildNow()
		{
			// The choice event is raised before the dialog closes.
			MainStoryEventAggregator.RaiseBuildingMazeChoosed();
			Close();
		}

		public void UE_Ok()
		{
			Close();
		}
	}
}
