/*
 * A pass that is dangerous while active: it kills, crushes wood and stops pushables. It is turned
 * off and back on by a paired trigger plate through Activate and Deactivate. It starts active. Its
 * grouping properties read IsActivated through lambdas, so every query reflects the current state.
 * The Animator's IsActive bool mirrors that flag, and a sound plays only when the flag actually
 * changes.
 */
using System;
using Passage.Assets.Scripts.PassageBoard;
using Passage.Assets.Scripts.PassageBoard.BoardObjects;
using Passage.Assets.Scripts.PassageBoard.BoardObjects.BoardObjectsGroupingProperties;
using Passage.Assets.Scripts.PassageBoard.CollisionHandling;
using UnityEngine;

namespace Passage.Assets.Scripts.PassageBoard.BoardObjects.Dangerous
{
    public class TriggeredPassBoardObjectBehavior : BoardObjectBehavior<UpgradableBoardObjectDescriptor>, IUpgradableObject, IGroupingPropertiesOwner
    {
        private const string AnimatorIsActiveParameterName = "IsActive";

        private int _isActiveParameterId;
        private Animator _animator;
        private AudioSource _audioSource;     

        public AudioClip activateAudioClip;  
        public AudioClip deactivateAudioClip;  

        /// <summary>
        /// Assigned once through SetTriggerObject.
        /// </summary>
        public TriggeredPassTriggerBoardObjectBehavior TriggerObject { get; private set; }

        public bool IsActivated { get; private set; }

        #region TypedBoardObject

        public override string Name
        {
            get { return "triggered_pass"; }
        }

        #endregion

        #region Monobehaviour

        protected override void Awake()
        {
            base.Awake();
            _animator = GetComponent<Animator>();
            _audioSource = GetComponent<AudioSource>();
        }

        protected override void Start()
        {
            base.Start();

            _isActiveParameterId = Animator.StringToHash(AnimatorIsActiveParameterName);

            // Setting the flag first makes Activate skip the activate sound at spawn while still
            // setting the Animator bool to true.
            IsActivated = true;
            Activate();

            // Level is captured here by value for the damage property, so it must be assigned
            // before Start.
            InitializeGroupingProperties();
        }

        #endregion

        #region Initialize

        public override BoardObjectTypeId TypeId
        {
            get
            {
                return BoardObjectTypeId.TriggeredPass;
            }
        }

        public override void InitializeAfterInstantiate(UpgradableBoardObjectDescriptor initializationData)
        {
            base.InitializeAfterInstantiate(initializationData);

            Guid = initializationData.Guid;
            Level = initializationData.Level;
        }
        #endregion

        #region Methods

        public void SetTriggerObject(TriggeredPassTriggerBoardObjectBehavior triggerObjectBehavior)
        {
            // Pairing is one-time. A second assignment throws, even if it passes the same object.
            if (TriggerObject != null)
            {
                throw new NotImplementedException("trigger object already assigned");
            }

            TriggerObject = triggerObjectBehavior;
        }

        #endregion

        #region Instantiate

        public void Activate()
        {
            try
            {
                // if not instantiated return
                if (gameObject == null)
                {
                    return;
                }

                // The sound plays only on a real inactive-to-active change. Repeated calls just
                // re-set the Animator bool.
                if (!IsActivated)
                {
                    _audioSource.PlayOneShot(activateAudioClip);
                }
                IsActivated = true;
                _animator.SetBool(_isActiveParameterId, true);
            }
            catch (Exception e)
            {
                // Any exception from the sound or Animator calls is caught and not rethrown, so
                // the caller never sees a failure from Activate.
                var stack = e.StackTrace;
            }
        }

        public void Deactivate()
        {
            // if not instantiated return
            if (gameObject == null)
            {
                return;
            }

            // Mirrors Activate: the sound plays only on a real change. Unlike Activate, this
            // method does not catch exceptions.
            if (IsActivated)
            {
                _audioSource.PlayOneShot(deactivateAudioClip);
            }
            IsActivated = false;
            _animator.SetBool(_isActiveParameterId, false);
        }

        public string Guid { get; set; }

        public int Level { get; set; }

        #endregion

        #region Grouping Properties

        private void InitializeGroupingProperties()
        {
            GroupingProperties = new GroupingProperties();

            // All of these lambdas share IsActivated, so deactivating the pass turns off killing,
            // wood crushing and push blocking together.
            GroupingProperties.Add(new TrapGroupingProperty(() => IsActivated));

            GroupingProperties.Add(new WoodCrusherGroupingProperty(() => IsActivated));

            GroupingProperties.Add(new PushableBlockerGroupingProperty(() => IsActivated));

            GroupingProperties.Add(new DeathDamageProviderGroupingProperty(Level));
        }

        #endregion
    }
}
