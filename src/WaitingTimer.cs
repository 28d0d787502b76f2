/*
 * Counts a duration down one second per step, updating a UI text, deriving a gem value from the
 * remaining time through the game config, and raising events when that value changes and when time
 * runs out. Initialize must come before StartCounting. An optional callback may replace the
 * remaining time after each decrement.
 */
using System;
using System.Collections;
using Passage.Assets.Scripts.GameManagment;
using UnityEngine;
using UnityEngine.UI;

namespace Passage.Assets.Scripts
{
	public class WaitingTimer : MonoBehaviour
	{
		private const string DefaultTimeStyle = @"{0:HH}h:{0:mm}m:{0:ss}s";
		public Text Timer;

		private int _gemValue;

		private TimeSpan _time;
		private Coroutine _currentCoroutine;
		private string _timeStyle;
		public event EventHandler<EventArgs> TimerDone;
		public event EventHandler<EventArgs<int>> VirtualGemValueChanged;
		public double ActualSeconds { get { return _time.TotalSeconds; } }
		private Func<TimeSpan, TimeSpan?> _checkForceResetTime;

		public void Initialize(TimeSpan time, Func<TimeSpan, TimeSpan?> checkForceResetTime = null)
		{
			Initialize(time, DefaultTimeStyle, checkForceResetTime);
		}

		public void Initialize(TimeSpan time, string timeStyle, Func<TimeSpan, TimeSpan?> checkForceResetTime = null)
		{
			_time = time;
			_timeStyle = timeStyle;
			// The text is updated even while it is inactive, so the starting time still shows.
			// Stop then cancels any countdown left from an earlier run.
			SetText(true);
			Stop();
			_checkForceResetTime = checkForceResetTime;
		}

		public void StartCounting()
		{
			if (!Timer.isActiveAndEnabled) return;
			_currentCoroutine = StartCoroutine(TimeCounter());
			_gemValue = GameManager.Instance.Config.GetGemsFromTime(_time);

			if (null != VirtualGemValueChanged)
				EventRaiser.Instance.RaiseEvent(VirtualGemValueChanged, new EventArgs<int>(_gemValue));
		}

		private IEnumerator TimeCounter()
		{
			SetText();
			_time = _time.Add(new TimeSpan(0, 0, -1));
			if (_checkForceResetTime != null)
			{
				var result = _checkForceResetTime(_time);
				if (result != null)
					_time = result.Value;
			}
			// Each step starts a new coroutine and stores it, so Stop cancels the newest one. From
			// 3 s: shows 3 with 2 left, shows 2 with 1 left, shows 1 with 0 left; then TimerDone
			// fires and the gem value resets to 0.
			if (_time.TotalSeconds > 0)
			{
				yield return new WaitForSeconds(1);
				_currentCoroutine = StartCoroutine(TimeCounter());
				var newGemValue = GameManager.Instance.Config.GetGemsFromTime(_time);
				if (_gemValue != newGemValue)
				{
					_gemValue = newGemValue;

					if (null != VirtualGemValueChanged)
						EventRaiser.Instance.RaiseEvent(VirtualGemValueChanged, new EventArgs<int>(_gemValue));
				}

			}
			else
			{
				if (null != TimerDone)
					EventRaiser.Instance.RaiseEvent(TimerDone, new EventArgs());

				_gemValue = 0;
				if (null != VirtualGemValueChanged)
					EventRaiser.Instance.RaiseEvent(VirtualGemValueChanged, new EventArgs<int>(_gemValue));
			}
		}

		private void SetText(bool force = false)
		{
			if (Timer.isActiveAndEnabled || force)
				Timer.text = string.Format(_timeStyle, new DateTime((_time.Ticks < 0) ? 0 : _time.Ticks));
		}

		public void SetColor(Color color)
		{
			Timer.color = color;
		}


		public void Stop()
		{
			if (_currentCoroutine != null)
				StopCoroutine(_currentCoroutine);
		}
	}
}
