/*
 * Shows a full-screen hint for leaving free-camera mode by implementing IUiObject directly, with
 * show and hide being immediate activation toggles. The hint text depends on the controller type,
 * and visibility is whatever UiManager reports as active.
 */
namespace Passage.Assets.Scripts.UI
{
	using UI.Base;
	using GameManagment;
	using Localization;
	using UnityEngine;
	using UnityEngine.UI;

	public class UiTapOnScreenToExitFreeCameraModeBehavior : MonoBehaviour, IUiObject
	{
		public Text Text;

		public GameManager GameMgr
		{
			get { return GameManager.Instance; }
		}

		public UiManager UiMgr
		{
			get { return UiManager.Instance; }
		}

		public bool IsVisible
		{
			get { return UiMgr.IsActive(this); }
		}

		public UiObjectType ObjectType
		{
			get { return UiObjectType.FullScreen; }
		}

		public IUiObject Parent
		{
			get;
			private set;
		}

		public void Hide()
		{
			HideImmediate();
		}

		public void HideImmediate()
		{
			gameObject.SetActive(false);
		}

		public void Show(IUiObject parent)
		{
			ShowImmediate(parent);
		}

		public void ShowImmediate(IUiObject parent)
		{
			// Controller types other than Touch and Keyboard leave the previous text in place.
			switch (GameControllerTypeProvider.GameControllerType)
			{
				case GameControllerType.Touch:
					Text.text = Texts.Ui_ExitFreeCameraModeByTap;
					break;

				case GameControllerType.Keyboard:
					Text.text = Texts.Ui_ExitFreeCameraModeByKeyboard;
					break;
			}

			// Parent is recorded on show and is not cleared on hide.
			Parent = parent;
			gameObject.SetActive(true);
		}
	}
}
