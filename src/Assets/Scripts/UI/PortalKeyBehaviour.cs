/*
 * Shows a collected portal key in the UI. SetTagType picks the tag sprite for the portal colour,
 * and Collected and Used fire Animator triggers. DestroyMe removes the object.
 */
using Passage.Assets.Scripts.PassageBoard.BoardObjects;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.UI
{
	public class PortalKeyBehaviour : MonoBehaviour
	{
		/// <summary>
		/// These names must match trigger parameters in the assigned Animator's controller.
		/// </summary>
		private const string SlideDownTrigger = "SlideDown";
		private const string UsedTrigger = "Use";

		public Sprite BlackTag;
		public Sprite PinkTag;
		public Sprite GreenTag;
		public Sprite BlueTag;
		public Sprite PurpleTag;

		public Image TagImage;

		public Animator Animator;

		public void SetTagType(PortalBoardObjectType tagType)
		{
			TagImage.sprite = GetSprite(tagType);
		}

		private Sprite GetSprite(PortalBoardObjectType tagType)
		{
			switch (tagType)
			{
			case PortalBoardObjectType.Black:
				return BlackTag;

			case PortalBoardObjectType.Pink:
				return PinkTag;

			case PortalBoardObjectType.Green:
				return GreenTag;

			case PortalBoardObjectType.Blue:
				return BlueTag;

			// Violet uses the PurpleTag sprite.
			case PortalBoardObjectType.Violet:
				return PurpleTag;

			// Any other enum value throws, so a new portal colour needs its own case and sprite
			// here.
			default:
				throw new System.InvalidOperationException("Not recognized key type");
			}
		}

		public void Collected()
		{
			Animator.SetTrigger(SlideDownTrigger);
		}

		public void Used()
		{
			Animator.SetTrigger(UsedTrigger);
		}

		/// <summary>
		/// Destroys the whole GameObject, not only this component.
		/// </summary>
		public void DestroyMe()
		{
			Destroy(gameObject);
		}
	}
}
