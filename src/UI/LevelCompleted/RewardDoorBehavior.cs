/*
 * Drives one reward door, which opens only once and only when its reward context allows. On
 * opening it reveals coins, a gem or a princess and raises Opened. Enable and disable triggers
 * leave an already opened door untouched, and IsSelected mirrors its value on the selection icon.
 */
using System;
using Passage.Assets.Scripts.GameManagment;
using Passage.Assets.Scripts.GameManagment.Enums;
using UnityEngine;
using UnityEngine.UI;

namespace Passage.Assets.Scripts.UI.LevelCompleted
{
	public class RewardDoorBehavior : MonoBehaviour
	{
		public Canvas Canvas;

		public Image PrincessIcon;
		public Image AlternatePrincess;
		public GameObject GemIcon;
		public GameObject CoinsIcon;
		public Text Value;
		public GameObject GlowFx;
		public GameObject SelectedIcon;

		public Sprite AlternatePrincess1;
		public Sprite AlternatePrincess2;
		public Sprite AlternatePrincess3;

		public RectTransform RectTransform;

		private Animator _doorAnimator;

		private bool _isSelected;

		public LevelPassRewardContext RewardContext { get; set; }

		public event EventHandler<EventArgs> Opened;

		public bool IsOpened { get; private set; }

		public bool IsSelected
		{
			get { return _isSelected; }
			set
			{
				_isSelected = value;
				SelectedIcon.SetActive(value);
			}
		}

		private void Start()
		{
			_doorAnimator = GetComponent<Animator>();
		}

		public void DisableIfNotOpened()
		{
			if (!IsOpened)
			{
				_doorAnimator.SetTrigger("Disable");
			}
		}

		public void EnableIfNotOpened()
		{
			if (!IsOpened)
			{
				_doorAnimator.SetTrigger("Enable");
			}
		}

		public void UE_OnDoorButtonClicked()
		{
			TryOpenDoor();
		}

		/// <summary>
		/// Repeat calls return early, so Opened is raised at most once per door; a context that
		/// disallows opening leaves the door closed and raises nothing.
		/// </summary>
		public void TryOpenDoor()
		{
			if (IsOpened) return;
			if (!RewardContext.AllowedToOpen) return;

			ShowOpenedDoor();

			IsOpened = true;
			EventRaiser.Instance.RaiseEvent(Opened, EventArgs.Empty);
		}

		/// <summary>
		/// Only the icon for the reward type is shown. Coins and gems print their amount, while a
		/// princess uses the value as a rank and hides the number. The glow effect is skipped for
		/// princesses.
		/// </summary>
		private void ShowOpenedDoor()
		{
			ILevelPassReward reward = RewardContext.Reward;

			switch (reward.Type)
			{
				case LevelPassRewardType.Coins:
					PrincessIcon.gameObject.SetActive(false);
					GemIcon.SetActive(false);
					CoinsIcon.SetActive(true);
					Value.text = reward.Value.ToString();
					break;

				case LevelPassRewardType.Gem:
					PrincessIcon.gameObject.SetActive(false);
					GemIcon.SetActive(true);
					CoinsIcon.SetActive(false);
					Value.text = reward.Value.ToString();
					break;

				case LevelPassRewardType.Princess:
					PrincessIcon.gameObject.SetActive(true);
					ShowPrincessFromCategory(reward.Value);
					GemIcon.SetActive(false);
					CoinsIcon.SetActive(false);
					Value.gameObject.SetActive(false);
					break;
			}

			_doorAnimator.SetTrigger("Open");

			if (reward.Type != LevelPassRewardType.Princess)
			{
				GlowFx.SetActive(true);
			}
		}

		/// <summary>
		/// Rank 1 hides the alternate image, ranks 2 to 4 pick sprites 1 to 3, and any other rank
		/// leaves the image as it was.
		/// </summary>
		private void ShowPrincessFromCategory(int rank)
		{
			switch (rank)
			{
				case 1:
					AlternatePrincess.gameObject.SetActive(false);
					break;

				case 2:
					AlternatePrincess.gameObject.SetActive(true);
					AlternatePrincess.sprite = AlternatePrincess1;
					break;

				case 3:
					AlternatePrincess.gameObject.SetActive(true);
					AlternatePrincess.sprite = AlternatePrincess2;
					break;

				case 4:
					AlternatePrincess.gameObject.SetActive(true);
					AlternatePrincess.sprite = AlternatePrincess3;
					break;
			}
		}
	}
}
