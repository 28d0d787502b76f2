/*
 * Shows the countdown of an upgrade in progress with its cost, in gems or, in premium mode, coins.
 * Once the player confirms the speed-up action, it raises SpeedUp carrying the gem count. SetTime
 * stores the time and starts a coroutine that redraws the texts every second and restarts itself.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace Passage.Assets.Scripts.PassageBoard.BoardEditor.UI
{
	public class ObjectUpgradeBehavior : MonoBehaviour
	{
		public event EventHandler<EventArgs<int>> SpeedUp;

		/// <summary>
		/// Counted down by one on each tick for the displayed time.
		/// </summary>
		private double _secondsToWait;
		/// <summary>
		/// Left unchanged after SetTime, so the cost shown and charged comes from the full waiting
		/// time.
		/// </summary>
		private TimeSpan _timeToWait;

		public Text Time;
		public Text Hardcoins;
		public Text Softcoins;

		public GameObject HardCoinsPanel;
		public GameObject SoftCoinsPanel;


		// Use this for initialization
		private void Start () {
			HardCoinsPanel.SetActive(!Passage.Assets.Scripts.GameManagment.GameManager.Instance.Version.PremiumMode);
			SoftCoinsPanel.SetActive(Passage.Assets.Scripts.GameManagment.GameManager.Instance.Version.PremiumMode);
		}
		
		public void SetTime (TimeSpan timeToWait) {
			_secondsToWait = timeToWait.TotalSeconds;
			_timeToWait = timeToWait;
			// Unity cannot start a coroutine on an inactive behaviour, so the countdown starts
			// only while this one is active and enabled.
			if (isActiveAndEnabled) StartCoroutine(UpdateTime());
		}

		private IEnumerator UpdateTime()
		{
			var gemCost = Passage.Assets.Scripts.GameManagment.GameManager.Instance.Config.GetGemsFromTime(_timeToWait);
			Hardcoins.text = gemCost.ToString();
			Softcoins.text = Passage.Assets.Scripts.GameManagment.GameManager.Instance.Store.GetCoinsFromGems(gemCost).ToString();
			// Rounded up, so 90.4 seconds left shows as 00:01:31.
			Time.text = TimeSpan.FromSeconds(Math.Ceiling(_secondsToWait)).ToString();
			yield return new WaitForSeconds(1);
			_secondsToWait = _secondsToWait - 1;
			// Each tick starts the next one; the chain ends when Unity stops this object's
			// coroutines, as on deactivation or destruction.
			StartCoroutine(UpdateTime());
		}

		public void SpeedUpUpgrade()
		{
			var numberOfGems = Passage.Assets.Scripts.GameManagment.GameManager.Instance.Config.GetGemsFromTime(_timeToWait);
			// The same gem count goes to the action and, through the callback, to SpeedUp
			// listeners.
			var action = new Passage.Assets.Scripts.UI.SpeedUpUpgradingObjectAction(numberOfGems, () => SpeedUpUpgradeInternal(numberOfGems));
			action.Execute(null);
		}

		private void SpeedUpUpgradeInternal(int hardcoins)
		{
			EventRaiser.Instance.RaiseEvent(SpeedUp, new EventArgs<int>(hardcoins));
		}
	}
}
