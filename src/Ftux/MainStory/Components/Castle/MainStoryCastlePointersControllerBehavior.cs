/*
 * Shows the narrated prompts and tap pointers that lead the player to the castle's bedroom,
 * leaderboards, wardrobe, treasury and exit button. Each CheckFor method acts only when its
 * OutputContext flag is set, usually as narration whose callback then places the pointer over a
 * target. The castle observer calls them after story updates, and Start calls the first four once
 * so a resumed story shows its current step. Every pointer call reuses the same target and setup
 * objects, overwriting their earlier values.
 */
using System;
using Passage.Assets.Scripts.Ftux.Messaging;
using Passage.Assets.Scripts.Ftux.Pointing;
using Passage.Assets.Scripts.Localization;
using Passage.Assets.Scripts.UI.Base;
using Passage.Assets.Scripts.UI.Hud;
using Passage.Assets.Scripts.UI.Narration;
using UnityEngine;
using UnityEngine.UI;
using Passage.Assets.Scripts.Ftux.MainStory.Data;
using Passage.Assets.Scripts.Ftux.MainStory.Data.V3;

namespace Passage.Assets.Scripts.Ftux.MainStory.Components.Castle
{
	public class MainStoryCastlePointersControllerBehavior : MonoBehaviour
	{
		/// <summary>
		/// Set in Awake; a later instance replaces an earlier one, and other components read it to
		/// trigger checks.
		/// </summary>
		public static MainStoryCastlePointersControllerBehavior Current { get; private set; }

		public MainStoryCastleNarratorContentUiPrefabs NarratorContentUiPrefabs;
		public RectTransform BedroomRectTransform;
		public Canvas BedroomCanvas;
		public RectTransform WardrobeRectTransform;
		public Canvas WardrobeCanvas;
		public RectTransform TreasuryRectTransform;
		public Canvas TreasuryCanvas;
		public RectTransform ExitButtonRectTransform;
		public Canvas ExitButtonCanvas;

		public RectTransform SpeedupPrincessNarratorContentUiRt { get; set; }
		RectTransform WearRedHeadbandNarratorContentUiRt { get; set; }

		private UiManager UiMgr { get { return UiManager.Instance; } }
		private VolatileData VolatileContext { get { return MainStoryProvider.VolatileContext; } }
		private PersistentOutputDataV3 OutputContext { get { return MainStoryProvider.PersistentContext.Output; } }
		private NarratorBehavior Narrator { get { return NarratorBehavior.Current; } }

		private UiElementFtuxPointerTarget _uiElementFtuxPointerTarget = new UiElementFtuxPointerTarget();
		private FtuxPointerSetup _ftuxPointerSetup = new FtuxPointerSetup();

		// Unity's lifecycle methods

		private void Awake()
		{
			Current = this;
			// Narrator content is created here, so WearRedHeadbandNarratorContentUiRt exists
			// before Start's wardrobe check passes it to the narrator.
			InstantiateNarratorContents();
		}

		private void Start()
		{
			CheckForForceToTapOnBedroom();
			CheckForForceToTapOnLeaderboards();
			CheckForForceToTapOnWardrobe();
			CheckForForceToTapOnTreasury();
		}

		// Public methods

		public void CheckForForceToTapOnBedroom()
		{
			if (OutputContext.PrincessWakeupExplanation.ForceToTapOnBedroom)
			{
				Narrator.Show("FtuxCastleWakeupPrincess", Texts.Ftux_MS_Castle_N_WakeupPrincess, () =>
				{
					ShowFtuxPointerManager(BedroomRectTransform, BedroomCanvas, new Vector2(0.7f, -3.8f), new Vector2(6.5f, 9f), new Vector2(0.3f, -2.5f));
				}, NarratorCharacterType.NeutralPrincess);
			}
		}

		public void CheckForForceToTapOnLeaderboards()
		{
			if (OutputContext.CastleExplanation.ForceToTapOnLeaderboards)
			{
				MessagePanelUiBehavior.Current.Hide();
				Narrator.Show("FtuxCastleLeaderboard", Texts.Ftux_MS_Castle_N_ThisIsYourLeaderboard, () =>
				{
					var gameObject = ScoreIndicatorBehavior.Current.gameObject;
					var transform = gameObject.transform;
					// The score indicator has no serialized canvas field, so a Canvas and a
					// GraphicRaycaster are added at runtime. This gives the pointer a canvas to
					// pass and lets the nested canvas keep receiving UI raycasts.
					var canvas = gameObject.AddComponent<Canvas>();
					var graphicRaycaster = gameObject.AddComponent<GraphicRaycaster>();

					ShowFtuxPointerManager(transform, canvas, new Vector2(2f, -0.8f), new Vector2(6f, 3.6f), new Vector2(2f, -0.3f));
				}, NarratorCharacterType.NeutralPrincess);
			}
		}

		public void CheckForForceToTapOnWardrobe()
		{
			if (OutputContext.CastleExplanation.WardrobeExplanation.ForceToTapOnWardrobe)
			{
				// This narration also carries the headband content created in Awake.
				Narrator.Show("FtuxCastleWardrobe", Texts.Ftux_MS_Castle_N_ThisIsYourWardrobe, WearRedHeadbandNarratorContentUiRt, () =>
				{
					ShowFtuxPointerManager(WardrobeRectTransform, WardrobeCanvas, new Vector2(0.5f, -3.9f), new Vector2(6.5f, 9f), new Vector2(0f, -3f));
				}, NarratorCharacterType.NeutralPrincess);
			}
		}

		public void CheckForForceToTapOnTreasury()
		{
			if (OutputContext.CastleExplanation.ForceToCollectMoneyFromTreasury)
			{
				Narrator.Show("FtuxCastleTreasury", Texts.Ftux_MS_Castle_N_ThisIsYourTreasury, () =>
				{
					ShowFtuxPointerManager(TreasuryRectTransform, TreasuryCanvas, new Vector2(0f, -3.7f), new Vector2(7f, 10f), new Vector2(0f, -3.6f));
				}, NarratorCharacterType.NeutralPrincess);
			}
		}

		public void CheckForForceToExitCastle()
		{
			// Unlike the other steps, the exit pointer appears at once without narration, and
			// Start does not run this check.
			if (OutputContext.CastleExplanation.ForceToExitFromCastle)
			{
				ShowFtuxPointerManager(ExitButtonRectTransform, ExitButtonCanvas, new Vector2(-0.4f, -0.8f), new Vector2(2.3f, 2.3f), new Vector2(-0.7f, -0.7f));
			}
		}

		// private methods

		private void ShowFtuxPointerManager(Transform transform, Canvas canvas, Vector2 offset, Vector2 size, Vector2 bbOffset)
		{
			// Defaults to pointer scale 0.9 and no overlay click action.
			ShowFtuxPointerManager(transform, canvas, offset, size, bbOffset, 0.9f, null);
		}

		/// <summary>
		/// A null canvas becomes an empty array rather than null. Offsets and size pass unchanged
		/// to SetUiElement, and the layer is always UnderPopup.
		/// </summary>
		private void ShowFtuxPointerManager(Transform transform, Canvas canvas, Vector2 offset, Vector2 size, Vector2 bbOffset, float scale, Action onOverlayClickAction)
		{
			_uiElementFtuxPointerTarget.SetUiElement(transform, offset, size, bbOffset);
			if (canvas != null)
				_uiElementFtuxPointerTarget.SetOverOverlayCanvasesUnderPopup(new[] { canvas });
			else 
				_uiElementFtuxPointerTarget.SetOverOverlayCanvasesUnderPopup(new Canvas[]{});
			_ftuxPointerSetup.DisplayLayer = FtuxPointerDisplayLayer.UnderPopup;
			_ftuxPointerSetup.PointerScale = scale;
			UiMgr.ShowFtuxPointerManager(_uiElementFtuxPointerTarget, _ftuxPointerSetup, onOverlayClickAction);
		}

		private void ShowMessagePanel(string message)
		{
		}

		/// <summary>
		/// Both content instances are made once per component from NarratorContentUiPrefabs.
		/// </summary>
		private void InstantiateNarratorContents()
		{
			SpeedupPrincessNarratorContentUiRt = ContentFactory.Instantiate(NarratorContentUiPrefabs.SpeedupPrincess);
			WearRedHeadbandNarratorContentUiRt = ContentFactory.Instantiate(NarratorContentUiPrefabs.WearRedHeadband);
		}
	}

	/// <summary>
	/// Serialized pair of prefabs for the narrator contents that InstantiateNarratorContents
	/// creates.
	/// </summary>
	[Serializable]
	public class MainStoryCastleNarratorContentUiPrefabs
	{
		public GameObject SpeedupPrincess;
		public GameObject WearRedHeadband;
	}
}
