/*
 * Static hub through which main-story code announces screen changes and player actions and other
 * code subscribes to them. Each event has one EventArgs instance, held in a static field for the
 * whole run. Every Raise method hands its event and that shared instance to
 * EventRaiser.Instance.RaiseEvent. Raise methods that take parameters first overwrite the
 * properties of their shared instance, so a handler that keeps the args object sees the values of
 * the latest raise, not the one it was called for. The events are static, so subscriptions stay
 * until removed.
 */
using System;
using Passage.Assets.Scripts.GameManagment;
using UnityEngine;

namespace Passage.Assets.Scripts.Ftux.MainStory
{
    public static class MainStoryEventAggregator
    {
        /// <summary>
        /// Plain EventArgs instances carry no data. One is kept per event and passed unchanged on
        /// every raise of that event.
        /// </summary>
        private static EventArgs _princessesChamberShowingEventArgs =
            new global::System.EventArgs();
        /// <summary>
        /// Starts with all four button properties null; RaisePrincessesChamberOpened rewrites them
        /// before each raise.
        /// </summary>
        private static PrincessesChamberOpenedEventArgs _princessesChamberOpenedEventArgs =
            new PrincessesChamberOpenedEventArgs();
        /// <summary>
        /// Its two speed-up button properties are rewritten by RaisePrincessWakeUpInitiated before
        /// each raise.
        /// </summary>
        private static PrincessWakeUpInitiatedEventArgs _princessWakeUpInitiatedEventArgs =
            new PrincessWakeUpInitiatedEventArgs();
        private static EventArgs _princessesChamberHidingEventArgs =
            new global::System.EventArgs();

        private static EventArgs _princessWakeUpRewardAcceptedEventArgs =
            new global::System.EventArgs();

        private static EventArgs _leaderboardsShowingEventArgs =
            new global::System.EventArgs();
        private static EventArgs _leaderboardsHidingEventArgs =
            new global::System.EventArgs();

        private static EventArgs _wardrobeShowingEventArgs =
            new global::System.EventArgs();
        /// <summary>
        /// Rewritten by RaiseWardrobeOpened with the selected element's button before each raise.
        /// </summary>
        private static WardrobeOpenedEventArgs _wardrobeOpenedEventArgs =
            new WardrobeOpenedEventArgs();
        /// <summary>
        /// Rewritten by RaiseWardrobeElementSelected with the change button before each raise.
        /// </summary>
        private static WardrobeElementSelectedEventArgs _wardrobeElementSelectedEventArgs =
            new WardrobeElementSelectedEventArgs();
        /// <summary>
        /// This type has no properties, so RaiseWardrobeElementChanged passes it as created.
        /// </summary>
        private static WardrobeElementChangedEventArgs _wardrobeElementChangedEventArgs =
            new WardrobeElementChangedEventArgs();
        private static EventArgs _wardrobeHidingEventArgs =
            new global::System.EventArgs();

        private static EventArgs _treasuryCoinsCollectedEventArgs =
            new global::System.EventArgs();

        private static EventArgs _buildingMazeChoosedEventArgs =
            new global::System.EventArgs();
        private static EventArgs _buildingMazePostponedEventArgs =
            new global::System.EventArgs();

        private static EventArgs _floorToolSelectedEventArgs =
            new global::System.EventArgs();
        private static EventArgs _floorToolDeselectedEventArgs =
            new global::System.EventArgs();
        private static EventArgs _floorToolUsedEventArgs =
            new global::System.EventArgs();

        private static EventArgs _freeSpikesBuildEventArgs =
            new global::System.EventArgs();
        private static EventArgs _approveEditedLevelRequestedEventArgs =
            new global::System.EventArgs();
        private static EventArgs _levelApprovedEventArgs =
            new global::System.EventArgs();

        private static EventArgs _playOnlineUiReadyEventArgs =
            new global::System.EventArgs();
        private static EventArgs _onlineLevelPlayStartedEventArgs =
            new global::System.EventArgs();

        /// <summary>
        /// Starts with all four button properties null until RaiseDefenseLogFakeEntryInitialized
        /// fills them.
        /// </summary>
        private static DefenseLogFakeEntryInitializedEventArgs _defenseLogFakeEntryInitializedEventArgs =
            new DefenseLogFakeEntryInitializedEventArgs();
        /// <summary>
        /// Shared args for the watch and revenge events below; no method here changes them.
        /// </summary>
        private static EventArgs _defenseLogFakeEntryWatchStarted =
            new global::System.EventArgs();
        private static EventArgs _defenseLogFakeEntryRevengeStarted =
            new global::System.EventArgs();

        /// <summary>
        /// Events typed with System.EventArgs receive one of the plain shared instances, so their
        /// handlers get no data from the args. Only the events with their own args types carry
        /// button references.
        /// </summary>
        public static event EventHandler<System.EventArgs> PrincessesChamberShowing;
        /// <summary>
        /// Handlers get the wake-up and speed-up button transforms and canvases exactly as passed
        /// to RaisePrincessesChamberOpened, nulls included.
        /// </summary>
        public static event EventHandler<PrincessesChamberOpenedEventArgs> PrincessesChamberOpened;
        public static event EventHandler<PrincessWakeUpInitiatedEventArgs> PrincessWakeUpInitiated;
        public static event EventHandler<System.EventArgs> PrincessesChamberHiding;

        public static event EventHandler<System.EventArgs> PrincessWakeUpRewardAccepted;

        public static event EventHandler<System.EventArgs> LeaderboardsShowing;
        public static event EventHandler<System.EventArgs> LeaderboardsHiding;

        public static event EventHandler<System.EventArgs> WardrobeShowing;
        public static event EventHandler<WardrobeOpenedEventArgs> WardrobeOpened;
        public static event EventHandler<WardrobeElementSelectedEventArgs> WardrobeElementSelected;
        public static event EventHandler<WardrobeElementChangedEventArgs> WardrobeElementChanged;
        public static event EventHandler<System.EventArgs> WardrobeHiding;

        public static event EventHandler<System.EventArgs> TreasuryCoinsCollected;

        public static event EventHandler<System.EventArgs> BuildingMazeChoosed;
        public static event EventHandler<System.EventArgs> BuildingMazePostponed;

        public static event EventHandler<System.EventArgs> FloorToolSelected;
        public static event EventHandler<System.EventArgs> FloorToolDeselected;
        public static event EventHandler<System.EventArgs> FloorToolUsed;

        public static event EventHandler<System.EventArgs> FreeSpikesBuild;
        public static event EventHandler<global::System.EventArgs> ApproveEditedLevelRequested;
        public static event EventHandler<System.EventArgs> LevelApproved;

        public static event EventHandler<System.EventArgs> PlayOnlineUiReady;
        public static event EventHandler<System.EventArgs> OnlineLevelPlayStarted;

        /// <summary>
        /// Its args use Transform rather than RectTransform, unlike the other button-carrying
        /// events here.
        /// </summary>
        public static event EventHandler<DefenseLogFakeEntryInitializedEventArgs> DefenseLogFakeEntryInitialized;
        public static event EventHandler<System.EventArgs> DefenseLogFakeEntryWatchStarted;
        public static event EventHandler<System.EventArgs> DefenseLogFakeEntryRevengeStarted;

        /// <summary>
        /// Parameterless Raise methods like this one only forward the event and its shared plain
        /// args to EventRaiser.
        /// </summary>
        public static void RaisePrincessesChamberShowing()
        {
            EventRaiser.Instance.RaiseEvent(PrincessesChamberShowing, _princessesChamberShowingEventArgs);
        }

        /// <summary>
        /// Copies all four references into the shared args before raising, so every handler run
        /// during this raise sees this call's buttons. A later call replaces them on the same
        /// object.
        /// </summary>
        public static void RaisePrincessesChamberOpened(
            RectTransform wakeUpButtonTransform,
            Canvas wakeUpButtonCanvas,
            RectTransform speedUpButtonTransform,
            Canvas speedUpButtonCanvas)
        {
            _princessesChamberOpenedEventArgs.WakeUpButtonTransform = wakeUpButtonTransform;
            _princessesChamberOpenedEventArgs.WakeUpButtonCanvas = wakeUpButtonCanvas;

            _princessesChamberOpenedEventArgs.SpeedUpButtonTransform = speedUpButtonTransform;
            _princessesChamberOpenedEventArgs.SpeedUpButtonCanvas = speedUpButtonCanvas;

            EventRaiser.Instance.RaiseEvent(
                PrincessesChamberOpened,
                _princessesChamberOpenedEventArgs);
        }

        /// <summary>
        /// Only the speed-up button is carried here. The wake-up button fields belong to the
        /// chamber-opened args, which this call leaves untouched.
        /// </summary>
        public static void RaisePrincessWakeUpInitiated(
            RectTransform speedUpButtonTransform,
            Canvas speedUpButtonCanvas)
        {
            _princessWakeUpInitiatedEventArgs.SpeedUpButtonTransform = speedUpButtonTransform;
            _princessWakeUpInitiatedEventArgs.SpeedUpButtonCanvas = speedUpButtonCanvas;

            EventRaiser.Instance.RaiseEvent(
                PrincessWakeUpInitiated,
                _princessWakeUpInitiatedEventArgs);
        }

        public static void RaisePrincessesChamberHiding()
        {
            EventRaiser.Instance.RaiseEvent(PrincessesChamberHiding, _princessesChamberHidingEventArgs);
        }



        public static void RaisePrincessWakeUpRewardAccepted()
        {
            EventRaiser.Instance.RaiseEvent(PrincessWakeUpRewardAccepted, _princessWakeUpRewardAcceptedEventArgs);
        }

        public static void RaiseLeaderboardsShowing()
        {
            EventRaiser.Instance.RaiseEvent(LeaderboardsShowing, _leaderboardsShowingEventArgs);
        }

        public static void RaiseLeaderboardsHiding()
        {
            EventRaiser.Instance.RaiseEvent(LeaderboardsHiding, _leaderboardsHidingEventArgs);
        }



        public static void RaiseWardrobeShowing()
        {
            EventRaiser.Instance.RaiseEvent(WardrobeShowing, _wardrobeShowingEventArgs);
        }

        /// <summary>
        /// Overwrites both wardrobe button properties on the shared instance, then raises
        /// WardrobeOpened with it.
        /// </summary>
        public static void RaiseWardrobeOpened(
            RectTransform selectedWardrobeElementButtonTransform,
            Canvas selectedWardrobeElementButtonCanvas)
        {
            _wardrobeOpenedEventArgs.SelectedWardrobeElementButtonTransform = selectedWardrobeElementButtonTransform;
            _wardrobeOpenedEventArgs.SelectedWardrobeElementButtonCanvas = selectedWardrobeElementButtonCanvas;

            EventRaiser.Instance.RaiseEvent(WardrobeOpened, _wardrobeOpenedEventArgs);
        }

        /// <summary>
        /// Sets the change button on the shared args and raises WardrobeElementSelected in the same
        /// call.
        /// </summary>
        public static void RaiseWardrobeElementSelected(
            RectTransform changeButtonTransform,
            Canvas changeButtonCanvas)
        {
            _wardrobeElementSelectedEventArgs.ChangeButtonTransform = changeButtonTransform;
            _wardrobeElementSelectedEventArgs.ChangeButtonCanvas = changeButtonCanvas;
            EventRaiser.Instance.RaiseEvent(WardrobeElementSelected, _wardrobeElementSelectedEventArgs);
        }

        public static void RaiseWardrobeElementChanged()
        {
            EventRaiser.Instance.RaiseEvent(WardrobeElementChanged, _wardrobeElementChangedEventArgs);
        }

        /// <summary>
        /// The method is named Closing, but it raises the WardrobeHiding event with its shared
        /// args.
        /// </summary>
        public static void RaiseWardrobeClosing()
        {
            EventRaiser.Instance.RaiseEvent(WardrobeHiding, _wardrobeHidingEventArgs);
        }



        public static void RaiseTreasuryCoinsCollected()
        {
            EventRaiser.Instance.RaiseEvent(TreasuryCoinsCollected, _treasuryCoinsCollectedEventArgs);
        }



        public static void RaiseBuildingMazeChoosed()
        {
            EventRaiser.Instance.RaiseEvent(BuildingMazeChoosed, _buildingMazeChoosedEventArgs);
        }

        public static void RaiseBuildingMazePostponed()
        {
            EventRaiser.Instance.RaiseEvent(BuildingMazePostponed, _buildingMazePostponedEventArgs);
        }



        public static void RaiseFloorToolSelected()
        {
            EventRaiser.Instance.RaiseEvent(FloorToolSelected, _floorToolSelectedEventArgs);
        }

        public static void RaiseFloorToolDeselected()
        {
            EventRaiser.Instance.RaiseEvent(FloorToolDeselected, _floorToolDeselectedEventArgs);
        }

        public static void RaiseFloorToolUsed()
        {
            EventRaiser.Instance.RaiseEvent(FloorToolUsed, _floorToolUsedEventArgs);
        }

        public static void RaiseFreeSpikesBuild()
        {
            EventRaiser.Instance.RaiseEvent(FreeSpikesBuild, _freeSpikesBuildEventArgs);
        }



        public static void RaiseApproveEditedLevelRequested()
        {
            EventRaiser.Instance.RaiseEvent(ApproveEditedLevelRequested, _approveEditedLevelRequestedEventArgs);
        }

        public static void RaiseLevelApproved()
        {
            EventRaiser.Instance.RaiseEvent(LevelApproved, _levelApprovedEventArgs);
        }



        public static void RaisePlayOnlineUiReady()
        {
            EventRaiser.Instance.RaiseEvent(PlayOnlineUiReady, _playOnlineUiReadyEventArgs);
        }

        public static void RaiseOnlineLevelPlayStarted()
        {
            EventRaiser.Instance.RaiseEvent(OnlineLevelPlayStarted, _onlineLevelPlayStartedEventArgs);
        }



        /// <summary>
        /// Stores the watch and revenge buttons on the shared args first, so
        /// DefenseLogFakeEntryInitialized handlers can read them during the raise.
        /// </summary>
        public static void RaiseDefenseLogFakeEntryInitialized(
            Transform watchButtonTransform,
            Canvas watchButtonCanvas,
            Transform revengeButtonTransform,
            Canvas revengeButtonCanvas)
        {
            _defenseLogFakeEntryInitializedEventArgs.WatchButtonTransform = watchButtonTransform;
            _defenseLogFakeEntryInitializedEventArgs.WatchButtonCanvas = watchButtonCanvas;
            _defenseLogFakeEntryInitializedEventArgs.RevengeButtonTransform = revengeButtonTransform;
            _defenseLogFakeEntryInitializedEventArgs.RevengeButtonCanvas = revengeButtonCanvas;

            EventRaiser.Instance.RaiseEvent(
                DefenseLogFakeEntryInitialized,
                _defenseLogFakeEntryInitializedEventArgs);
        }

        /// <summary>
        /// The watch and revenge events carry no data. Handlers learn only that the step happened.
        /// </summary>
        public static void RaiseDefenseLogFakeEntryWatchStarted()
        {
            EventRaiser.Instance.RaiseEvent(DefenseLogFakeEntryWatchStarted, _defenseLogFakeEntryWatchStarted);
        }

        public static void RaiseDefenseLogFakeEntryRevengeStarted()
        {
            EventRaiser.Instance.RaiseEvent(DefenseLogFakeEntryRevengeStarted, _defenseLogFakeEntryRevengeStarted);
        }
    }
}
