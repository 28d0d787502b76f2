/*
 * One shared object carries every board event: each event has a Raise method that hands its
 * arguments to EventRaiser.Instance.RaiseEvent and does nothing else. Events without data send the
 * shared EventArgs.Empty; events with data pass a lambda that captures the method's parameters,
 * and EventRaiser builds the args from it. The class keeps no state between raises, so the order
 * of calls matters only to subscribers. Raisers in this code include BoardOperationInfo for
 * ObjectStateChanged and ReplayPlayerControllerBehavior for the replay events.
 */
using System;
using Passage.Assets.Scripts.PassageBoard.BoardObjects;
using Passage.Assets.Scripts.PassageBoard.EventAggregators;
using UnityEngine;

namespace Passage.Assets.Scripts.PassageBoard
{
    /// <summary>
    /// Events about the state of the board being played: building, keys and items, health, the
    /// level's pass or fail, and the replay. One instance lives for the whole game, so
    /// subscribers must remove themselves.
    /// </summary>
    public class BoardStateEventAggregator
    {
        /// <summary>
        /// The private constructor below makes this the only instance, so every raiser and
        /// subscriber meets on the same events.
        /// </summary>
        public static readonly BoardStateEventAggregator Instance = new BoardStateEventAggregator();

        private BoardStateEventAggregator()
        {
        }

        public event EventHandler<EventArgs> BoardBuildDone;
        /// <summary>
        /// BoardOperationInfo raises this only when the objects' activity mode really changes, so
        /// setting the same mode twice raises it once.
        /// </summary>
        public event EventHandler<EventArgs> ObjectStateChanged;
        public event EventHandler<EventArgs> LevelPassBegin;
        public event EventHandler<EventArgs> PlayerSucceededToPass;
        public event EventHandler<PlayerFailedEventArgs> PlayerFailedToPass;
        public event EventHandler<EventArgs<bool>> PlayerLostAttempt;
        /// <summary>
        /// Carries the health after the change, not the amount gained or lost.
        /// </summary>
        public event EventHandler<EventArgs<int>> HealthChanged;
        public event EventHandler<EventArgs<int>> CoinsCollected;
        public event EventHandler<MainKeyCollectedEventArgs> MainKeyCollected;
        public event EventHandler<EventArgs> ExitOpen;
        public event EventHandler<EventArgs> ExitClose;
        public event EventHandler<EventArgs> EnterClosedExitDoorTried;
        public event EventHandler<EventArgs<PortalBoardObjectType>> PortalKeyCollected;
        public event EventHandler<EventArgs<PortalBoardObjectType>> PortalOpen;
        public event EventHandler<EventArgs<PortalBoardObjectType>> EnterClosedPortalDoorTried;
        public event EventHandler<EventArgs> BulletCollected;
        public event EventHandler<EventArgs> MagicPotionUsed;
        public event EventHandler<EventArgs> PlayerShoot;
        public event EventHandler<PlayerSteppedOnFieldEventArgs> PlayerSteppedOnField;
        public event EventHandler<EventArgs> FieldsCountChanged;
        public event EventHandler<EventArgs> ObjectsCountChanged;
        public event EventHandler<EventArgs> GhostModeExited;
        /// <summary>
        /// Raised by ReplayPlayerControllerBehavior on the first Play call, and again after each
        /// Initialize resets it, with the recorded run length.
        /// </summary>
        public event EventHandler<EventArgs<float>> ReplayActionStart;
        /// <summary>
        /// ReplayPlayerControllerBehavior raises this once, after the last action is requested and
        /// the update index times SyncUpdater.ResolutionDeltaTime reaches the run length; if
        /// ResolutionDeltaTime were 0.02 s, a 10 s run would end at update 500 at the earliest.
        /// </summary>
        public event EventHandler<EventArgs> ReplayActionEnd;
        public event EventHandler<EventArgs> RewardDoorTryAgainEnabled;

        public void RaiseBoardBuildDone()
        {
            // EventArgs.Empty is one shared instance, so parameterless raises build no args
            // object.
            EventRaiser.Instance.RaiseEvent(BoardBuildDone, EventArgs.Empty);
        }

        public void RaiseObjectStateChanged()
        {
            EventRaiser.Instance.RaiseEvent(ObjectStateChanged, EventArgs.Empty);
        }

        public void RaiseLevelPassBegin()
        {
            EventRaiser.Instance.RaiseEvent(LevelPassBegin, EventArgs.Empty);
        }

        public void RaisePlayerSucceededToPass()
        {
            EventRaiser.Instance.RaiseEvent(PlayerSucceededToPass, EventArgs.Empty);
        }

        /// <summary>
        /// failedDueToRestart is true when the player gave up through the restart button.
        /// </summary>
        public void RaisePlayerFailedToPass(bool failedDueToRestart)
        {
            // The lambda captures failedDueToRestart, so whatever args it builds hold the value
            // given to this call.
            EventRaiser.Instance.RaiseEvent(PlayerFailedToPass, () => new PlayerFailedEventArgs(failedDueToRestart));
        }

        /// <summary>
        /// takeLife tells whether the lost attempt costs one of the player's lives.
        /// </summary>
        public void RaisePlayerLostAttempt(bool takeLife)
        {
            EventRaiser.Instance.RaiseEvent(PlayerLostAttempt, () => new EventArgs<bool>(takeLife));
        }

        public void RaiseHealthChanged(int currentHealth)
        {
            // Pass the new total; for example, falling from 3 to 2 health raises this with 2.
            EventRaiser.Instance.RaiseEvent(HealthChanged, () => new EventArgs<int>(currentHealth));
        }

        public void RaiseCoinsCollected(int value)
        {
            EventRaiser.Instance.RaiseEvent(CoinsCollected, () => new EventArgs<int>(value));
        }

        public void RaiseMainKeyCollected(int collected, int count)
        {
            // RaiseMainKeyCollected(2, 3) builds MainKeyCollectedEventArgs(2, 3); the parameters
            // keep their order.
            EventRaiser.Instance.RaiseEvent(MainKeyCollected, () => new MainKeyCollectedEventArgs(collected, count));
        }

        public void RaiseExitOpen()
        {
            EventRaiser.Instance.RaiseEvent(ExitOpen, EventArgs.Empty);
        }

        public void RaiseExitClose()
        {
            EventRaiser.Instance.RaiseEvent(ExitClose, EventArgs.Empty);
        }

        public void RaiseEnterClosedExitDoorTried()
        {
            EventRaiser.Instance.RaiseEvent(EnterClosedExitDoorTried, EventArgs.Empty);
        }

        public void RaisePortalKeyCollected(PortalBoardObjectType portalType)
        {
            // The three portal events share one args shape, so a subscriber learns which portal is
            // meant only from the PortalBoardObjectType value.
            EventRaiser.Instance.RaiseEvent(PortalKeyCollected, () => new EventArgs<PortalBoardObjectType>(portalType));
        }

        public void RaisePortalOpen(PortalBoardObjectType portalType)
        {
            EventRaiser.Instance.RaiseEvent(PortalOpen, () => new EventArgs<PortalBoardObjectType>(portalType));
        }

        public void RaiseEnterClosedPortalDoorTried(PortalBoardObjectType portalType)
        {
            EventRaiser.Instance.RaiseEvent(EnterClosedPortalDoorTried, () => new EventArgs<PortalBoardObjectType>(portalType));
        }

        public void RaiseBulletCollected()
        {
            EventRaiser.Instance.RaiseEvent(BulletCollected, EventArgs.Empty);
        }

        public void RaiseMagicPotionUsed()
        {
            EventRaiser.Instance.RaiseEvent(MagicPotionUsed, EventArgs.Empty);
        }

        public void RaisePlayerShoot()
        {
            EventRaiser.Instance.RaiseEvent(PlayerShoot, EventArgs.Empty);
        }

        /// <summary>
        /// position is the world position of the centre of the field the player stepped on.
        /// </summary>
        public void RaisePlayerSteppedOnField(Vector2 position)
        {
            // Vector2 is a value type, so the captured position cannot be changed by the caller
            // after this call.
            EventRaiser.Instance.RaiseEvent(PlayerSteppedOnField, () => new PlayerSteppedOnFieldEventArgs(position));
        }

        public void RaiseFieldsCountChanged()
        {
            EventRaiser.Instance.RaiseEvent(FieldsCountChanged, EventArgs.Empty);
        }

        public void RaiseObjectsCountChanged()
        {
            EventRaiser.Instance.RaiseEvent(ObjectsCountChanged, EventArgs.Empty);
        }

        public void RaiseGhostModeExited()
        {
            EventRaiser.Instance.RaiseEvent(GhostModeExited, EventArgs.Empty);
        }

        /// <summary>
        /// time is the length of the recorded run in seconds.
        /// </summary>
        public void RaiseReplayActionStart(float time)
        {
            // time reaches subscribers as EventArgs<float>; ReplayPlayerControllerBehavior passes
            // the same value it later compares against to decide when the replay ends.
            EventRaiser.Instance.RaiseEvent(ReplayActionStart, () => new EventArgs<float>(time));
        }

        public void RaiseReplayActionEnd()
        {
            EventRaiser.Instance.RaiseEvent(ReplayActionEnd, EventArgs.Empty);
        }

        public void RaiseRewardDoorTryAgainEnabled()
        {
            EventRaiser.Instance.RaiseEvent(RewardDoorTryAgainEnabled, EventArgs.Empty);
        }
    }
}
