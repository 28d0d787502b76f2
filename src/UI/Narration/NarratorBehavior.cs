/*
 * Shows a narrator dialog with text, a character portrait and optional extra content, and turns
 * player control off through PlayerControllerActivityManager while it is up. Current points to the
 * most recently awakened instance. Hide runs the caller's callback first; if that callback calls
 * Show again, the box stays up and control stays off, so dialogs can chain. The _hiding flag makes
 * repeat Hide calls do nothing until the next Show.
 */
using System;
using Passage.Assets.Scripts.GameManagment;
using Passage.Assets.Scripts.PassageBoard;
using Passage.Assets.Scripts.PassageBoard.BoardObjects;
using Passage.Assets.Scripts.PassageBoard.BoardObjects.Players.Controlling;
using UnityEngine;
using UnityEngine.UI;
using UE = UnityEngine;

namespace Passage.Assets.Scripts.UI.Narration
{
	public class NarratorBehavior : MonoBehaviour
	{
		public GameObject Body;
		public NarratorCharacterBehavior Character;
		public Text Text;
		public UE.RectTransform ContentPlaceholder;
		public Animator Animator;

		private Action _currentHideCallback;
		private string _narratorName;
		private bool _hiding;
		private bool _showCalledInHideCallback;

		public static NarratorBehavior Current { get; private set; }

		public bool Visible
		{
			get { return Body.activeSelf; }
		}

		private void Awake()
		{
			Current = this;
		}

		public void UE_Hide()
		{
			Hide();
		}

		public void Reset()
		{
			AnimatorSetTrigger("Reset");
		}

		public void Show(string narratorName, string text, Action hideCallback, NarratorCharacterType characterType)
		{
			Show(narratorName, text, null, hideCallback, characterType);
		}

		public void Show(string narratorName, string text, UE.RectTransform content, Action hideCallback,
			NarratorCharacterType characterType)
		{
			_narratorName = narratorName;
			_currentHideCallback = hideCallback;

			// Body, Character and Text are checked before use and throw with a named message when
			// unset.
			if (Body == null)
			{
				throw new NullReferenceException("Body of Narrator is null.");
			}
			else
			{
				Body.SetActive(true);
			}

			if (Character == null)
			{
				throw new NullReferenceException("Character of Narrator is null.");
			}
			else
			{
				Character.SetCharacterType(characterType);
			}

			AnimatorSetTrigger("Show");

			if (Text == null)
			{
				throw new NullReferenceException("Text of Narrator is null.");
			}
			else
			{
				Text.text = text;
			}

			ContentSetter.SetContent(ContentPlaceholder, content);

			// Control is switched off only when a player object exists; Hide uses the same check
			// before switching it back on.
			if (PlayerBoardObjectBehavior.Current != null)
			{
				if (PlayerControllerActivityManager.Instance == null)
				{
					throw new NullReferenceException("Narrator error: PlayerControllerActivityManager.Instance is null.");
				}
				else
				{
					PlayerControllerActivityManager.Instance.Change(false);
				}
			}

			// Clearing _hiding re-arms Hide. Setting the flag lets a Hide whose callback calls
			// Show detect that it did.
			_hiding = false;
			_showCalledInHideCallback = true;
			if (GameManager.Instance == null)
			{
				throw new NullReferenceException("Narrator error: GameManager.Instance is null.");
			}

			if (GameManager.Instance.Analytics == null)
			{
				throw new NullReferenceException("Narrator error: GameManager.Instance.Analytics is null.");
			}

			GameManager.Instance.Analytics.ShowNarratorEvent(_narratorName);
		}

		public void Hide()
		{
			if (_hiding)
			{
				return;
			}

			_hiding = true;
			_showCalledInHideCallback = false;
			// Captured before the callback, since a nested Show overwrites _narratorName;
			// analytics reports the dialog that was closed.
			string narratorName = _narratorName;

			CallCurrentHideCallback();

			if (!_showCalledInHideCallback)
			{
				AnimatorSetTrigger("Hide");
			}

			if (!_showCalledInHideCallback && PlayerBoardObjectBehavior.Current != null)
			{
				PlayerControllerActivityManager.Instance.Change(true);
			}

			GameManager.Instance.Analytics.HideNarratorEvent(narratorName);
		}

		private void CallCurrentHideCallback()
		{
			if (_currentHideCallback != null)
			{
				_currentHideCallback();
			}
		}

		/// <summary>
		/// All three triggers are cleared first so a pending one cannot fire after the new one.
		/// </summary>
		private void AnimatorSetTrigger(string triggerName)
		{
			Animator.ResetTrigger("Show");
			Animator.ResetTrigger("Hide");
			Animator.ResetTrigger("Reset");
			Animator.SetTrigger(triggerName);
		}
	}
}
