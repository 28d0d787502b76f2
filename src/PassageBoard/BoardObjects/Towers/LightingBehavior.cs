/*
 * Runs one beam of a laser tower along a single facing. Setup must supply position, facing,
 * material, producer and audio prefab before Start runs. Start adds a kinematic trigger body and
 * edge collider, measures the beam length, builds the mesh and leaves the beam hidden. EnableShot
 * and DisableShot only set a request; SyncUpdate copies it into the active flag, which gates both
 * KillsAt and the frame animation. When a non-wall board object enters, changes or leaves the
 * trigger, the length and the board-space killing rectangle are recomputed, and while firing the
 * audio is moved.
 */
using Passage.Assets.Scripts.Mathematics;
using Passage.Assets.Scripts.PassageBoard.BoardObjects.BoardObjectsGroupingProperties;
using Passage.Assets.Scripts.PassageBoard.BoardObjects.Towers.StripedProjectiles;
using Passage.Assets.Scripts.PassageBoard.CollisionHandling;
using Passage.Assets.Scripts.PassageBoard.Readiness;
using Passage.Assets.Scripts.PassageBoard.SyncUpdating;
using UnityEngine;

namespace Passage.Assets.Scripts.PassageBoard.BoardObjects.Towers
{
    public class LightingBehavior : MonoBehaviour, ITypedBoardObject, ISyncUpdatable, IGroupingPropertiesOwner, IAtBoardPositionKiller, IReady
    {
        /// <summary>
        /// Check interval passed to the trigger handler that feeds the length detector.
        /// </summary>
        public const float InternalUpdateDeltaTime = 0.1f;        
        private const float AnimationTargetFps = 12f;

        private Transform _transform;

        private LightningAudioBehavior _audioBehavior;

        private GameObject _audioObjectPrefab;

        private Vector2 _position;
        private IFacingDirection _facingDirection;
        private Material _material;
        private IUpgradableObject _lightingUpgradableProducer;

        private LightningMeshBuilder _lightingBuilder;
        private int _frameCounter;
        private float _animationTimer;
        private Int32Vector2 _bPosition;

        /// <summary>
        /// EnableShot and DisableShot set this request at once; _shotEnabled follows it only at the
        /// next SyncUpdate.
        /// </summary>
        private bool _enableShotRequested;
        private bool _shotEnabled;

        private int _actualLength;
        /// <summary>
        /// Board-cell corners of the killing rectangle, ordered so start is not greater than end on
        /// either axis.
        /// </summary>
        private Int32Vector2 _bActualKillingLineStartPosition, _bActualKillingLineEndPosition;

        private TriggeredGameObjectHandlerBehavior _triggeredGameObjectHandlerBehavior;
        private StripedProjectileLengthDetector _projectileLengthDetector;
        /// <summary>
        /// One draw offset per facing, chosen by direction index divided by 2, so the index must
        /// stay below 8.
        /// </summary>
        private static Vector2[] _drawPositionOffsets = new[]
        {
            new Vector2(0.12f, 0.44f),
            new Vector2(0.57f, -0.02f),
            new Vector2(0.12f, -0.44f),
            new Vector2(-0.45f, 0f),
        };


        /// <summary>
        /// Set at the end of Start; the readiness guard registered in Awake observes it.
        /// </summary>
        public bool IsReady { get; private set; }

        private void Awake()
        {
            ReadinessGuardProvider.ReadinessGuardBehavior.ObserveReadiness(this);
        }

        private void Start()
        {
            gameObject.layer = Layers.Projectiles;

            // A kinematic Rigidbody2D with no gravity lets the trigger collider report contacts
            // without physics moving the beam.
            var rigidBody2D = gameObject.AddComponent<Rigidbody2D>();
            rigidBody2D.isKinematic = true;
            rigidBody2D.gravityScale = 0;

            _transform = transform;
            _transform.position = _position;
            _transform.rotation = _facingDirection.FacingDirectionToWorldRotation();
            // Board cell of the beam's origin, which is also the start of the killing line.
            _bPosition = ((Vector3)_position).WorldPositionToBoardPosition();

            var triggeredGameObjectHandler = TriggeredGameObjectHandlerFactory.Create(
                false, 
                tgo => tgo.AsBoardObject() != null && tgo.AsBoardObject().TypeId != BoardObjectTypeId.Wall);
            triggeredGameObjectHandler.GameObjectAdded += _triggeredGameObjectHandler_GameObjectAddedOrUpdatedOrRemoved;
            triggeredGameObjectHandler.GameObjectUpdated += _triggeredGameObjectHandler_GameObjectAddedOrUpdatedOrRemoved;
            triggeredGameObjectHandler.GameObjectRemoved += _triggeredGameObjectHandler_GameObjectAddedOrUpdatedOrRemoved;

            _triggeredGameObjectHandlerBehavior = gameObject.AddComponent<TriggeredGameObjectHandlerBehavior>();
            _triggeredGameObjectHandlerBehavior.Setup(triggeredGameObjectHandler, InternalUpdateDeltaTime);

            InitializeGroupingProperties();
            InitializeAudio();

            _projectileLengthDetector = new StripedProjectileLengthDetector(_position, _bPosition, _facingDirection, _triggeredGameObjectHandlerBehavior.TriggeredGameObjectHandler, null);
            var length = _projectileLengthDetector.GetInitialLength();
            length = AdaptLength(length);
            
            // The collider is sized once from the initial length and is not resized when the
            // actual length changes later.
            var edgeCollider = gameObject.AddComponent<EdgeCollider2D>();
            edgeCollider.points = new[]
            {
                Vector2.right * BW.BoardObjectWorldSizeDiv2, 
                Vector2.right * (length - 0.5f) * BW.BoardObjectWorldSize,
            }; // Начинаем с правого угла первый блок
            
            edgeCollider.isTrigger = true;

            _lightingBuilder = new LightningMeshBuilder(
                gameObject, _material,
                new RectArea(0f, 0.8333333f, 0f, 1f),
                length,
                _drawPositionOffsets[_facingDirection.GetValueAsDirectionIndex() / 2]);
            // The beam starts hidden. DisableShot uses both the builder and the audio child, so it
            // has to come after both are created.
            _lightingBuilder.Build();
            DisableShot();

            // Fills the killing rectangle before IsReady is set, so KillsAt has bounds from the
            // start.
            RecalculateActualLength();
            IsReady = true;
        }

        private void Update()
        {
            UpdateShotAnimation();
        }

        private void OnDestroy()
        {
            GameObjectsLifeCycleEventAggregator.NotifyLifeEnded(gameObject, LifeEndedReason.Destroyed, null);
        }

        public virtual BoardObjectTypeId TypeId
        {
            get { return BoardObjectTypeId.Lighting; }
        }

        #region IGroupingPropertiesOwner implementation
        public IGroupingProperties GroupingProperties { get; private set; }
        #endregion

        private void _triggeredGameObjectHandler_GameObjectAddedOrUpdatedOrRemoved(object sender, EventArgs<ITriggeredGameObject> e)
        {
            RecalculateActualLength();
            // Audio is only moved while firing; when idle, the new length is used at the next
            // EnableShot.
            if (_shotEnabled)
                _audioBehavior.UpdatePlay(_transform.position, GetLightningEndPosition(), PlayerBoardObjectBehavior.Current.Transform.position);
        }

        public void Setup(Vector2 position, IFacingDirection facingDirection, Material material, IUpgradableObject lightingUpgradableProducer, GameObject audioObjectPrefab)
        {
            _position = position;
            _facingDirection = facingDirection;
            _material = material;
            _lightingUpgradableProducer = lightingUpgradableProducer;

            _audioObjectPrefab = audioObjectPrefab;
        }

        public void EnableShot()
        {
            _enableShotRequested = true; 
            // Audio starts at once, but the beam only kills and animates after the next SyncUpdate
            // applies the request.
            _audioBehavior.StartPlay(_transform.position, GetLightningEndPosition(), PlayerBoardObjectBehavior.Current.Transform.position);
        }

        public void DisableShot()
        {
            _enableShotRequested = false;
            // Redraws with length 0 and the current frame; KillsAt still returns true until the
            // next SyncUpdate clears _shotEnabled.
            _lightingBuilder.Update(0, _frameCounter);
            _audioBehavior.StopPlay();
        }

        public bool KillsAt(Int32Vector2 position)
        {
             if (!_shotEnabled)
                return false;
            // Inclusive rectangle test on board cells; for example, start (2,5) and end (6,5) kill
            // cells x 2 to 6 on row 5 only.
            return position.X >= _bActualKillingLineStartPosition.X && position.X <= _bActualKillingLineEndPosition.X &&
                position.Y >= _bActualKillingLineStartPosition.Y && position.Y <= _bActualKillingLineEndPosition.Y;
        }


        #region ISyncUpdatable implementation

        public void SyncUpdate(SyncUpdateInfo syncUpdateInfo)
        {
            // Applying the request here ties on/off changes to sync steps rather than to frame
            // time; the trigger handler is also advanced from this step.
            _shotEnabled = _enableShotRequested;
            _triggeredGameObjectHandlerBehavior.SyncUpdate(syncUpdateInfo);
        }

        #endregion

        private void RecalculateActualLength()
        {
            _actualLength = _projectileLengthDetector.GetActualLength();
            _actualLength = AdaptLength(_actualLength);

            // The rectangle depends on the new length, so it is recomputed last.
            RecalculateActualKillingLine();
        }
        

        private void RecalculateActualKillingLine()
        {
            var spCalculationPosition = _bPosition;
            // The far end is taken _actualLength - 1 steps of BoardObjectWorldSize along the
            // facing from the origin, so length 5 reaches four steps out.
            var epCalculationPosition = ((Vector3)(_position + _facingDirection.Value * (_actualLength - 1) * BW.BoardObjectWorldSize))
                .WorldPositionToBoardPosition();
            var killingLineStartX = spCalculationPosition.X;
            var killingLineEndX = epCalculationPosition.X;
            var killingLineStartY = spCalculationPosition.Y;
            var killingLineEndY = epCalculationPosition.Y;

            // Swapping each axis keeps the rectangle valid for beams facing left or down, where
            // the end coordinate is the smaller one.
            if (killingLineStartX > killingLineEndX)
                Math1D.Swap(ref killingLineStartX, ref killingLineEndX);
            if (killingLineStartY > killingLineEndY)
                Math1D.Swap(ref killingLineStartY, ref killingLineEndY);
            _bActualKillingLineStartPosition = new Int32Vector2(killingLineStartX, killingLineStartY);
            _bActualKillingLineEndPosition = new Int32Vector2(killingLineEndX, killingLineEndY);

        }

        /// <summary>
        /// Adds 2 in total, so a detected length of 3 becomes 5; this value feeds the collider,
        /// mesh, killing line and audio end.
        /// </summary>
        private int AdaptLength(int length)
        {
            length++; //Линию удлиняет оптическая иллюзия 
            ++length;
            return length; //Компенсируем "потерянную" клетку за счет расположения начала луча посередине клетки
        }

        #region Grouping properties initialization
        private void InitializeGroupingProperties()
        {
            GroupingProperties = new GroupingProperties();

            // Both properties test through KillsAt, so they only report hits while the shot is
            // enabled.
            GroupingProperties.Add(new StripedProjectileGroupingProperty(KillsAt, null));
            GroupingProperties.Add(new WoodIgniterGroupingProperty(go => KillsAt(go.transform.position.WorldPositionToBoardPosition())));
            // Level is copied once here, so later level changes of the producer do not reach this
            // beam.
            if(_lightingUpgradableProducer != null)
                GroupingProperties.Add(new DeathDamageProviderGroupingProperty(_lightingUpgradableProducer.Level));
        }
        #endregion

        private void InitializeAudio()
        {
            var lightingSoundObject = Instantiate(_audioObjectPrefab);
            // Parenting the audio child to the beam means it is destroyed together with the beam.
            lightingSoundObject.transform.SetParent(_transform);
            _audioBehavior = lightingSoundObject.GetComponent<LightningAudioBehavior>();
        }

        protected void UpdateShotAnimation()
        {
            // Animates only when the shot is both requested and applied, so it waits for the sync
            // step after EnableShot and stops at once on DisableShot.
            if (_enableShotRequested && _shotEnabled)
            {
                // (1000 / 12) / 1000 is about 0.083 s per frame.
                const float animationDeltaTime = (1000 / AnimationTargetFps) / 1000;
                _animationTimer += Time.deltaTime;
                if (_animationTimer > animationDeltaTime)
                {
                    // Keeping the remainder holds the frame rate steady: 0.1 s accumulated leaves
                    // about 0.017 s. Frames cycle 0, 1, 2.
                    _animationTimer %= animationDeltaTime;
                    _frameCounter = ++_frameCounter % 3;
                    _lightingBuilder.Update(_actualLength - 1, _frameCounter);
                }
            }
        }

        private Vector2 GetLightningEndPosition()
        {
            // Uses the full _actualLength, one step beyond the killing line's far cell.
            return (Vector2)_transform.position + _facingDirection.Value * _actualLength * BW.BoardObjectWorldSize;
        }
    }
}
