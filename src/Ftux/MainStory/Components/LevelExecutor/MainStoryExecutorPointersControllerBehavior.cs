/*
 * Shows the play-mode tutorial pointer over the play button. Awake publishes the instance through
 * Current, and the executor observer calls CheckForForceToTapOnPlay when the play-online UI is
 * ready.
 */
using UnityEngine;

using Passage.Assets.Scripts.Ftux.MainStory.Data;
using Passage.Assets.Scripts.Ftux.Pointing;
using Passage.Assets.Scripts.UI;
using Passage.Assets.Scripts.UI.Base;
using Passage.Assets.Scripts.UI.Narration;

namespace Passage.Assets.Scripts.Ftux.MainStory.Components.LevelExecutor
{
	/// <summary>
	/// Controls tutorial pointers over Executor elements that needs additional highlight.
	/// </summary>
	public class MainStoryExecutorPointersControllerBehavior : MonoBehaviour
	{
		#region --Properties--

		/// <summary>
		/// Instance access.
		/// </summary>
		public static MainStoryExecutorPointersControllerBehavior Current { get; private set; }

		private UiManager UiMgr => UiManager.Instance;
		private VolatileData VolatileContext => MainStoryProvider.VolatileContext;
		private Passage.Assets.Scripts.Ftux.MainStory.Data.V3.PersistentOutputDataV3 OutputContext => MainStoryProvider.PersistentContext.Output;

		private NarratorBehavior Narrator => NarratorBehavior.Current;

		#endregion

		void Awake()
		{
			Current = this;
		}


		void Start()
		{
		}


		public void CheckForForceToTapOnPlay()
		{
			// Points at the play button only while the story still forces the attack step; unlike
			// the editor checks there is no narration first, so the pointer appears at once.
			if (OutputContext.AttackExplanation.ForceToTapOnAttackAndPerformAttack)
			{
				// Values differ from the editor tool pointers: offset (-0.4, 0.6), size (6, 3) and
				// box offset (-2.1, 0.8) instead of (1, -1), (3, 3) and (0.7, -0.7).
				ShowFtuxPointerManager(PlayOnlineUiBehaviour.Current.PlayButtonRectTransform, PlayOnlineUiBehaviour.Current.PlayButtonCanvas, new Vector2(-0.4f, 0.6f), new Vector2(6, 3), new Vector2(-2.1f, 0.8f));
			}
		}


		private void ShowFtuxPointerManager(RectTransform transform, Canvas canvas, Vector2 offset, Vector2 size, Vector2 bbOffset)
		{
			// Both pointer objects are created once and refilled on every call before being handed
			// to the UI manager.
			_uiElementFtuxPointerTarget.SetUiElement(transform, offset, size, bbOffset);
			_uiElementFtuxPointerTarget.SetOverOverlayCanvasesUnderPopup(new Canvas[] { canvas });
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
