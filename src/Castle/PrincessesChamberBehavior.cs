/*
 * Drives the chamber sign in the castle scene and holds the shared wake-up time rules.
 * PrincessesChamberBehavior reacts to chamber events, resume from pause and its own WaitingTimer.
 * After each of these it re-reads _sleepingPrincess (the first princess with a wake-up time) and
 * AnyPrincessInChamber (the first sleeping princess). SetPrincessCheckValue turns them into a
 * running countdown, a ready panel or an idle sign, while FixedUpdate redraws the panel images
 * about once a second. SleepingPrincessTimeCalculator measures time left against server time.
 * While the main story's DisableWakeUpTimer flag is set and under a minute remains, it moves the
 * first timed princess's wake-up to fifteen minutes from now and saves it.
 */
using System;
using System.Linq;
using Passage.Assets.Scripts.Ftux.MainStory;
using Passage.Assets.Scripts.Ftux.MainStory.Data.V3;
using Passage.Assets.Scripts.GameManagment;
using Passage.Assets.Scripts.GameManagment.Model;
using Passage.Assets.Scripts.UI.Base;
using UnityEngine;
using UnityEngine.UI;

namespace Passage.Assets.Scripts.Castle
{
    public class PrincessesChamberBehavior : MonoBehaviour 
    {
        public GameObject ZZZPanel;
        public Animator PrincessWakeUpSignAnimator;
        public WaitingTimer PrincessWakeUpSignTimer;
        public GameObject PrincessWakeUpSignReady;
        public Image AlternatePanel;

        public Sprite Princess0;
        public Sprite Princess1;
        public Sprite Princess2;
        public Sprite Princess3;

        /// <summary>
        /// Seconds between image refreshes; _princessWakeUpCheckRefreshInterval counts down from
        /// this value in FixedUpdate.
        /// </summary>
        private const float PrincessWakeUpCheckRefreshInterval = 1f;
        private float _princessWakeUpCheckRefreshInterval;
        /// <summary>
        /// First princess that has a wake-up time set; null when no princess is waking.
        /// </summary>
        private SleepingPrincessInfo _sleepingPrincess;
        /// <summary>
        /// First sleeping princess regardless of timer; its picture is used when no princess is
        /// waking.
        /// </summary>
        private SleepingPrincessInfo AnyPrincessInChamber { get; set; }
        /// <summary>
        /// Animator bool parameter that switches the sign animation on and off.
        /// </summary>
        private const string PrincessWakeUpSignParam = "Active";

        private UiManager Ui
        {
            get { return UiManager.Instance; }
        }

        void Start()
        {
            Passage.Assets.Scripts.Castle.UI.PrincessChambersEventAggregator.Instance.PrincessWakeUpInitialized += OnPrincessWakeUpInitialized;
            Passage.Assets.Scripts.Castle.UI.PrincessChambersEventAggregator.Instance.PrincessWakeUpProcessed += OnPrincessWakeUpProcessed;
            // The 30-minute skip reuses the initialized handler, because both cases only require
            // re-reading the waking princess and its remaining time.
            Passage.Assets.Scripts.Castle.UI.PrincessChambersEventAggregator.Instance.PrincessWakeUpSkip30m += OnPrincessWakeUpInitialized;
            GameFocusEventManager.Instance.BackFromPause += OnBackFromPause;

            // Fires when the sign's countdown ends and switches the sign to its ready state.
            PrincessWakeUpSignTimer.TimerDone += OnPrincessWakeUpDone;

            // Caches a princess before computing the sign, so the first FixedUpdate already has a
            // picture to show.
            AnyPrincessInChamber = GameManager.Instance.Princess.GetSleepingPrincesses().FirstOrDefault();
            SetPrincessCheckValue();
        }

        void OnDestroy()
        {
            Passage.Assets.Scripts.Castle.UI.PrincessChambersEventAggregator.Instance.PrincessWakeUpInitialized -= OnPrincessWakeUpInitialized;
            Passage.Assets.Scripts.Castle.UI.PrincessChambersEventAggregator.Instance.PrincessWakeUpProcessed -= OnPrincessWakeUpProcessed;
            Passage.Assets.Scripts.Castle.UI.PrincessChambersEventAggregator.Instance.PrincessWakeUpSkip30m -= OnPrincessWakeUpInitialized;
            GameFocusEventManager.Instance.BackFromPause -= OnBackFromPause;

            PrincessWakeUpSignTimer.TimerDone -= OnPrincessWakeUpDone;
        }

        /// <summary>
        /// Entry point for tapping the chamber. If any timed princess has no time left, it raises
        /// PrincessWakeUpDone for the first such princess and returns without opening the popup.
        /// Otherwise it opens the chambers popup, hands it RefreshPrincessInfo, and logs the
        /// analytics event.
        /// </summary>
        public void ChamberDetails()
        {
            foreach(var sleepingPrincess in GameManager.Instance.Princess.GetSleepingPrincesses())
            {
                if(sleepingPrincess.WakeUpTime.HasValue)
                {
                    // The calculator may move the wake-up time forward, so the check uses the
                    // value it returns rather than the raw difference.
                    var timeToWait = SleepingPrincessTimeCalculator.GetTimeToWaitAndUpdateIfRequired(sleepingPrincess.WakeUpTime.Value);
                    if (timeToWait.TotalSeconds <= 0.0)
                    {
                        var popup = Ui.GetPrincessChambersPopup();
                        Passage.Assets.Scripts.Castle.UI.PrincessChambersEventAggregator.Instance.RaisePrincessWakeUpDone(sleepingPrincess);
                        return;
                    }
                }
            }

            Ui.ShowPrincessChambersPopup(RefreshPrincessInfo);
            GameManager.Instance.Analytics.CastlePrincessChambersOpenedEvent();
        }

        /// <summary>
        /// Throttles SetSleepingPrincessImages to about once per PrincessWakeUpCheckRefreshInterval
        /// of fixed time. The field starts at 0, so the first step redraws at once. After that,
        /// with a 0.02 s fixed step, a redraw happens about every 50 steps.
        /// </summary>
        private void FixedUpdate()
        {
            if (_princessWakeUpCheckRefreshInterval > 0)
            {
                _princessWakeUpCheckRefreshInterval -= Time.fixedDeltaTime;
            }

            if (_princessWakeUpCheckRefreshInterval <= 0)
            {
                SetSleepingPrincessImages();
                _princessWakeUpCheckRefreshInterval = PrincessWakeUpCheckRefreshInterval;
            }
        }

        private void OnPrincessWakeUpDone(object sender, EventArgs e)
        {
            SetPrincessCheckDone();
        }

        /// <summary>
        /// Rebuilds the sign from the princess manager. With no timed princess, the animation,
        /// timer and ready panel are all turned off. With a timed princess whose time has run out,
        /// the sign goes to the done state. Otherwise the animation runs and the timer counts down
        /// the remaining time.
        /// </summary>
        private void SetPrincessCheckValue()
        {
            _sleepingPrincess = GameManager.Instance.Princess.GetSleepingPrincesses().Where(x => x.WakeUpTime.HasValue).FirstOrDefault();
            if (_sleepingPrincess != null)
            {
                var timeToWait = SleepingPrincessTimeCalculator.GetTimeToWaitAndUpdateIfRequired(_sleepingPrincess.WakeUpTime.Value);
                if (timeToWait.TotalSeconds <= 0.0)
                {
                    SetPrincessCheckDone();
                }
                else
                {
                    // Animator
                    PrincessWakeUpSignAnimator.SetBool(PrincessWakeUpSignParam, true);

                    // Show timer
                    PrincessWakeUpSignTimer.gameObject.SetActive(true);
                    // The remaining time comes from the calculator. Its check is also handed to
                    // the timer, so the timer can obtain a replacement duration from it.
                    PrincessWakeUpSignTimer.Initialize(timeToWait, SleepingPrincessTimeCalculator.CheckAndUpdateTimeIfRequired);
                    PrincessWakeUpSignTimer.StartCounting();

                    // Hide active panel
                    PrincessWakeUpSignReady.SetActive(false);
                }
            }
            else
            {
                // Animator
                PrincessWakeUpSignAnimator.SetBool(PrincessWakeUpSignParam, false);

                // Hide timer
                PrincessWakeUpSignTimer.gameObject.SetActive(false);

                // Hide active panel
                PrincessWakeUpSignReady.SetActive(false);
            }
        }

        /// <summary>
        /// Ready state: animation on, countdown hidden, ready panel shown and a completion sound
        /// played. This is reached both from SetPrincessCheckValue and from TimerDone, and the
        /// sound plays on each call.
        /// </summary>
        private void SetPrincessCheckDone()
        {
            PrincessWakeUpSignAnimator.SetBool(PrincessWakeUpSignParam, true);

            PrincessWakeUpSignTimer.gameObject.SetActive(false);

            // Show active panel
            PrincessWakeUpSignReady.SetActive(true);

            SoundController.Instance.PlayCastleWakeUpPrincessComplete();
        }

        /// <summary>
        /// A waking princess takes precedence for the picture. If none is waking but some princess
        /// is in the chamber, the alternate panel shows that princess's rank. With neither, the
        /// alternate panel is hidden.
        /// </summary>
        private void SetSleepingPrincessImages()
        {
            ZZZPanel.SetActive(_sleepingPrincess != null);

            AlternatePanel.gameObject.SetActive(_sleepingPrincess != null || AnyPrincessInChamber != null);
            if (_sleepingPrincess != null)
            {
                SetPrincessAlternateImage(_sleepingPrincess.Rank);
            }
            else if (AnyPrincessInChamber != null)
            {
                SetPrincessAlternateImage(AnyPrincessInChamber.Rank);
            }
        }

        /// <summary>
        /// Ranks 1 to 4 map to Princess0 through Princess3; any other rank leaves the current
        /// sprite unchanged.
        /// </summary>
        private void SetPrincessAlternateImage(int rank)
        {
            switch (rank)
            {
                case 1:
                    AlternatePanel.sprite = Princess0;
                    break;
                case 2:
                    AlternatePanel.sprite = Princess1;
                    break;
                case 3:
                    AlternatePanel.sprite = Princess2;
                    break;
                case 4:
                    AlternatePanel.sprite = Princess3;
                    break;
            }
        }

        /// <summary>
        /// Re-reads both cached princesses and recomputes the sign. It runs after a wake-up is
        /// processed, on resume from pause, and as the callback given to the chambers popup.
        /// </summary>
        public void RefreshPrincessInfo()
        {
            AnyPrincessInChamber = GameManager.Instance.Princess.GetSleepingPrincesses().FirstOrDefault();
            SetPrincessCheckValue();
        }

        private void OnBackFromPause(object sender, EventArgs e)
        {
            RefreshPrincessInfo();
        }

        private void OnPrincessWakeUpInitialized(object sender, EventArgs<SleepingPrincessInfo> e)
        {
            SetPrincessCheckValue();
        }


        private void OnPrincessWakeUpProcessed(object sender, EventArgs<SleepingPrincessInfo> e)
        {
            RefreshPrincessInfo();
        }
    }

    /// <summary>
    /// Shared by the chamber sign and the slot timers so both compute remaining time the same way.
    /// </summary>
    public static class SleepingPrincessTimeCalculator
    {
        /// <summary>
        /// Fifteen minutes, used both as the offset for a reset wake-up time and as the countdown
        /// returned after a reset.
        /// </summary>
        private static readonly TimeSpan MaxWakeUpTime = new TimeSpan(0, 15, 0);

        private static GameManager Game
        {
            get { return GameManager.Instance; }
        }

        private static PersistentDataV3 FtuxMainStoryContext
        {
            get { return MainStoryProvider.PersistentContext; }
        }

        /// <summary>
        /// Returns wake-up time minus server time, which is negative once the time has passed,
        /// unless a reset applies. Example: with 40 s left and DisableWakeUpTimer set, the result
        /// is 15:00 and the stored wake-up time becomes now plus 15 minutes. With the flag clear,
        /// the result stays 40 s.
        /// </summary>
        public static TimeSpan GetTimeToWaitAndUpdateIfRequired(DateTime wakeUpTime)
        {
            var diff = wakeUpTime - Game.Time.GetServerTime();
            var timerPageParams = CheckAndUpdateTimeIfRequired(diff);
            return timerPageParams.HasValue ? timerPageParams.Value : diff;
        }

        /// <summary>
        /// Only the first princess with a wake-up time is moved; the whole list is then passed to
        /// ForceUpdateWakeUpTime. Returns null when no reset applies, so callers keep their own
        /// value.
        /// </summary>
        public static TimeSpan? CheckAndUpdateTimeIfRequired(TimeSpan timer)
        {
            if (IsRequiredToReset(timer))
            {
                var sleepingPrincesses = Game.Princess.GetSleepingPrincesses();

                foreach (var sleepingPrincess in sleepingPrincesses)
                {
                    if (!sleepingPrincess.WakeUpTime.HasValue)
                    {
                        continue;
                    }
                    sleepingPrincess.WakeUpTime = Game.Time.GetServerTime().AddSeconds(MaxWakeUpTime.TotalSeconds);
                    break;
                }

                Game.Princess.ForceUpdateWakeUpTime(sleepingPrincesses);
                return MaxWakeUpTime;
            }
            return null;
        }

        /// <summary>
        /// True for any remaining time under 60 seconds, including negative values, but only while
        /// the main story's DisableWakeUpTimer flag is set.
        /// </summary>
        private static bool IsRequiredToReset(TimeSpan timeToWait)
        {
            return 
                FtuxMainStoryContext.Output.PrincessWakeupExplanation.DisableWakeUpTimer && 
                timeToWait.TotalSeconds < 60;
        }
    }
}
