/*
 * Runs a crate on the board: its CrateType decides its sprite, whether it slides on wheels, its
 * push timings and whether it is wooden and so destructible. A trigger handler reports contacts
 * with typed non-wall objects, both when added and when updated. FindCollisionReaction turns each
 * report into dropping into a hole, burning out or immediate destruction. Burning starts fire
 * effects and later leads to Destroy, which disables the collider, announces the end of life,
 * plays the crush sound, animation and effects and schedules removal. LateUpdate keeps the sprite
 * matched to the crate type.
 */
namespace Passage.Assets.Scripts.PassageBoard.BoardObjects
{
    using System;
    using Passage.Assets.Scripts.ObjectPooling;
    using Passage.Assets.Scripts.PassageBoard.BoardObjects.ReactionDetectors;
    using Passage.Assets.Scripts.PassageBoard.CollisionHandling;
    using Passage.Assets.Scripts.PassageBoard.Fx;
    using Passage.Assets.Scripts.PassageBoard.SyncUpdating;
    using Passage.Assets.Scripts.ResourcesLoading;
    using UnityEngine;

    public class CrateBoardObjectBehavior : BoardObjectBehavior<CrateBoardObjectDescriptor>
    {
        /// <summary>
        /// Passed to the trigger handler's Setup together with the handler.
        /// </summary>
        const float InternalUpdateDeltaTime = 0.04f;
        const float BurnOutTime = 1.5f;

        SpriteRenderer _spriteRenderer;
        Animator _animator;

        CrateBoardObjectAudioBehavior _crateBoardObjectBehavior;
        PushableBoardObjectBehavior _pushableBoardObjectBehavior;

        TriggeredGameObjectHandlerBehavior _triggeredGameObjectHandlerBehavior;

        ObjectInFireConfiguredFxBehavior _fireFx;

        /// <summary>
        /// Set once burn-out is scheduled, so repeated ignition contacts never schedule it twice.
        /// </summary>
        bool _burningOut;
        /// <summary>
        /// Set when the drop animation is triggered, so later contacts no longer select
        /// DropIntoHole.
        /// </summary>
        bool _reactedToDropIntoHole;

        public CrateBoardObjectBehavior()
        {
        }

        public CrateBoardObjectType CrateType { get; set; }

        public bool IsWheeled
        {
            get { return CrateType == CrateBoardObjectType.SteelWheeled || CrateType == CrateBoardObjectType.WoodenWheeled; }
        }

        /// <summary>
        /// Only wooden crates can burn or be crushed; a steel crate gets None from
        /// FindCollisionReaction unless it is dropping into a hole.
        /// </summary>
        public bool IsDestructible
        {
            get { return IsWooden; }
        }

        public bool IsSteel
        {
            get { return CrateType == CrateBoardObjectType.Steel || CrateType == CrateBoardObjectType.SteelWheeled; }
        }

        public bool IsWooden
        {
            get { return CrateType == CrateBoardObjectType.Wooden || CrateType == CrateBoardObjectType.WoodenWheeled; }
        }

        protected override void Awake()
        {
            base.Awake();

            _spriteRenderer = GetComponentInChildren<SpriteRenderer>();
            _animator = GetComponent<Animator>();

            _crateBoardObjectBehavior = GetComponent<CrateBoardObjectAudioBehavior>();

            _pushableBoardObjectBehavior = GetComponent<PushableBoardObjectBehavior>();

            // Built in Awake, before CrateType is known; the material lambda reads IsWooden at
            // query time, so it still follows the type set later.
            this.InitializeGroupingProperties();
        }

        protected override void Start()
        {
            base.Start();

            // The type-dependent setup happens here, so InitializeAfterInstantiate must have set
            // CrateType before Start runs.
            _spriteRenderer.sprite = GetSprite(false);

            _pushableBoardObjectBehavior.Slide = IsWheeled;

            // Only a plain steel crate gets the slower timings and speed level 1; a wheeled steel
            // crate uses the same values as the wooden crates.
            if (CrateType == CrateBoardObjectType.Steel)
            {
                _pushableBoardObjectBehavior.PushingTryFunctionTime = 0.221f;
                _pushableBoardObjectBehavior.PushingFunctionTime = 0.481f;
                _pushableBoardObjectBehavior.PushingAnimationSpeedLevel = 1;
            } else
            {
                _pushableBoardObjectBehavior.PushingTryFunctionTime = 0.241f;
                _pushableBoardObjectBehavior.PushingFunctionTime = 0.321f;
                _pushableBoardObjectBehavior.PushingAnimationSpeedLevel = 2;
            }
            
            this.InitializeTriggeredGameObjectHandlerBehavior();
        }

        void LateUpdate()
        {
            // Runs after the Animator each frame and swaps whatever sprite it left for this crate
            // type's sprite, keeping the in-hole suffix. A wheeled wooden crate whose current
            // sprite ends in "_in_hole" gets "wooden_crate_1_in_hole".
            var currentSpriteName = _spriteRenderer.sprite.name;

            var sprite = GetSprite(currentSpriteName.EndsWith("_in_hole", StringComparison.Ordinal));

            _spriteRenderer.sprite = sprite;
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();

            // The fire effect is parented to the crate, so it is stopped here as well as in
            // Destroy.
            if (_fireFx != null)
            {
                _fireFx.Stop();
            }
        }

        void InitializeTriggeredGameObjectHandlerBehavior()
        {
            var handler = TriggeredGameObjectHandlerFactory
                .Create(false, 
                tgo => 
                    tgo.AsTypedBoardObject() != null &&
                    tgo.AsTypedBoardObject().TypeId != BoardObjectTypeId.Wall);
            handler.GameObjectAdded += _triggeredGameObjectHandler_GameObjectAdded;
            // Updates take the same path as additions, so a lasting contact is rechecked each time
            // the handler reports it, not only when it begins.
            handler.GameObjectUpdated += _triggeredGameObjectHandler_GameObjectUpdated;

            _triggeredGameObjectHandlerBehavior = gameObject.AddComponent<TriggeredGameObjectHandlerBehavior>();
            _triggeredGameObjectHandlerBehavior.Setup(handler, InternalUpdateDeltaTime);
        }

        void _triggeredGameObjectHandler_GameObjectAdded(object sender, EventArgs<ITriggeredGameObject> e)
        {
            ReactToCollision(e.Data);
        }

        void _triggeredGameObjectHandler_GameObjectUpdated(object sender, EventArgs<ITriggeredGameObject> e)
        {
            ReactToCollision(e.Data);
        }

        public override string Name
        {
            get
            {
                switch (CrateType)
                {
                    case CrateBoardObjectType.Steel:
                        return "steel_crate";

                    case CrateBoardObjectType.SteelWheeled:
                        return "steel_wheel_crate";

                    case CrateBoardObjectType.Wooden:
                        return "wood_crate";

                    case CrateBoardObjectType.WoodenWheeled:
                        return "wood_wheel_crate";

                    default:
                        throw new NotImplementedException();
                }
            }
        }

        public override BoardObjectTypeId TypeId
        {
            get { return BoardObjectTypeId.Crate; }
        }

        public override void InitializeAfterInstantiate(CrateBoardObjectDescriptor initializationData)
        {
            base.InitializeAfterInstantiate(initializationData);

            // CrateType arrives here, after Awake; Start, LateUpdate and the audio behavior read
            // it later.
            this.CrateType = initializationData.CrateType;
        }

        void ReactToCollision(ITriggeredGameObject triggeredGameObject)
        {
            switch (FindCollisionReaction(triggeredGameObject))
            {
                case CrateBoardObjectCollisionReaction.Destroy:
                    Destroy();
                    break;

                case CrateBoardObjectCollisionReaction.BeginBurnOut:

                    if (!_burningOut)
                    {
                        _burningOut = true;

                        // The one-time updatable is registered with BurnOutTime and given
                        // BeginBurnOut and Destroy, so a burn-out ends in the same Destroy path
                        // used for crushing.
                        var syncUpdatable = new OneTimeSyncUpdatable(
                            "Crate-BurnOut->Destroy",
                            BeginBurnOut,
                            Destroy);

                        SyncUpdater.Register(syncUpdatable, BurnOutTime);
                    }
                    break;

                case CrateBoardObjectCollisionReaction.DropIntoHole:
                    _animator.SetTrigger("DropIntoHole");
                    _reactedToDropIntoHole = true;
                    break;
            }
        }

        void BeginBurnOut()
        {
            // The fire effect is optional: without a current pool feed or fire prefab the crate
            // still plays the burn sound and animation. Parenting with worldPositionStays false at
            // a zero local position centres the effect on the crate so it moves with it.
            if (PoolFeedBehavior.Current != null && PoolFeedBehavior.Current.CrateInFireFxPrefab != null)
            {
                _fireFx = Pools.Instance.Get(PoolFeedBehavior.Current.CrateInFireFxPrefab).Retrieve<ObjectInFireConfiguredFxBehavior>(
                    go =>
                    {
                        var tr = go.transform;
                        tr.SetParent(this.Transform, false);
                        tr.localPosition = Vector3.zero;
                    });
            }

            _crateBoardObjectBehavior.Burn();

            _animator.SetTrigger("BurnOut");
        }

        void Destroy()
        {
            // Once removal has been requested, later calls from a burn-out timer or further
            // contacts do nothing.
            if (this.DestroyRequested)
            {
                return;
            }

            // Disabling the collider first keeps new trigger contacts from reaching
            // ReactToCollision while removal is pending.
            GetComponent<Collider2D>().enabled = false;

            GameObjectsLifeCycleEventAggregator.NotifyLifeEnded(gameObject, LifeEndedReason.Destroyed, null);

            DestroyMe(1.0f);

            _crateBoardObjectBehavior.Crush();

            _animator.SetTrigger("Crush");

            // Requires a current PoolFeedBehavior with WoodCrushFxPrefab and DebrisPrefab set.
            Pools.Instance.Get(PoolFeedBehavior.Current.WoodCrushFxPrefab).Retrieve(this.Position);

            // Debris is left only by a crate still on the board; one that has dropped into a hole
            // leaves none.
            if (!_pushableBoardObjectBehavior.IsDroppedIntoHole)
            {
                DebrisBehavior.Put(PoolFeedBehavior.Current.DebrisPrefab, Transform, TypeId);
            }

            if (_fireFx != null)
            {
                _fireFx.Stop();
            }
        }

        Sprite GetSprite(bool inHole)
        {
            // Looks the name up in the sprite set loaded from "Sprites/PassageBoard"; a Steel
            // crate outside a hole maps to "steel_crate_0".
            var sprites = SpritesSource.GetAll("Sprites/PassageBoard");
            return sprites[GetSpriteName(inHole)];
        }

        string GetSpriteName(bool inHole)
        {
            var spriteName = GetSpriteName();

            if (inHole)
            {
                spriteName += "_in_hole";
            }

            return spriteName;
        }

        /// <summary>
        /// Unknown crate types throw here, as they do in Name.
        /// </summary>
        string GetSpriteName()
        {
            switch (CrateType)
            {
                case CrateBoardObjectType.Wooden:
                    return "wooden_crate_0";

                case CrateBoardObjectType.WoodenWheeled:
                    return "wooden_crate_1";

                case CrateBoardObjectType.Steel:
                    return "steel_crate_0";

                case CrateBoardObjectType.SteelWheeled:
                    return "steel_crate_1";

                default:
                    throw new InvalidOperationException("Not recognized crate type.");
            }
        }

        #region GroupingProperties methods

        void InitializeGroupingProperties()
        {
            this.GroupingProperties = new GroupingProperties();

            this.GroupingProperties.Add(new BoardObjectsGroupingProperties.SolidGroupingProperty());
            this.GroupingProperties.Add(new BoardObjectsGroupingProperties.MovableGroupingProperty() { MovingBoardObjectBehavior = base.GetComponent<MovingBoardObjectBehavior>() });
            this.GroupingProperties.Add(new BoardObjectsGroupingProperties.PushableGroupingProperty(this.GetComponent<PushableBoardObjectBehavior>()));
            this.GroupingProperties.Add(new BoardObjectsGroupingProperties.MaterialGroupingProperty(() => this.IsWooden
                ? BoardObjectsGroupingProperties.MaterialType.Wood
                : BoardObjectsGroupingProperties.MaterialType.Metal));
        }

        #endregion

        /// <summary>
        /// Checks run in a fixed order. Dropping into a hole comes first, but only until that drop
        /// has been reacted to. For wooden crates only, ignition is checked before crushing, so a
        /// contact that qualifies for both burns the crate. None leaves the crate unchanged.
        /// </summary>
        private CrateBoardObjectCollisionReaction FindCollisionReaction(ITriggeredGameObject triggeredGameObject)
        {
            var triggeredGameObjectProperties = GroupingPropertiesResolver.Instance.Resolve(triggeredGameObject);
            if (GroundMovingSolidDropIntoHoleDetector.NeedsToDropIntoHole(gameObject, triggeredGameObjectProperties) &&
                !_reactedToDropIntoHole)
            {
                return CrateBoardObjectCollisionReaction.DropIntoHole;
            }

            if (this.IsDestructible)
            {
                if (WoodenSolidIgnitionDetector.NeedsToIgnite(
                    gameObject, 
                    this.Position, 
                    _pushableBoardObjectBehavior.IsDroppedIntoHole, 
                    triggeredGameObjectProperties,
                    triggeredGameObject.OnTriggerPosition))
                {
                    return CrateBoardObjectCollisionReaction.BeginBurnOut;
                }

                if (WoodenSolidCrushDetector.NeedsToCrush(
                    gameObject, 
                    _pushableBoardObjectBehavior.IsDroppedIntoHole, 
                    triggeredGameObjectProperties))
                {
                    return CrateBoardObjectCollisionReaction.Destroy;
                }
            }

            return CrateBoardObjectCollisionReaction.None;
        }
    }
}
