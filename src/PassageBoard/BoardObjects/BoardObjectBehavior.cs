/*
 * Base component for board objects. In Awake it caches its Transform and the shared SyncUpdater
 * and adds a translucency helper; in Start it marks itself ready. On destruction it runs an
 * optional callback and notifies the life-cycle aggregator. The generic subclass copies descriptor
 * data after instantiation. Concrete types supply Name, TypeId and grouping properties, and may
 * change how the main sprite is found, which sets the body-shape center.
 */
namespace Passage.Assets.Scripts.PassageBoard.BoardObjects
{
    using System;

    using UnityEngine;

    using Passage.Assets.Scripts.PassageBoard.Readiness;
    using Passage.Assets.Scripts.PassageBoard.SyncUpdating;

    using BoardObjectsGroupingProperties;

    public abstract class BoardObjectBehavior<T> : BoardObjectBehavior, IBoardObjectInitializer<T>
        where T : IBoardObjectDescriptor
    {
        protected BoardObjectBehavior()
        {

        }

        public virtual void InitializeAfterInstantiate(T initializationData)
        {
            // The descriptor's integer facing vector is converted to a Vector2 before being
            // wrapped.
            var direction = Int32Vector2.ToVector2(initializationData.FacingDirection);
            FacingDirection = new FacingDirection(direction);

            IsApproved = initializationData.IsApproved;

            IsFree = initializationData.IsFree;
        }
    }

    public abstract class BoardObjectBehavior : MonoBehaviour, IBoardObject, ITypedBoardObject, IGroupingPropertiesOwner, IBodyShapeCenterProvider, ITransformOwner, IBoardObjectDestroyable, ISyncUpdaterOwner, ICloneable, IReady
    {
        /// <summary>
        /// A single optional callback, invoked from OnDestroy with this object; setting it again
        /// replaces the previous one.
        /// </summary>
        private Action<BoardObjectBehavior> _onDestroyTask;

        private TranslucentableBoardObjectBehavior _translucentableBehavior;

        protected BoardObjectBehavior()
        {
        }

        public Transform Transform
        {
            get;
            private set;
        }

        public abstract string Name { get; }

        public abstract BoardObjectTypeId TypeId { get; }

        public SyncUpdater SyncUpdater
        {
            get ;
            private set ;
        }

        public virtual void SetOnDestroyTask(Action<BoardObjectBehavior> onDestroyTask)
        {
            _onDestroyTask = onDestroyTask;
        }

        protected bool DestroyRequested
        {
            get;
            private set;
        }

        protected bool IsDestroyed
        {
            get;
            private set;
        }

        protected virtual void Awake()
        {
            // Overrides must call this first, because Transform, SyncUpdater and the helper are
            // used afterwards. For example, the barrel registers updatables on SyncUpdater.
            Transform = transform;

            _translucentableBehavior = gameObject.AddComponent<TranslucentableBoardObjectBehavior>();

	        SyncUpdater = SyncUpdaterProvider.SyncUpdater;
        }

        protected virtual void Start()
        {
            // IsReady becomes true only once Start has run.
            IsReady = true;
        }

        protected virtual void OnDestroy()
        {
            // The callback runs before IsDestroyed is set and before the destroyed notification.
            if (_onDestroyTask != null)
            {
                _onDestroyTask(this);
            }

            IsDestroyed = true;
            GameObjectsLifeCycleEventAggregator.NotifyDestroyed(gameObject);
        }

        public bool IsApproved
        {
            get;
            set;
        }

        public bool IsFree
        {
            get;
            set;
        }

        public virtual MonoBehaviour Behavior
        {
            get { return this; }
        }

        public virtual Vector3 Position
        {
            get { return Transform.position; }
        }

        public virtual IFacingDirection FacingDirection
        {
            get;
            protected set;
        }

        public virtual void Reload()
        {
        }

        public void Translucent(bool enable)
        {
            _translucentableBehavior.Translucent(enable);
        }

        object ICloneable.Clone()
        {
            // MemberwiseClone makes a shallow copy. FacingDirection is cloned separately so that
            // the copy does not share it, while every other reference field stays shared.
            var clone = MemberwiseClone() as BoardObjectBehavior;

            if (clone.FacingDirection != null)
            {
                clone.FacingDirection = (IFacingDirection) FacingDirection.Clone();
            }

            return clone;
        }

        public IGroupingProperties GroupingProperties
        {
            get;
            protected set;
        }

        private SpriteRenderer _mainSpriteRenderer;

        Vector2 IBodyShapeCenterProvider.Center
        {
            get { return GetBodyShapeCenter(); }
        }

        public bool IsReady
        {
            get;
            protected set;
        }

        protected virtual Vector2 GetBodyShapeCenter()
        {
            // The main renderer is looked up once and cached. The center comes from the sprite's
            // own bounds, which are local to the sprite, not a world position.
            if (_mainSpriteRenderer == null)
            {
                _mainSpriteRenderer = FindMainSpriteRenderer();
            }

            return _mainSpriteRenderer.sprite.bounds.center;
        }

        protected virtual SpriteRenderer FindMainSpriteRenderer()
        {
            // The default lookup requires exactly one active SpriteRenderer in the hierarchy; zero
            // or several throw, so objects with more must override it.
            SpriteRenderer[] spriteRenderers = GetComponentsInChildren<SpriteRenderer>();
            if (spriteRenderers.Length == 0)
            {
                throw new InvalidOperationException(string.Format(
                                                        "Could not find main sprite renderer. There is no sprite renderer component in {0} object.",
                                                        gameObject.name));
            }
            if (spriteRenderers.Length > 1)
            {
                throw new InvalidOperationException(string.Format(
                                                        "Could not find main sprite renderer. Could not determine which sprite renderer is main. {0} object has {1} sprite renderers.",
                                                        gameObject.name,
                                                        spriteRenderers.Length));
            }
            return spriteRenderers[0];
        }

        public void DestroyBoardObject()
        {
            DestroyMe();
        }

        public void DestroyBoardObject(float delay)
        {
            DestroyMe(delay);
        }

        protected void DestroyMe()
        {
            // DestroyRequested is set before Destroy so that scheduled steps can tell a destroy is
            // already pending; Unity removes the object later, not at once.
            DestroyRequested = true;

            Destroy(gameObject);
        }

        protected void DestroyMe(float delay)
        {
            DestroyRequested = true;

            Destroy(gameObject, delay);
        }
    }
}
