/*
 * Spikes that slide out and back in on a fixed cycle driven by the shared SyncUpdater rather than
 * by per-frame timers. Start converts the active, inactive and delay times into tick counts and
 * builds two PeriodicCallers from them. Each SyncUpdate ticks both callers. SlideOut and SlideIn
 * set IsKilling, drive the Animator and play sounds. While IsKilling is true, the trap,
 * wood-crusher and pushable-blocker properties report true.
 */
using System;
using Passage.Assets.Scripts.PassageBoard.BoardObjects;
using Passage.Assets.Scripts.PassageBoard.BoardObjects.BoardObjectsGroupingProperties;
using Passage.Assets.Scripts.PassageBoard.SyncUpdating;
using UnityEngine;

namespace Passage.Assets.Scripts.PassageBoard.BoardObjects
{
    public class SpikesBoardObjectBehavior : BoardObjectBehavior<SpikesBoardObjectDescriptor>, IGroupingPropertiesOwner, ISyncUpdatable, IUpgradableObject
    {
        private PeriodicCaller _slideOutPeriodicCaller;
        private PeriodicCaller _slideInPeriodicCaller;

        private const string AnimatorIsActiveParameterName = "IsActive";
        private const string InActiveStateName = "InActive";

        private int _isActiveParameterId;
        private Animator _animator;
        private SpikesBoardObjectAudioBehavior _spikesBoardObjectAudioBehavior;

        /// <summary>
        /// Tick length in seconds. It is used both for SyncUpdater registration and to convert the
        /// other times into tick counts.
        /// </summary>
        public float InternalUpdateDeltaTime = 1;
        public float InactiveTime = 5;
        public float ActiveTime = 2;
        public float Delay; // in seconds

        private bool IsKilling { get; set; }

        protected override void Start()
        {
            base.Start();

            _isActiveParameterId = Animator.StringToHash(AnimatorIsActiveParameterName);
            _animator = GetComponent<Animator>();
            IsKilling = false;
            _spikesBoardObjectAudioBehavior = GetComponent<SpikesBoardObjectAudioBehavior>();

            InitializeGroupingProperties();

            SyncUpdater.Register(this, InternalUpdateDeltaTime);

            // Mathf.RoundToInt rounds a half to the even integer, so ActiveTime 2.5 with a tick of
            // 1 gives 2, and 3.5 gives 4.
            int activeW = Mathf.RoundToInt(ActiveTime / InternalUpdateDeltaTime);
            int inactiveW = Mathf.RoundToInt(InactiveTime / InternalUpdateDeltaTime);
            int delayW = Mathf.RoundToInt(Delay / InternalUpdateDeltaTime);

            // With the defaults (ActiveTime 2, InactiveTime 5, tick 1) and Delay 0: activeW = 2
            // and inactiveW = 5, so both callers get 7. The third arguments are 0 for slide-out
            // and 2 for slide-in, which puts slide-in activeW ticks after slide-out.
            _slideOutPeriodicCaller = new PeriodicCaller(SlideOut, activeW + inactiveW, delayW);
            _slideInPeriodicCaller = new PeriodicCaller(SlideIn, activeW + inactiveW, delayW + activeW);
        }

        public void SyncUpdate(SyncUpdateInfo syncUpdateInfo)
        {
            // Slide-out is ticked before slide-in on every update.
            _slideOutPeriodicCaller.Call();
            _slideInPeriodicCaller.Call();
        }

        private void SlideOut()
        {
            IsKilling = true;
            // IsKilling is set before the animation and sound, so grouping queries made during
            // this tick already see the new state.
            StartSpikesAnimation(IsKilling);
            _spikesBoardObjectAudioBehavior.SlideOut();
        }

        private void SlideIn()
        {
            IsKilling = false;
            StartSpikesAnimation(IsKilling);
            _spikesBoardObjectAudioBehavior.SlideIn();
        }

        #region Override from BoardObjectBehavior

        public override string Name
        {
            get { return "spikes"; }
        }

        public override BoardObjectTypeId TypeId
        {
            get
            {
                return BoardObjectTypeId.Spikes;
            }
        }

        public override void InitializeAfterInstantiate(SpikesBoardObjectDescriptor initializationData)
        {
            base.InitializeAfterInstantiate(initializationData);
            // Overwrites the inspector timings. This must run before Start, which reads them to
            // build the callers.
            ActiveTime = initializationData.ActivityTime;
            InactiveTime = initializationData.InactivityTime;
            Delay = initializationData.DelayInSeconds;

            Guid = initializationData.Guid;
            Level = initializationData.Level;
        }

        #endregion

        #region Attend Behavior

        private void StartSpikesAnimation(bool isActive)
        {
            if (_animator != null)
            {
                _animator.SetBool(_isActiveParameterId, isActive);
            }
        }

        #endregion

        #region IGroupingPropertiesOwner

        private void InitializeGroupingProperties()
        {
            GroupingProperties = new GroupingProperties();

            // The three lambdas all read IsKilling, so retracted spikes are harmless and passable.
            GroupingProperties.Add(new TrapGroupingProperty(() => IsKilling));

            GroupingProperties.Add(new WoodCrusherGroupingProperty(() => IsKilling));

            GroupingProperties.Add(new PushableBlockerGroupingProperty(() => IsKilling));

            // Level is captured by value when Start builds the set.
            GroupingProperties.Add(new DeathDamageProviderGroupingProperty(Level));
        } 

        #endregion

        public string Guid { get; set; }

        public int Level { get; set; }
    }
}
