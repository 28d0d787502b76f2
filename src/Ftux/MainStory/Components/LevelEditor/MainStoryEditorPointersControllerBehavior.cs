/*
 * Drives the level editor's tutorial narration and pointers from the main story's persistent
 * output flags. Awake publishes the instance through Current and builds the five narrator content
 * panels once. Start then runs the maze introduction check, and the editor observer calls the
 * other public checks as the player selects tools, builds spikes or requests approval. Each check
 * shows a narration only when its flag is set, and two of them place a pointer on an editor tool
 * once their narration is hidden. Pointer placement goes through one helper that reuses the same
 * target and setup objects.
 */
using UnityEngine;

using Passage.Assets.Scripts.GameManagment;
using Passage.Assets.Scripts.Localization;
using Passage.Assets.Scripts.Ftux.MainStory.Data;
using Passage.Assets.Scripts.Ftux.Pointing;
using Passage.Assets.Scripts.PassageBoard.BoardEditor.UI;
using Passage.Assets.Scripts.UI.Base;
using Passage.Assets.Scripts.UI.Narration;

namespace Passage.Assets.Scripts.Ftux.MainStory.Components.LevelEditor
{
	/// <summary>
	/// Controls tutorial pointers over Editor panels that needs additional highlight.
	/// </summary>
	public class MainStoryEditorPointersControllerBehavior : MonoBehaviour
	{
		#region --Properties--

		/// <summary>
		/// Instance access.
		/// </summary>
		public static MainStoryEditorPointersControllerBehavior Current { get; private set; }

		private UiManager UiMgr => UiManager.Instance;
		private VolatileData VolatileContext => MainStoryProvider.VolatileContext;
		private Passage.Assets.Scripts.Ftux.MainStory.Data.V3.PersistentOutputDataV3 OutputContext => MainStoryProvider.PersistentContext.Output;

		private NarratorBehavior Narrator => NarratorBehavior.Current;

		private RectTransform GiveMoneyForEditorNarratorContentUiRt { get; set; }
		private RectTransform BuildFloorAndWallsNarratorContentUiRt { get; set; }
		private RectTransform BuildSpikesNarratorContentUiRt { get; set; }
		private RectTransform FinishAndSaveNarratorContentUiRt { get; set; }
		private RectTransform DoubleApprovalNarratorContentUiRt { get; set; }

		#endregion

		/* Editor fields */
		public MainStoryEditorNarratorContentUiPrefabs NarratorContentUiPrefabs;
		/* --- */

		void Awake()
		{
			// Current holds the most recently awakened instance; the editor observer reaches the
			// check methods through it.
			Current = this;

			// Content is built once here and kept as RectTransforms, so every later Narrator.Show
			// call reuses the same panel instead of creating a new one.
			InstantiateNarratorContents();
		}


		void Start()
		{
			// Running the introduction check on Start lets the narration begin at once when the
			// maze was already chosen before the editor opened; otherwise the observer calls it
			// again after the choice event.
			CheckForForBuildingMazeIntroduction();
		}


		private void InstantiateNarratorContents()
		{
			GiveMoneyForEditorNarratorContentUiRt = ContentFactory.Instantiate(NarratorContentUiPrefabs.GiveMoneyForEditor);
			BuildFloorAndWallsNarratorContentUiRt = ContentFactory.Instantiate(NarratorContentUiPrefabs.BuildFloorAndWalls);
			BuildSpikesNarratorContentUiRt = ContentFactory.Instantiate(NarratorContentUiPrefabs.BuildSpikes);
			FinishAndSaveNarratorContentUiRt = ContentFactory.Instantiate(NarratorContentUiPrefabs.FinishAndSave);
			DoubleApprovalNarratorContentUiRt = ContentFactory.Instantiate(NarratorContentUiPrefabs.DoubleApproval);
		}


		public void CheckForForBuildingMazeIntroduction()
		{
			// The introduction only runs after the maze was chosen and stops once the level has
			// been approved, so a return to the editor after approval shows nothing here.
			if (OutputContext.EditorExplanation.BuildingMazeChoosed && !OutputContext.EditorExplanation.LevelApproved)
			{
				// The money panel is attached only while the story still forces the gift;
				// otherwise null is passed and the narration has no extra content.
				Narrator.Show(
					"FtuxEditorBuildYourMaze",
					Texts.Ftux_MS_LevelMap_N_BuildYourOwnMaze,
					OutputContext.EditorExplanation.ForceToGiveMoneyForEditor ? GiveMoneyForEditorNarratorContentUiRt : null,
					hideCallback: () => {
						if (OutputContext.EditorExplanation.ForceToGiveMoneyForEditor)
						{
							GameManager.Instance.Store.GiveCoins( 10000, ResourceItemType.Editor, "EditorGift" );	// some immense amount of money that player can quickly waste
							VolatileContext.MoneyForEditorGiven = true;
							// The flag is pushed into the story before the chained checks below
							// read the output flags.
							MainStoryProvider.UpdateStory();
						}
						// Once the introduction is dismissed, the later steps are checked in this
						// order, and each one shows its own narration only when its flag is set.
						CheckForForceToTapOnFloorBrush();
						CheckForForceToBuildFreeSpikes();
						CheckForExplainDoubleApproval();
						CheckForAllowToFinishMazeAndSaveIt();
					},
					characterType: NarratorCharacterType.NeutralPrincess
				);
			}
		}


		public void CheckForForceToTapOnFloorBrush()
		{
			if (OutputContext.EditorExplanation.ForceToCreateFloor)
			{
				Narrator.Show(
					"FtuxEditorBuildFloorAndWalls",
					Texts.Ftux_MS_Editor_N_BuildFloorAndWalls,
					BuildFloorAndWallsNarratorContentUiRt,
					hideCallback: () => {
						// The floor tool pointer appears only after this narration is hidden; the
						// observer hides it again when the floor tool is selected.
						ShowFtuxPointerManager(FieldsListPanelBehavior.Current.FloorToolRectTransform, FieldsListPanelBehavior.Current.FloorToolCanvas, new Vector2(1, -1), new Vector2(3, 3), new Vector2(0.7f, -0.7f));
					},
					characterType: NarratorCharacterType.NeutralPrincess
				);
			}
		}


		public void CheckForForceToBuildFreeSpikes()
		{
			if (OutputContext.EditorExplanation.ForceToCreateFreeSpikes)
			{
				Narrator.Show(
					"FtuxEditorBuildSpikes",
					Texts.Ftux_MS_Editor_N_BuildTraps,
					BuildSpikesNarratorContentUiRt,
					hideCallback: () => {
						// Same pointer setup as the floor tool, except the box offset is lowered
						// from -0.7 to -0.9; the observer hides it when the free spikes are built.
						ShowFtuxPointerManager(ObjectListPanelBehavior.Current.SpikesToolRectTransform, ObjectListPanelBehavior.Current.SpikesToolCanvas, new Vector2(1, -1), new Vector2(3, 3), new Vector2(0.7f, -0.9f));
					},
					characterType: NarratorCharacterType.NeutralPrincess
				);
			}
		}


		public void CheckForAllowToFinishMazeAndSaveIt()
		{
			if (OutputContext.EditorExplanation.LevelApprovalEnabled)
			{
				// No hide callback: the step only explains finishing, and progress waits for the
				// level-approved event handled by the observer.
				Narrator.Show(
					"FtuxEditorFinishAndSaveMaze",
					Texts.Ftux_MS_Editor_N_FinishYourMaze,
					FinishAndSaveNarratorContentUiRt,
					hideCallback: null,
					characterType: NarratorCharacterType.NeutralPrincess
				);
			}
		}


		public void CheckForExplainDoubleApproval()
		{
			// The observer calls this on every approve request, so the explanation repeats for as
			// long as the flag stays set.
			if (OutputContext.EditorExplanation.ExplainDoubleApprovalOnSave)
			{
				Narrator.Show(
					"FtuxEditorExplainDoubleApproval",
					Texts.Ftux_MS_Editor_N_DoubleApprovalExplanation,
					DoubleApprovalNarratorContentUiRt,
					hideCallback: null,
					characterType: NarratorCharacterType.NeutralPrincess
				);
			}
		}


		private void ShowFtuxPointerManager(RectTransform transform, Canvas canvas, Vector2 offset, Vector2 size, Vector2 bbOffset)
		{
			// The same target and setup objects are refilled on each call and handed to the UI
			// manager, so each call overwrites the values set by the previous one.
			_uiElementFtuxPointerTarget.SetUiElement(transform, offset, size, bbOffset);
			_uiElementFtuxPointerTarget.SetOverOverlayCanvasesUnderPopup(new Canvas[] { canvas });
			// Layer and scales are fixed values shared by both editor tool pointers.
			_ftuxPointerSetup.DisplayLayer = FtuxPointerDisplayLayer.UnderPopup;
			_ftuxPointerSetup.PointerScale = 0.87f;
			_ftuxPointerSetup.PointerFxScale = 0.65f;

			UiMgr.ShowFtuxPointerManager(_uiElementFtuxPointerTarget, _ftuxPointerSetup);
		}


		/* Fields */
		private UiElementFtuxPointerTarget _uiElementFtuxPointerTarget = new UiElementFtuxPointerTarget();
		private FtuxPointerSetup _ftuxPointerSetup = new FtuxPointerSetup();
		/* --- */
	}
}
