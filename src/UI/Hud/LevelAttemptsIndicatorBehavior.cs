/*
 * Shows the board's health in a HUD text and updates it on each HealthChanged event from the board
 * aggregator. Awake stores the instance as static Current, and every method writes through
 * Current. Start hides the text, disables it in premium mode, seeds the value from BoardHealthInfo
 * and subscribes. OnDestroy unsubscribes.
 */
using Passage.Assets.Scripts.GameManagment;
using Passage.Assets.Scripts.PassageBoard;
using UnityEngine;
using UnityEngine.UI;

namespace Passage.Assets.Scripts.UI.Hud
{
	public class LevelAttemptsIndicatorBehavior : MonoBehaviour
	{
		public Text HealthValueText;

		public static LevelAttemptsIndicatorBehavior Current { get; private set; }

		GameManager Game
		{
			get { return GameManager.Instance; }
		}

		void Awake()
		{
			Current = this;
		}

		void Start()
		{
			Current.HealthValueText.enabled = !Game.Version.PremiumMode;

			Current.HealthValueText.gameObject.SetActive(false);

			Current.HealthValueText.text = BoardHealthInfo.Instance.CurrentHealth.ToString();

			BoardStateEventAggregator.Instance.HealthChanged += OnHealthChanged;
		}

		public void ResetInfo()
		{
			// Shows the store's lives balance rather than board health, and leaves the colour as
			// it was.
			Current.HealthValueText.text = GameManager.Instance.Store.GetLivesBalance().ToString();
		}

		private void OnDestroy()
		{
			BoardStateEventAggregator.Instance.HealthChanged -= OnHealthChanged;
		}

		void OnHealthChanged(object sender, EventArgs<int> e)
		{
			Current.HealthValueText.text = e.Data.ToString();
			SetColor();
		}

		/// <summary>
		/// Black marks a boost life; any other life is shown in white.
		/// </summary>
		void SetColor()
		{
			if (BoardHealthInfo.Instance.IsBoostLife())
			{
				Current.HealthValueText.color = Color.black;
			}
			else
			{
				Current.HealthValueText.color = Color.white;
			}
		}
	}
}
