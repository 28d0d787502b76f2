/*
 * Leads the player through changing a wardrobe element. A pointer first marks the selected
 * element's button, then the change button, and is hidden once the change happens. Handlers
 * subscribe to MainStoryEventAggregator in Awake and unsubscribe in OnDestroy. The opened handler
 * keeps the button's canvas and raycaster so the changed handler can destroy them.
 */
using System;
using Passage.Assets.Scripts.Ftux.Pointing;
using Passage.Assets.Scripts.UI.Base;
using UnityEngine;
using UnityEngine.UI;

namespace Passage.Assets.Scripts.Ftux.MainStory.Components.Castle
{
	public class MainStoryWardrobeObserverBehavior : MonoBehaviour
	{
		private UiManager UiMgr { get { return UiManager.Instance; } }

		private UiElementFtuxPointerTarget _uiElementFtuxPointerTarget = new UiElementFtuxPointerTarget();
		/// <summary>
		/// Shared by both pointer steps; drawn over popups with its own pointer and effect scale.
		/// </summary>
		private FtuxPointerSetup _ftuxPointerSetup = new FtuxPointerSetup()
		{
			PointerScale = 1.3f,
			PointerFxScale = 0.45f,
			DisplayLayer = FtuxPointerDisplayLayer.OverPopup
		};
		private GraphicRaycaster _redHeadbandGraphicRaycaster;
		private Canvas _redHeadbandCanvas;

		private void Awake()
		{
			MainStoryEventAggregator.WardrobeShowing += MainStoryEventAggregator_WardrobeShowing;
			MainStoryEventAggregator.WardrobeOpened += MainStoryEventAggregator_WardrobeOpened;
			MainStoryEventAggregator.WardrobeElementSelected += MainStoryEventAggregator_WardrobeElementSelected;
			MainStoryEventAggregator.WardrobeElementChanged += MainStoryEventAggregator_WardrobeElementChanged;
		}

		private void OnDestroy()
		{
			MainStoryEventAggregator.WardrobeShowing -= MainStoryEventAggregator_WardrobeShowing;
			MainStoryEventAggregator.WardrobeOpened -= MainStoryEventAggregator_WardrobeOpened;
			MainStoryEventAggregator.WardrobeElementSelected -= MainStoryEventAggregator_WardrobeElementSelected;
			MainStoryEventAggregator.WardrobeElementChanged -= MainStoryEventAggregator_WardrobeElementChanged;
		}

		// Observers

		private void MainStoryEventAggregator_WardrobeShowing(object sender, EventArgs e)
		{
			// Clears any pointer left from the castle screen as the wardrobe starts showing.
			UiMgr.HideFtuxPointerManager();
		}

		private void MainStoryEventAggregator_WardrobeOpened(object sender, WardrobeOpenedEventArgs e)
		{
			// Cached here because only this event carries the button's canvas; both are removed
			// after the change.
			_redHeadbandGraphicRaycaster = e.SelectedWardrobeElementButtonCanvas.gameObject.GetComponent<GraphicRaycaster>();
			_redHeadbandCanvas = e.SelectedWardrobeElementButtonCanvas;
            ForceToSelect(e.SelectedWardrobeElementButtonTransform, e.SelectedWardrobeElementButtonCanvas);
		}

		private void MainStoryEventAggregator_WardrobeElementSelected(object sender, WardrobeElementSelectedEventArgs e)
		{
			ForceToChange(e.ChangeButtonTransform, e.ChangeButtonCanvas);
		}

		private void MainStoryEventAggregator_WardrobeElementChanged(object sender, WardrobeElementChangedEventArgs e)
		{
			// The raycaster is destroyed first, since GraphicRaycaster requires a Canvas on the
			// same object.
			Destroy(_redHeadbandGraphicRaycaster);
			Destroy(_redHeadbandCanvas);
			UiMgr.HideFtuxPointerManager();
		}

		// Private methods

		private void ForceToSelect(RectTransform selectedWardrobeElementButtonTransform, Canvas selectedWardrobeElementButtonCanvas)
		{
			ShowPointer(selectedWardrobeElementButtonTransform, selectedWardrobeElementButtonCanvas, new Vector2(0.8f, -0.8f), new Vector2(4f, 4f), Vector2.zero);
		}

		private void ForceToChange(RectTransform changeButtonTransform, Canvas changeButtonCanvas)
		{
			ShowPointer(changeButtonTransform, changeButtonCanvas, new Vector2(1.5f, 0f), new Vector2(7f, 9f), new Vector2(0f, 2.5f));
		}

		/// <summary>
		/// Reuses one target object, so each step overwrites the previous one, and the given canvas
		/// is passed as the only overlay canvas.
		/// </summary>
		private void ShowPointer(RectTransform rectTransform, Canvas canvas, Vector2 offset, Vector2 size, Vector2 boundingBoxOffset)
		{
			_uiElementFtuxPointerTarget.SetUiElement(rectTransform, offset, size, boundingBoxOffset);
			_uiElementFtuxPointerTarget.SetOverOverlayCanvases(new[] { canvas });
			UiMgr.ShowFtuxPointerManager(_uiElementFtuxPointerTarget, _ftuxPointerSetup);
		}
	}
}
