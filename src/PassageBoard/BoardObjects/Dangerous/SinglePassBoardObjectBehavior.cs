/*
 * A floor tile that opens into a deadly hole after an activator (a pushable, the player or a
 * non-hovering creature) has stepped on it and then left. The tile's trigger handler reports
 * objects entering, updating and leaving. An activator entering first plays the step-into
 * animation and sound. When the last activator leaves, the tile opens for good. After that, a
 * pushable reported as sitting in the hole becomes the blocking object. While it is there, the
 * trap is off and only that object still counts as over a hole or an igniter.
 */
using System;
using Passage.Assets.Scripts.PassageBoard.BoardObjects.BoardObjectsGroupingProperties;
using Passage.Assets.Scripts.PassageBoard.CollisionHandling;
using UnityEngine;

namespace Passage.Assets.Scripts.PassageBoard.BoardObjects.Dangerous
{
    public class SinglePassBoardObjectBehavior : BoardObjectBehavior<UpgradableBoardObjectDescriptor>, IUpgradableObject
    {
        private const string AnimatorActivateParameterName = "Activate";
        private const string AnimatorStepIntoParameterName = "StepInto";

        private int _activateParameterId;
        private int _stepIntoParameterId;
        private Animator _animator;
        private AudioSource _audioSource;
        private TriggeredGameObjectHandlerBehavior _triggeredGameObjectHandlerBehavior;

        public AudioClip openAudioClip;
        public AudioClip buttonPressAudioClip;

        #region Properties

        /// <summary>
        /// Set only by ActivateFlame and never cleared here, so once a pass has opened it stays
        /// open for the life of the object.
        /// </summary>
        private bool IsActivated { get; set; }


        /// <summary>
        /// IsBlocked and BlockingObject are always set and cleared together. The grouping-property
        /// lambdas rely on this when they read BlockingObject.GameObject whenever IsBlocked is
        /// true.
        /// </summary>
        private bool IsBlocked { get; set; }

        private ITriggeredGameObject BlockingObject { get; set; }

        #endregion

        public override void InitializeAfterInstantiate(UpgradableBoardObjectDescriptor initializationData)
        {
            base.InitializeAfterInstantiate(initializationData);

            Guid = initializationData.Guid;
            Level = initializationData.Level;
        }

        #region Unity3D

        #region Monobehaviour

        protected override void Awake()
        {
            base.Awake();
            _animator = GetComponent<Animator>();
            _audioSource = GetComponent<AudioSource>();

            // Builds the grouping set in Awake so one exists before Start. Start replaces it.
            InitializeGroupingProperties();
        }

        protected override void Start()
        {
            base.Start();

            _activateParameterId = Animator.StringToHash(AnimatorActivateParameterName);
            _stepIntoParameterId = Animator.StringToHash(AnimatorStepIntoParameterName);

            // Rebuilding here means DeathDamageProviderGroupingProperty receives Level as it
            // stands at Start, since the int is captured by value when the property is built.
            InitializeGroupingProperties();
            InitializeTriggeredGameObjectHandlerBehavior();
        }

        #endregion

        private void TriggeredGameObjectHandler_GameObjectAddedOrUpdated(object sender, EventArgs<ITriggeredGameObject> e)
        {
            var groupingProperties = GroupingPropertiesResolver.Instance.Resolve(e.Data);

            // Reacts only to Added events, so an activator that moves around on the tile does not
            // replay the press. Each new activator entering before the pass opens does replay the
            // step-into animation and sound.
            if (NeedsToBeActivated(groupingProperties, e.Data.LifeState) && !IsActivated)
            {
                ActivateStepInto();
            }
            // Checked on every event, but NeedsToBeBlocked only passes after activation, on an
            // Updated event, for a pushable in the hole, and while nothing already blocks. A
            // second pushable therefore never replaces the first.
            if (NeedsToBeBlocked(groupingProperties, e.Data.LifeState))
            {
                IsBlocked = true;
                BlockingObject = e.Data;
            }
        }

        private void TriggeredGameObjectHandler_GameObjectRemoved(object sender, EventArgs<ITriggeredGameObject> e)
        {
            IGroupingProperties groupingProperties = GroupingPropertiesResolver.Instance.Resolve(e.Data);

            // Before activation, a leaving activator may open the pass. After activation, only the
            // blocking object leaving matters.
            if (!IsActivated)
            {
                if (IsActivator(groupingProperties))
                {
                    // Scans the objects still tracked by the handler. Any other activator still
                    // counted there keeps the pass closed until it leaves too.
                    bool anyActivator = false;
                    TriggeredGameObjectsIterator iterator = 
                        _triggeredGameObjectHandlerBehavior.TriggeredGameObjectHandler.TriggeredGameObjects;

                    while (iterator.MoveNext())
                    {
                        ITriggeredGameObject triggeredGameObject = iterator.Current;

                        IGroupingProperties triggeredGroupingProperties = 
                            GroupingPropertiesResolver.Instance.Resolve(triggeredGameObject);
                        if (IsActivator(triggeredGroupingProperties))
                        {
                            anyActivator = true;
                            break;
                        }
                    }
                    if (!anyActivator)
                    {
                        ActivateFlame();
                    }                   
                }
            }
            else if (IsBlocked && ReferenceEquals(e.Data, BlockingObject))
            {
                // ReferenceEquals compares identity, so only the exact object that blocked the
                // hole can clear the block.
                IsBlocked = false;
                BlockingObject = null;
            }
        }

        #endregion

        #region BoardObjectBehavior

        public override string Name
        {
            get { return "single_pass"; }
        }

        #endregion

        #region BoardObjectDescriptor

        public override BoardObjectTypeId TypeId
        {
            get
            {
                return BoardObjectTypeId.SinglePass;
            }
        }

        #endregion

        #region Assing

        private void ActivateStepInto()
        {
            StartStepIntoAnimation();
            // Step-into sound and animation only. IsActivated stays false until the tile is
            // vacated.
            _audioSource.PlayOneShot(buttonPressAudioClip);
        }

        private void ActivateFlame()
        {
            // Set before the effects so that TrapGroupingProperty and the hole lambdas report the
            // open state right away.
            IsActivated = true;
            StartFlameAnimation();
            _audioSource.PlayOneShot(openAudioClip);
            // Play starts the AudioSource's own assigned clip, separately from the open one-shot
            // above.
            _audioSource.Play();
        }

        private void StartStepIntoAnimation()
        {
            // The Animator is optional. Without one, state and sound still change.
            if (_animator != null)
            {
                _animator.SetTrigger(_stepIntoParameterId);
            }
        }

        private void StartFlameAnimation()
        {
            if (_animator != null)
            {
                _animator.SetTrigger(_activateParameterId);
            }
        }

        #endregion

        public string Guid { get; set; }

        public int Level { get; set; }

        #region Helpers

        private bool NeedsToBeActivated(IGroupingProperties groupingProperties, TriggeredGameObjectLifeState triggeredGameObjectLifeState)
        {
            return triggeredGameObjectLifeState == TriggeredGameObjectLifeState.Added &&
                   IsActivator(groupingProperties);
        }

        private bool NeedsToBeBlocked(IGroupingProperties gProperties, TriggeredGameObjectLifeState triggeredGameObjectLifeState)
        {                          
            // Example: after opening, a pushable pushed in produces an Updated event with InHole
            // true. IsBlocked becomes true, and the trap reads IsActivated && !IsBlocked, which is
            // false.
            return IsActivated && !IsBlocked &&
                   triggeredGameObjectLifeState == TriggeredGameObjectLifeState.Updated &&
                   gProperties.Has<PushableGroupingProperty>(pgp => pgp.InHole);
        }

        private bool IsActivator(IGroupingProperties groupingProperties)
        {
            // Hovering creatures are excluded, so they can neither press the tile nor open it.
            return groupingProperties.Has<PushableGroupingProperty>() ||
                groupingProperties.Has<PlayerGroupingProperty>() ||
                   groupingProperties.Has<CreatureGroupingProperty>(cgp => !cgp.IsHovering);
        }

        #endregion

        #region Initialization

        private void InitializeGroupingProperties()
        {
            GroupingProperties = new GroupingProperties();

            // Each lambda is evaluated when the property is queried, so it follows the current
            // IsActivated and IsBlocked.
            GroupingProperties.Add(new TrapGroupingProperty(() => IsActivated && !IsBlocked));

            // When blocked, only the blocking object's GameObject matches. Example: a player
            // walking over the filled hole gets false, while the block itself still gets true.
            GroupingProperties.Add(
                new WoodIgniterGroupingProperty(go => IsActivated && (!IsBlocked || BlockingObject.GameObject == go)));

            GroupingProperties.Add(
                new FloorHoleGroupingProperty(
                    go => IsActivated && (!IsBlocked || BlockingObject.GameObject == go)));

            // Death inflicted through this tile is reported as a drop into a hole.
            GroupingProperties.Add(new DeathTypeProviderGroupingProperty(DeathType.DropIntoHole));

            GroupingProperties.Add(new DeathDamageProviderGroupingProperty(Level));
        }

        private void InitializeTriggeredGameObjectHandlerBehavior()
        {
            // Walls and objects that are not typed board objects are filtered out and never raise
            // events here.
            TriggeredGameObjectHandler triggeredGameObjectHandler =
                TriggeredGameObjectHandlerFactory.Create(false, tgo => tgo.AsTypedBoardObject() != null && tgo.AsTypedBoardObject().TypeId != BoardObjectTypeId.Wall);

            triggeredGameObjectHandler.GameObjectAdded += TriggeredGameObjectHandler_GameObjectAddedOrUpdated;
            triggeredGameObjectHandler.GameObjectUpdated += TriggeredGameObjectHandler_GameObjectAddedOrUpdated;
            triggeredGameObjectHandler.GameObjectRemoved += TriggeredGameObjectHandler_GameObjectRemoved;

            _triggeredGameObjectHandlerBehavior = gameObject.AddComponent<TriggeredGameObjectHandlerBehavior>();
            _triggeredGameObjectHandlerBehavior.Setup(triggeredGameObjectHandler);
        }

        #endregion
    }
}
