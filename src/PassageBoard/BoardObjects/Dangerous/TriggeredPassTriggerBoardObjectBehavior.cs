/*
 * A pressure plate that turns its paired triggered pass off while an activator (a pushable, the
 * player or a non-hovering creature) stands on it, and back on once none remain. Its trigger
 * handler reports objects entering and leaving. Entry calls StepIn, which swaps the sprite, plays
 * a sound and deactivates the pass. The last activator leaving calls StepOut, which reverses all
 * three. The pass's IsActivated flag serves as the plate's state, so the plate keeps no flag of
 * its own.
 */
using System;
using Passage.Assets.Scripts.PassageBoard.BoardObjects.BoardObjectsGroupingProperties;
using Passage.Assets.Scripts.PassageBoard.CollisionHandling;
using UnityEngine;

namespace Passage.Assets.Scripts.PassageBoard.BoardObjects.Dangerous
{
    public class TriggeredPassTriggerBoardObjectBehavior : BoardObjectBehavior<BoardObjectDescriptor>
    {
        public Sprite ActiveSprite;
        public Sprite InactiveSprite;

        public AudioClip activeAudioClip;   
        public AudioClip inactiveAudioClip; 

        private SpriteRenderer _spriteRenderer;
        private AudioSource _audioSource;
        private TriggeredGameObjectHandlerBehavior _triggeredGameObjectHandlerBehavior;

        /// <summary>
        /// Must be set through SetTriggeredPassObject before any trigger event arrives. The
        /// handlers dereference it without a null check.
        /// </summary>
        public TriggeredPassBoardObjectBehavior TriggeredPassObject { get; private set; }

        #region TypedBoardObject

        public override string Name
        {
            get { return "triggered_pass"; }
        }

        #endregion

        #region Initialize

        public override BoardObjectTypeId TypeId
        {
            get
            {
                return BoardObjectTypeId.TriggeredPassTrigger;
            }
        }

        public override void InitializeAfterInstantiate(BoardObjectDescriptor initializationData)
        {
            base.InitializeAfterInstantiate(initializationData);
        }

        #endregion

        #region Methods

        public void SetTriggeredPassObject(TriggeredPassBoardObjectBehavior triggeredPassObjectBehavior)
        {
            // One-time pairing. Reassigning throws, even with the same object.
            if (TriggeredPassObject != null)
            {
                throw new NotImplementedException("triggered pass object already assigned");
            }

            TriggeredPassObject = triggeredPassObjectBehavior;
        }

        private void StepIn()
        {
            _spriteRenderer.sprite = ActiveSprite;
            _audioSource.PlayOneShot(activeAudioClip);
            TriggeredPassObject.Deactivate();
        }

        private void StepOut()
        {
            _spriteRenderer.sprite = InactiveSprite;
            _audioSource.PlayOneShot(inactiveAudioClip);
            TriggeredPassObject.Activate();
        }

        /// <summary>
        /// Same activator rule as the single pass, so hovering creatures never press the plate.
        /// </summary>
        private bool IsActivator(IGroupingProperties groupingProperties)
        {
            return groupingProperties.Has<PushableGroupingProperty>() ||
                groupingProperties.Has<PlayerGroupingProperty>() ||
                   groupingProperties.Has<CreatureGroupingProperty>(cgp => !cgp.IsHovering);
        }

        #endregion

        #region Monobehaviour

        protected override void Awake()
        {
            base.Awake();

            _spriteRenderer = GetComponent<SpriteRenderer>();
            _audioSource = GetComponent<AudioSource>();

            // The plate publishes no grouping properties, so other objects never resolve a trap or
            // blocker from it.
            InitializeGroupingProperties();
        }

        protected override void Start()
        {
            base.Start();

            // The plate always starts with the released sprite, matching a pass that starts
            // active.
            _spriteRenderer.sprite = InactiveSprite;

            InitializeTriggeredGameObjectHandlerBehavior();
        }

        #endregion

        #region Event Handling

        private void TriggeredGameObjectHandler_GameObjectAdded(object sender, EventArgs<ITriggeredGameObject> e)
        {
            var groupingProperties = GroupingPropertiesResolver.Instance.Resolve(e.Data);

            // Entry counts only while the pass is active. A second activator stepping on an
            // already pressed plate does nothing, which avoids replaying StepIn.
            if (IsActivator(groupingProperties) &&
                TriggeredPassObject.IsActivated)
            {
                StepIn();
            }
        }

        private void TriggeredGameObjectHandler_GameObjectRemoved(object sender, EventArgs<ITriggeredGameObject> e)
        {
            IGroupingProperties groupingProperties = GroupingPropertiesResolver.Instance.Resolve(e.Data);

            // Release is considered only while the pass is off.
            if (IsActivator(groupingProperties) &&
                !TriggeredPassObject.IsActivated)
            {
                // Scans the objects still tracked. Any activator still counted there keeps the
                // plate pressed.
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
                    StepOut();
                } 
            }
        }

        #endregion

        #region IGroupingPropertiesOwner

        private void InitializeGroupingProperties()
        {
            GroupingProperties = null;   
        }

        #endregion

        #region Initialize

        private void InitializeTriggeredGameObjectHandlerBehavior()
        {
            // Walls and untyped objects are filtered out. Only Added and Removed are subscribed,
            // so updates of objects on the plate are ignored.
            TriggeredGameObjectHandler triggeredGameObjectHandler =
                TriggeredGameObjectHandlerFactory.Create(true, tgo => tgo.AsTypedBoardObject() != null && tgo.AsTypedBoardObject().TypeId != BoardObjectTypeId.Wall);

            triggeredGameObjectHandler.GameObjectAdded += TriggeredGameObjectHandler_GameObjectAdded;
            triggeredGameObjectHandler.GameObjectRemoved += TriggeredGameObjectHandler_GameObjectRemoved;

            _triggeredGameObjectHandlerBehavior = gameObject.AddComponent<TriggeredGameObjectHandlerBehavior>();
            _triggeredGameObjectHandlerBehavior.Setup(triggeredGameObjectHandler);
        }

        #endregion

    }
}
