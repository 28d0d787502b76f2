/*
 * Drives the princess chamber screen: it shows the selected sleeping princess, runs her wake-up
 * countdown, and handles wake-up, speed-up and rewarded-video skip requests. Slot selections
 * arrive through PrincessChambersEventAggregator and set _sleepingPrincess. When that princess's
 * wake-up has already started, they also set WakingUpPrincessInfo. The timer, buttons and currency
 * panels follow from those two fields. A finished timer raises a wake-up-done event if the screen
 * is visible. That event's handler removes the princess, shows her reward and resets the state.
 * Main story tutorial code is notified on show, hide and selection, and receives the button rects
 * and canvases it needs.
 */
using Passage.Assets.Scripts.Ftux.MainStory;
using Passage.Assets.Scripts.Ftux.MainStory.Data.V3;
using Passage.Assets.Scripts.GameManagment.Model;
using Passage.Assets.Scripts.Localization;
using Passage.Assets.Scripts.PlayerCustomization;
using Passage.Assets.Scripts.ResourcesLoading;
using Passage.Assets.Scripts.UI;
using Passage.Assets.Scripts.GameManagment.PlayerCustomization;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Passage.Assets.Scripts.Castle.UI
{
    public class UiPrincessesChamberContentBehavior : UiContentBehavior
    {
        public PrincesSlotListBehavior PrincesSlotListBehavior;
        public ScrollRect PrincessListScrollRect;



        public GameObject BedSleep;
        public Image PrincessPanel;
        public Sprite Princess1;
        public Sprite Princess2;
        public Sprite Princess3;
        public Sprite Princess4;
        public Button SpeedUpButton;
        public GameObject DiamondPanel;
        public GameObject CoinsPanel;
        public Text DiamondCount;
        public Text CoinsCount;
        public WaitingTimer SleepWaitingTimer;
        public Button WakeUpButton;
        public Button RewardedVideoButton;
        public GameObject ZZZPanel;
        public GameObject ZZZAnimationPrefab;

        /// <summary>
        /// Instance of ZZZAnimationPrefab created in Start; it is null before Start runs.
        /// </summary>
        private GameObject _ZZZAnimationObject;

        /// <summary>
        /// _sleepingPrincess is the princess currently shown; WakingUpPrincessInfo is assigned only
        /// when a shown princess already has a WakeUpTime.
        /// </summary>
        private SleepingPrincessInfo _sleepingPrincess;
        public SleepingPrincessInfo WakingUpPrincessInfo { get; private set; }

        /// <summary>
        /// Tutorial story state whose Output flags decide whether prices read as free and whether
        /// the video button may appear.
        /// </summary>
        private PersistentDataV3 FtuxMainStoryContext
        {
            get
            {
                return MainStoryProvider.PersistentContext;
            }
        }
        private PrincessChambersEventAggregator PrincessChambersEvents { get { return PrincessChambersEventAggregator.Instance; } }

        /// <summary>
        /// Set when the timer finishes while the screen is hidden; PrincessWakeUpDone clears it.
        /// </summary>
        public bool PrincessWakeUpDoneDelayed { get; private set; }

        public override string Name { get { return "PrincessChamber"; } }

        protected override void Awake()
        {
            base.Awake();

            // These are cached here because every slot selection and wake-up passes them to
            // MainStoryEventAggregator.
            _wakeUpButtonRectTransform = WakeUpButton.GetComponent<RectTransform>();
            _wakeUpButtonCanvas = WakeUpButton.GetComponent<Canvas>();
            _speedUpButtonRectTransform = SpeedUpButton.GetComponent<RectTransform>();
            _speedUpButtonCanvas = SpeedUpButton.GetComponent<Canvas>();

            // This handler is subscribed in Awake, ahead of the subscriptions made in Start, and
            // is removed in OnDestroy.
            PrincessChambersEvents.PrincessWakeUpDone += OnPrincessWakeUpDone;
        }

        private void Start()
        {
            SleepWaitingTimer.TimerDone += OnSleepingTimerDone;
            SleepWaitingTimer.VirtualGemValueChanged += OnGemValueChanged;

            PrincessChambersEvents.PrincessSlotSelectRequested += OnPrincessSlotSelected;
            PrincessChambersEvents.PurchaseSlotRequested += OnPurchaseSlot;

            // Created once and parented without keeping its world position; slot selection and
            // reset only toggle it on and off.
            _ZZZAnimationObject = Instantiate(ZZZAnimationPrefab);
            _ZZZAnimationObject.transform.SetParent(ZZZPanel.transform, false);

            WakeUpButton.onClick.AddListener(() => WakeUp());
            SpeedUpButton.onClick.AddListener(() => SpeedUp());
            RewardedVideoButton.onClick.AddListener(() => RewardedVideo());
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();

            SleepWaitingTimer.TimerDone -= OnSleepingTimerDone;
            SleepWaitingTimer.VirtualGemValueChanged -= OnGemValueChanged;

            PrincessChambersEvents.PrincessSlotSelectRequested -= OnPrincessSlotSelected;
            PrincessChambersEvents.PurchaseSlotRequested -= OnPurchaseSlot;
            PrincessChambersEvents.PrincessWakeUpDone -= OnPrincessWakeUpDone;

            WakeUpButton.onClick.RemoveAllListeners();
            SpeedUpButton.onClick.RemoveAllListeners();
        }

        public override void OnShow()
        {
            MainStoryEventAggregator.RaisePrincessesChamberShowing();
            base.OnShow();

            // With inertia off, the princess list stops as soon as a drag is released.
            PrincessListScrollRect.inertia = false;

            // The reset clears both princess fields, so _sleepingPrincess is non-null below only
            // if the selection call led to a slot being selected.
            ResetWakingUpInfo();
            PrincesSlotListBehavior.SelectFirstOrActivePrincessIfExists();

            if (_sleepingPrincess != null)
            {
                SoundController.Instance.PlayCastlePrincessSnore();
            }
        }

        private void OnSleepingTimerDone(object sender, EventArgs eventArgs)
        {
            // The done event fires only while the screen is visible; otherwise the finish is
            // recorded in PrincessWakeUpDoneDelayed.
            if (IsVisible)
            {
                PrincessChambersEventAggregator.Instance.RaisePrincessWakeUpDone(WakingUpPrincessInfo);
            }
            else
            {
                PrincessWakeUpDoneDelayed = true;
            }
        }

        /// <summary>
        /// e.Data is the timer's current gem cost, and the coin price is converted from it by the
        /// store. When the tutorial forces a speed-up, both labels read as free instead.
        /// </summary>
        private void OnGemValueChanged(object sender, EventArgs<int> e)
        {
            if (FtuxMainStoryContext.Output.PrincessWakeupExplanation.ForceToSpeedUpWakeUpForGivenCurrency)
            {
                DiamondCount.text = Texts.UI_Free;
                CoinsCount.text = Texts.UI_Free;
            }
            else
            {
                DiamondCount.text = e.Data.ToString();
                CoinsCount.text = Game.Store.GetCoinsFromGems(e.Data).ToString();
            }
        }

        private void OnPrincessSlotSelected(object sender, EventArgs<SleepingPrincessInfo> eventArgs)
        {
            SelectPrincessSlot(eventArgs.Data);
        }

        /// <summary>
        /// There are two modes. A princess with a WakeUpTime counts down the remaining time with
        /// SpeedUp visible. Otherwise the timer is loaded with her full sleep time but not started,
        /// and only WakeUp is shown. The else branch leaves WakingUpPrincessInfo as it was, which
        /// lets WakeUp detect that another princess is already waking.
        /// </summary>
        private void SelectPrincessSlot(SleepingPrincessInfo sleepingPrincess)
        {
            _sleepingPrincess = sleepingPrincess;
            SetPrincessType();

            BedSleep.SetActive(true);
            _ZZZAnimationObject.SetActive(true);

            if (_sleepingPrincess.WakeUpTime.HasValue)
            {
                WakingUpPrincessInfo = _sleepingPrincess;
                // The remaining time is computed by the calculator from the stored wake-up moment,
                // and the calculator's check method is handed to the timer as its callback.
                SleepWaitingTimer.Initialize(SleepingPrincessTimeCalculator.GetTimeToWaitAndUpdateIfRequired(WakingUpPrincessInfo.WakeUpTime.Value), SleepingPrincessTimeCalculator.CheckAndUpdateTimeIfRequired);

                WakeUpButton.gameObject.SetActive(false);
                SpeedUpButton.gameObject.SetActive(true);
                // The video button appears only when the tutorial has not disabled the wake-up
                // timer and an ad is ready.
                RewardedVideoButton.gameObject.SetActive(!FtuxMainStoryContext.Output.PrincessWakeupExplanation.DisableWakeUpTimer && Game.Advertisement.IsRewardedVideoAvailable());

                // Exactly one currency panel is active: coins in premium mode, diamonds otherwise.
                DiamondPanel.SetActive(!Game.Version.PremiumMode);
                CoinsPanel.SetActive(Game.Version.PremiumMode);

                SleepWaitingTimer.StartCounting();
            }
            else
            {
                // For example, a SleepTimeInSeconds of 3600 loads a one-hour duration that is
                // displayed but not counted down.
                SleepWaitingTimer.Initialize(TimeSpan.FromSeconds(_sleepingPrincess.SleepTimeInSeconds), SleepingPrincessTimeCalculator.CheckAndUpdateTimeIfRequired);

                WakeUpButton.gameObject.SetActive(true);
                SpeedUpButton.gameObject.SetActive(false);
                RewardedVideoButton.gameObject.SetActive(false);
            }

            // This is raised on every selection, in both modes.
            MainStoryEventAggregator.RaisePrincessesChamberOpened(_wakeUpButtonRectTransform, _wakeUpButtonCanvas, _speedUpButtonRectTransform, _speedUpButtonCanvas);
        }

        private void SetPrincessType()
        {
            // Ranks 1 to 4 pick a sprite; any other rank leaves the previous sprite in place.
            switch (_sleepingPrincess.Rank)
            {
                case 1:
                    PrincessPanel.sprite = Princess1;
                    break;
                case 2:
                    PrincessPanel.sprite = Princess2;
                    break;
                case 3:
                    PrincessPanel.sprite = Princess3;
                    break;
                case 4:
                    PrincessPanel.sprite = Princess4;
                    break;
            }
        }

        private void OnPurchaseSlot(object sender, EventArgs eventArgs)
        {
            Ui.ShowExpandChambersPopup(this);
        }

        public void WakeUp()
        {
            // If some princess's wake-up is already running, a popup about waking another princess
            // is shown instead of starting a second wake-up.
            if (WakingUpPrincessInfo != null && WakingUpPrincessInfo.WakeUpTime != null)
            {
                Ui.ShowWakingUpAnotherPrincessPopup(WakingUpPrincessInfo, this);
            }
            else
            {
                // The wake-up starts for the shown princess by Guid. The buttons then switch to
                // the waking layout, but the countdown is not started here.
                Game.Princess.WakeUpSleepingPrincess(_sleepingPrincess.Guid);
                Game.Analytics.CastlePrincessAwakeEvent();
                SoundController.Instance.PlayCastleWakeUpPrincessStart();
                PrincessChambersEventAggregator.Instance.RaisePrincessWakeUpInitialized(_sleepingPrincess);

                WakeUpButton.gameObject.SetActive(false);
                SpeedUpButton.gameObject.SetActive(true);
                RewardedVideoButton.gameObject.SetActive(!FtuxMainStoryContext.Output.PrincessWakeupExplanation.DisableWakeUpTimer && Game.Advertisement.IsRewardedVideoAvailable());

                MainStoryEventAggregator.RaisePrincessWakeUpInitiated(_speedUpButtonRectTransform, _speedUpButtonCanvas);
            }
        }

        public void SpeedUp()
        {
            // SpeedUp does nothing unless a wake-up is in progress; the actual work is delegated
            // to WakeUpPrincessAction.
            if (WakingUpPrincessInfo != null && WakingUpPrincessInfo.WakeUpTime != null)
            {
                var wakeUpPrincessAction = new WakeUpPrincessAction(WakingUpPrincessInfo);
                wakeUpPrincessAction.Execute(this);
            }
        }

        public void RewardedVideo()
        {
            Game.Analytics.PrincessSkipRewardingVideoClickedEvent();

            if (WakingUpPrincessInfo != null && WakingUpPrincessInfo.WakeUpTime != null)
            {
                // The handler unsubscribes itself when the video finishes, and a click before that
                // replaces the subscription rather than adding a second one.
                Game.Advertisement.OnRewarderVideoFinished -= OnRewarderVideoFinished;
                Game.Advertisement.OnRewarderVideoFinished += OnRewarderVideoFinished;
                Game.Advertisement.ShowRewardedVideo();
            }
        }

        private void OnRewarderVideoFinished(object sender, EventArgs<bool> e)
        {
            // The video-shown analytics event is logged on every finish, but the skip happens only
            // when e.Data is true.
            Game.Analytics.PrincessSkipRewardingVideoShowedEvent();
            Game.Advertisement.OnRewarderVideoFinished -= OnRewarderVideoFinished;

            if (e.Data == true)
            {
                Skip30MinutesSleepingPrincess();
            }
        }

        private void Skip30MinutesSleepingPrincess()
        {
            // Uses server time. If the wake-up is 45 minutes away, the skip applies and 15 minutes
            // remain. If it is 20 minutes away, the wake-up completes at once.
            var dateTime30MinutesAfter = Game.Time.GetServerTime().AddMinutes(30);
            if (WakingUpPrincessInfo.WakeUpTime.Value > dateTime30MinutesAfter)
            {
                Game.Princess.Skip30MinutesSleepingPrincess(WakingUpPrincessInfo);
                PrincessChambersEvents.RaisePrincessWakeUpSkip30m(WakingUpPrincessInfo);
                // Reselecting reinitializes the timer from the shortened WakeUpTime; the slot list
                // is then rebuilt.
                SelectPrincessSlot(WakingUpPrincessInfo);
                PrincesSlotListBehavior.InitializePrincessesSlots();
            }
            else
            {
                PrincessChambersEventAggregator.Instance.RaisePrincessWakeUpDone(WakingUpPrincessInfo);
            }
        }



        /// <summary>
        /// The order of steps is: remove the princess, show the reward for her rank, clear the
        /// delayed flag, reset the screen, update the tutorial if it is forcing a speed-up, and
        /// finally announce that the wake-up was processed.
        /// </summary>
        private void PrincessWakeUpDone(SleepingPrincessInfo sleepingPrincessInfo)
        {
            Game.Analytics.CastlePrincessAwakeDoneEvent();
            Game.Princess.RemoveSleepingPrincess(sleepingPrincessInfo);
            Game.PrincessWakeUpReward.ShowWakeUpReward(sleepingPrincessInfo.Rank, this);
            PrincessWakeUpDoneDelayed = false;

            ResetWakingUpInfo();
            // When the tutorial forces a speed-up, it is told the prize was given and the story is
            // re-evaluated.
            if (FtuxMainStoryContext.Output.PrincessWakeupExplanation.ForceToSpeedUpWakeUpForGivenCurrency)
            {
                MainStoryProvider.VolatileContext.PrincessWokenUpAndPrizeGiven = true;
                MainStoryProvider.UpdateStory();
            }
            PrincessChambersEvents.RaisePrincessWakeUpProcessed(sleepingPrincessInfo);
        }

        private void OnPrincessWakeUpDone(object sender, EventArgs<SleepingPrincessInfo> e)
        {
            PrincessWakeUpDone(e.Data);
        }

        /// <summary>
        /// Clears both princess references, hides the bed, the speed-up and video buttons and the
        /// ZZZ animation, and stops the timer; WakeUpButton is not touched.
        /// </summary>
        private void ResetWakingUpInfo()
        {
            _sleepingPrincess = null;
            WakingUpPrincessInfo = null;

            BedSleep.SetActive(false);
            SpeedUpButton.gameObject.SetActive(false);
            RewardedVideoButton.gameObject.SetActive(false);
            SleepWaitingTimer.Stop();

            // The animation is null if this runs before Start has created it.
            if (_ZZZAnimationObject != null)
            {
                _ZZZAnimationObject.SetActive(false);
            }
        }

        public override void OnHide()
        {
            base.OnHide();
            MainStoryEventAggregator.RaisePrincessesChamberHiding();
        }

        /// <summary>
        /// Assigned in Awake from the buttons' own components.
        /// </summary>
        private RectTransform _wakeUpButtonRectTransform;
        private Canvas _wakeUpButtonCanvas;

        private RectTransform _speedUpButtonRectTransform;
        private Canvas _speedUpButtonCanvas;
    }
}
