/*
 * Drives one chain projectile fired in a single facing direction from a tower. On each sync tick
 * it advances a length along that direction, turns back once the length passes a maximum taken
 * from the obstacle detector, and stops at zero, ready to fire again. From that length it derives
 * one board cell where it kills and a rectangle of cells where it blocks. Other objects query
 * these through the grouping properties it registers. Setup must run before Start, which builds
 * physics, collider, mesh and audio in dependency order; Fire only records a request that the next
 * SyncUpdate acts on, while Update interpolates between ticks for the mesh and the close sound.
 */
using System;
using Passage.Assets.Scripts.PassageBoard.BoardObjects.BoardObjectsGroupingProperties;
using Passage.Assets.Scripts.PassageBoard.BoardObjects.Towers.StripedProjectiles;
using Passage.Assets.Scripts.PassageBoard.CollisionHandling;
using Passage.Assets.Scripts.PassageBoard.Readiness;
using Passage.Assets.Scripts.PassageBoard.SyncUpdating;
using UnityEngine;
using Math1D = Passage.Assets.Scripts.Mathematics.Math1D;

namespace Passage.Assets.Scripts.PassageBoard.BoardObjects.Towers
{
  public class ChainBehavior : MonoBehaviour, ITypedBoardObject, IGroupingPropertiesOwner, IAtBoardPositionKiller, IAtBoardPositionBlocker, ISyncUpdatable, IReady
  {
    /// <summary>
    /// Sync step of the chain and of its trigger handler. HarmonicTowerBoardObjectBehavior passes
    /// it to the chain set, which hands back the snapped value stored in
    /// SnappedToResolutionInternalUpdateDeltaTime.
    /// </summary>
    public const float InternalUpdateDeltaTime = 0.09f;

    private const float ArrowVelocity = 3.84f;
    /// <summary>
    /// Length in board cells added or removed per sync tick: 3.84 * 0.09 = 0.3456. A chain with a
    /// maximum of 3.5 cells turns back on its 11th outgoing tick, at 3.8016, since 10 ticks give
    /// only 3.456.
    /// </summary>
    private const float InternalUpdateDeltaActualLength = ArrowVelocity * InternalUpdateDeltaTime;

    private Transform _transform;
    private ChainAudioBehavior _audioBehavior;
    private GameObject _audioObjectPrefab;

    private Vector2 _position;
    private IFacingDirection _facingDirection;
    private Material _material;
    private ChainTextureSliceInfo _textureSliceInfo;
    private IUpgradableObject _chainUpgradableProducer;

    private ChainMeshBuilder _chainBuilder;

    /// <summary>
    /// Board cell of _position, computed once in Start; it is the fixed start corner of the
    /// blocking rectangle.
    /// </summary>
    private Int32Vector2 _bPosition;

    /// <summary>
    /// Length at which the chain turns back: the detector length plus half a cell, refreshed
    /// whenever the trigger handler adds, updates or removes an object.
    /// </summary>
    private float _actualMaxLength;
    /// <summary>
    /// Current length in cells, changed only on sync ticks and clamped to zero when a retraction
    /// overshoots.
    /// </summary>
    private float _actualLength;
    /// <summary>
    /// Time.time of the last length step, the base for interpolation in
    /// UpdateShotAnimationAndAudio.
    /// </summary>
    private float _actualLengthTimeStamp;
    /// <summary>
    /// 1 while extending, -1 while retracting, 0 at rest.
    /// </summary>
    private float _direction;

    /// <summary>
    /// Results of RecalculateShootLine, read by KillsAt and BlocksAt; the line start holds the
    /// smaller coordinate on each axis and the end the larger.
    /// </summary>
    private Int32Vector2 _bActualKillingPosition;
    private Int32Vector2 _bActualBlockingLineStartPosition;
    private Int32Vector2 _bActualBlockingLineEndPosition;

    /// <summary>
    /// Set by Fire and consumed on the next InternalUpdate, so a shot begins on a sync tick rather
    /// than at the moment of the call.
    /// </summary>
    private bool _fireRequested;

    private TriggeredGameObjectHandlerBehavior _triggeredGameObjectHandlerBehavior;
    private StripedProjectileLengthDetector _projectileLengthDetector;

    /// <summary>
    /// True at rest; false from the tick a shot starts until the chain is back at zero length. The
    /// tower reads it through IsReadyToFire.
    /// </summary>
    private bool _isReadyToFire;

    public bool IsReadyToFire
    {
      get { return _isReadyToFire; }
    }

    public bool IsReady { get; private set; }

    /// <summary>
    /// Tick length used to scale interpolation between sync ticks; the owning tower assigns it
    /// right after creating the chains.
    /// </summary>
    public float SnappedToResolutionInternalUpdateDeltaTime { get; set; }

    private void Awake()
    {
      // Registers with the readiness guard early; IsReady only becomes true at the end of Start,
      // after every part is built.
      ReadinessGuardProvider.ReadinessGuardBehavior.ObserveReadiness(this);
    }

    private void Start()
    {
      gameObject.layer = Layers.SolidProjectiles;

      // A kinematic, gravity-free Rigidbody2D keeps physics from moving the chain while its
      // trigger collider still reports contacts.
      Rigidbody2D rigidbody2D = gameObject.AddComponent<Rigidbody2D>();
      rigidbody2D.isKinematic = true;
      rigidbody2D.gravityScale = 0;

      _transform = transform;

      // Position and facing come from Setup, so Setup must have been called before Start.
      _transform.position = _position;
      _transform.rotation = BW.FacingDirectionToWorldRotation(_facingDirection);

      _bPosition = BW.WorldPositionToBoardPosition(_position);

      // Order matters: the length detector uses the trigger handler, the edge collider uses the
      // detector's initial length, and audio needs _transform assigned above.
      InitializeTriggeredGameObjectHandler();
      InitializeProjectileLengthDetector();
      InitializeEdgeCollider();
      InitializeChainMeshBuilder();
      InitializeGroupingProperties();
      InitializeAudio();

      _direction = 0f;
      _isReadyToFire = true;

      // The maximum length needs the detector built above; with _direction at 0 the length step
      // returns at once and the shoot line is computed for a chain at rest.
      RecalculateActualMaxLength();
      RecalculateActualLength();
      RecalculateShootLine();

      IsReady = true;
    }

    private void Update()
    {
      // While board objects are inactive, the mesh and close sound stay frozen; sync ticks are not
      // affected by this check.
      if (BoardOperationInfo.Instance.BoardObjectsActivityMode == BoardObjectActivityMode.Inactive) return;

      UpdateShotAnimationAndAudio();
    }

    private void OnDestroy()
    {
      GameObjectsLifeCycleEventAggregator.NotifyLifeEnded(gameObject, LifeEndedReason.Destroyed, null);
    }

    public BoardObjectTypeId TypeId
    {
      get { return BoardObjectTypeId.Chain; }
    }

    public IGroupingProperties GroupingProperties { get; private set; }

    /// <summary>
    /// Any change among tracked objects can move the nearest obstacle, so the turn-back length is
    /// recomputed on every event.
    /// </summary>
    private void _triggeredGameObjectHandler_GameObjectAddedOrUpdatedOrRemoved(
      object sender, EventArgs<ITriggeredGameObject> e)
    {
      RecalculateActualMaxLength();
    }

    public void SyncUpdate(SyncUpdateInfo syncUpdateInfo)
    {
      // The trigger handler steps first, so a maximum length refreshed from events raised during
      // that step applies to this tick's extension.
      _triggeredGameObjectHandlerBehavior.SyncUpdate(syncUpdateInfo);
      InternalUpdate();
    }

    private void InternalUpdate()
    {
      // A request is honoured only at rest. The flag is cleared so one Fire call gives one shot,
      // and ClosePlayed is reset so the close sound can play once on this return.
      if (_isReadyToFire && _fireRequested)
      {
        _direction = 1f;
        _isReadyToFire = false;
        _fireRequested = false;
        _audioBehavior.ClosePlayed = false;
        _audioBehavior.StartPlayFlyingChain(
          _transform.position, GetArrowHeadPosition(), PlayerBoardObjectBehavior.Current.Transform.position);
      }

      // Step the length, then derive the kill and block cells from the new length, so queries
      // between ticks see the latest step.
      RecalculateActualLength();
      RecalculateShootLine();

      // Keeps the flying sound's positions current while the chain is out; once it reaches zero
      // the sound was already stopped in RecalculateActualLength.
      if (_actualLength > 0f)
      {
        _audioBehavior.UpdatePlayFlyingChain(
          _transform.position, GetArrowHeadPosition(), PlayerBoardObjectBehavior.Current.Transform.position);
      }
    }

    private void RecalculateActualMaxLength()
    {
      // The extra half cell lets the tip pass the detected length before turning back; for
      // example, a detected length of 3 gives a maximum of 3.5.
      _actualMaxLength = _projectileLengthDetector.GetActualLength() + 0.5f;
    }

    private void RecalculateActualLength()
    {
      // At rest nothing moves and the timestamp keeps its last value.
      if (_direction == 0) return;

      _actualLength += _direction * InternalUpdateDeltaActualLength;
      // Overshooting the maximum reverses the chain. The ChainArrowHit shockwave is placed at the
      // maximum length, while the bounce sound uses the overshot tip.
      if (_actualLength > _actualMaxLength)
      {
        _direction = -1f;
        ShockwaveEventAggregator.RaiseShockwaveEmitted(
          Shockwave.ChainArrowHit.At(_position + _facingDirection.Value*_actualMaxLength*BW.BoardObjectWorldSize));
        _audioBehavior.PlayBounceBack(GetArrowHeadPosition());
      }
      else if (_actualLength < 0f)
      {
        // Dropping below zero clamps to zero, stops movement, marks the chain ready and stops the
        // flying sound.
        _actualLength = 0f;
        _direction = 0f;
        _isReadyToFire = true;
        _audioBehavior.StopPlayFlyingChain();
      }
      // Also stamped on the tick that brings the chain to rest.
      _actualLengthTimeStamp = Time.time;
    }

    protected void RecalculateShootLine()
    {
      // The kill cell trails the tip by half a cell, and by 0.15 more while retracting. Length 2
      // gives 1.5 going out and 1.35 coming back. It is clamped at zero, so a resting chain kills
      // at its own cell.
      float killingPositionActualLength = _actualLength - 0.5f;
      if (_direction < 0f)
      {
        killingPositionActualLength -= 0.15f;
      }
      if (killingPositionActualLength < 0f)
      {
        killingPositionActualLength = 0f;
      }

      const float wpp = BW.BoardObjectWorldSize;
      _bActualKillingPosition = BW.WorldPositionToBoardPosition(
        _position + _facingDirection.Value*killingPositionActualLength*wpp);

      // The blocking line ends one cell behind the tip, moved 0.3 ahead while extending and 0.8
      // back while retracting. Length 2 gives 1.3 going out and 0.2 coming back. At rest it clamps
      // to zero and the rectangle shrinks to the start cell.
      float blockingLineActualEndLength = _actualLength - 1f;
      if (_direction < 0f)
      {
        blockingLineActualEndLength -= 0.8f;
      }
      if (_direction > 0f)
      {
        blockingLineActualEndLength += 0.3f;
      }
      if (blockingLineActualEndLength < 0f)
      {
        blockingLineActualEndLength = 0f;
      }

      Int32Vector2 bBlockingActualLineStartPosition = _bPosition;
      Int32Vector2 bBlockingActualLineEndPosition = BW.WorldPositionToBoardPosition(
        _position + _facingDirection.Value*blockingLineActualEndLength*wpp);

      int l0 = bBlockingActualLineStartPosition.X;
      int l1 = bBlockingActualLineEndPosition.X;
      int l2 = bBlockingActualLineStartPosition.Y;
      int l3 = bBlockingActualLineEndPosition.Y;

      // Sorting each axis lets BlocksAt use a plain min/max test when the chain faces toward
      // negative X or Y.
      if (l0 > l1) Math1D.Swap(ref l0, ref l1);
      if (l2 > l3) Math1D.Swap(ref l2, ref l3);

      _bActualBlockingLineStartPosition = new Int32Vector2(l0, l2);
      _bActualBlockingLineEndPosition = new Int32Vector2(l1, l3);
    }

    /// <summary>
    /// Must be called before Start, which reads every stored value. chainUpgradableProducer may be
    /// null, in which case no damage level is registered.
    /// </summary>
    public void Setup(
      Vector2 position, IFacingDirection facingDirection, Material material, ChainTextureSliceInfo textureSliceInfo,
      IUpgradableObject chainUpgradableProducer, GameObject audioObjectPrefab)
    {
      _position = position;
      _facingDirection = facingDirection;
      _material = material;
      _textureSliceInfo = textureSliceInfo;
      _chainUpgradableProducer = chainUpgradableProducer;
      _audioObjectPrefab = audioObjectPrefab;
    }

    public void Fire()
    {
      // Ignored while a shot is in progress, so calls during flight are not queued.
      if (!_isReadyToFire) return;
      _fireRequested = true;
    }

    public bool KillsAt(Int32Vector2 position)
    {
      // Exact match on a single cell.
      return position == _bActualKillingPosition;
    }

    public bool BlocksAt(Int32Vector2 position)
    {
      // Inclusive at both ends on both axes.
      return position.X >= _bActualBlockingLineStartPosition.X && position.X <= _bActualBlockingLineEndPosition.X &&
             position.Y >= _bActualBlockingLineStartPosition.Y && position.Y <= _bActualBlockingLineEndPosition.Y;
    }

    private void InitializeTriggeredGameObjectHandler()
    {
      // Tracks every board object except walls; objects that are not board objects are left out.
      TriggeredGameObjectHandler triggeredGameObjectHandler =
        TriggeredGameObjectHandlerFactory.Create(
          updateOnPositionChangeOnly: false,
          filter:
            tgo => tgo.AsBoardObject() != null && !(tgo.AsBoardObject().TypeId == BoardObjectTypeId.Wall));
      triggeredGameObjectHandler.GameObjectAdded += _triggeredGameObjectHandler_GameObjectAddedOrUpdatedOrRemoved;
      triggeredGameObjectHandler.GameObjectUpdated += _triggeredGameObjectHandler_GameObjectAddedOrUpdatedOrRemoved;
      triggeredGameObjectHandler.GameObjectRemoved += _triggeredGameObjectHandler_GameObjectAddedOrUpdatedOrRemoved;
      _triggeredGameObjectHandlerBehavior =
        gameObject.AddComponent<TriggeredGameObjectHandlerBehavior>();
      // Steps at this chain's tick length; its SyncUpdate is driven from this chain's SyncUpdate.
      _triggeredGameObjectHandlerBehavior.Setup(triggeredGameObjectHandler, InternalUpdateDeltaTime);
    }

    private void InitializeProjectileLengthDetector()
    {
      // Built after the trigger handler it uses; the predicate is true for grouping properties
      // with no wood MaterialGroupingProperty.
      _projectileLengthDetector = new StripedProjectileLengthDetector(
        _position, _bPosition, _facingDirection,
        _triggeredGameObjectHandlerBehavior.TriggeredGameObjectHandler,
        gp => !gp.Has<MaterialGroupingProperty>(
          mgp => mgp.Type == MaterialType.Wood));
    }

    private void InitializeEdgeCollider()
    {
      int initialLength = _projectileLengthDetector.GetInitialLength();
      const float wpp = BW.BoardObjectWorldSize;

      var edgeCollider = gameObject.AddComponent<EdgeCollider2D>();
      // In local space the edge runs from half a cell out to initialLength + 0.5 cells along local
      // right, and the rotation set in Start points it along the facing direction. An initial
      // length of 3 gives points at 0.5 and 3.5 cells.
      edgeCollider.points = new[]
        {
          Vector2.right*(wpp/2),
          Vector2.right*(initialLength + 0.5f)*wpp
        };
      edgeCollider.isTrigger = true;
    }

    private void InitializeChainMeshBuilder()
    {
      // Size in pixels of the texture area the slice covers: its normalized corners times the
      // texture size.
      var textureSize = new Vector2(
        (_textureSliceInfo.SliceTopRight.x - _textureSliceInfo.SliceBottomLeft.x)*_material.mainTexture.width,
        (_textureSliceInfo.SliceTopRight.y - _textureSliceInfo.SliceBottomLeft.y)*_material.mainTexture.height);

      // Arrow and chain lengths and half-widths in world units, pixels divided by PPU.
      float ca = _textureSliceInfo.ArrowSizeInPx.x / _textureSliceInfo.PPU;
      float ch = 0.5f * _textureSliceInfo.ArrowSizeInPx.y / _textureSliceInfo.PPU;
      float cl = _textureSliceInfo.ChainSizeInPx.x / _textureSliceInfo.PPU;
      float ct = 0.5f * _textureSliceInfo.ChainSizeInPx.y / _textureSliceInfo.PPU;

      // Arrow width, one row height and chain width as fractions of the slice size, used for the
      // UV rects below.
      float da = _textureSliceInfo.ArrowSizeInPx.x/textureSize.x;
      float db = _textureSliceInfo.ArrowSizeInPx.y/textureSize.y;
      float dc = _textureSliceInfo.ChainSizeInPx.x/textureSize.x;

      // Four rows of height db stacked from the top of the slice, with the arrow piece on the
      // right edge and the chain piece on the left. Index 0 is the top row, from 3db to 4db.
      var arrowUvSlices = new[]
        {
          new RectArea((1f - da), 1f, 3f*db, 4f*db),
          new RectArea((1f - da), 1f, 2f*db, 3f*db),
          new RectArea((1f - da), 1f, 1f*db, 2f*db),
          new RectArea((1f - da), 1f, 0f*db, 1f*db)
        };
      var chainUvSlices = new[]
        {
          new RectArea(0f, dc, 3f*db, 4f*db),
          new RectArea(0f, dc, 2f*db, 3f*db),
          new RectArea(0f, dc, 1f*db, 2f*db),
          new RectArea(0f, dc, 0f*db, 1f*db)
        };
      var offsets = new[]
        {
          new Vector2(0f, 0.44f),
          Vector2.zero,
          new Vector2(0f, -0.44f),
          Vector2.zero
        };
      float[] zs = {-0.3968f, -0.7744f, -0.3968f, 0.1536f};

      Int32Vector2 iPosition = _facingDirection.GetValueAsInt32Vector2();
      // Half the direction index picks the row, offset and depth; it has to land in 0..3 for the
      // array lookups below.
      int sliceIndex = Int32Vector2.FindDirectionIndex(iPosition)/2;

      var textureData = new ChainTextureData
        {
          UvSlice = new RectArea(
            _textureSliceInfo.SliceBottomLeft.x,
            _textureSliceInfo.SliceTopRight.x,
            _textureSliceInfo.SliceBottomLeft.y,
            _textureSliceInfo.SliceTopRight.y),

          ArrowUvSlice = arrowUvSlices[sliceIndex],
          ChainUvSlice = chainUvSlices[sliceIndex],
          ArrowLength = ca,
          ArrowWidthDiv2 = ch,
          ChainLength = cl,
          ChainWidthDiv2 = ct
        };
      // The mesh is built once here; later frames only pass a new length to Update.
      _chainBuilder =
        new ChainMeshBuilder(
          gameObject, _material, textureData, offsets[sliceIndex], zs[sliceIndex]);
      _chainBuilder.Build();
    }

    private void InitializeGroupingProperties()
    {
      GroupingProperties = new GroupingProperties();
      // Exposes KillsAt and BlocksAt to other objects; the wood crusher property kills a game
      // object when its position maps to the kill cell.
      GroupingProperties.Add(new StripedProjectileGroupingProperty(KillsAt, BlocksAt));
      GroupingProperties.Add(
        new WoodCrusherGroupingProperty(go => KillsAt(BW.WorldPositionToBoardPosition(go.transform.position))));

      // Level is read once here, as an int.
      if (_chainUpgradableProducer != null)
      {
        GroupingProperties.Add(new DeathDamageProviderGroupingProperty(_chainUpgradableProducer.Level));
      }
    }

    private void InitializeAudio()
    {
      // The audio object is parented to the chain so it follows its transform; the prefab must
      // carry a ChainAudioBehavior.
      var obj = Instantiate(_audioObjectPrefab);
      obj.transform.SetParent(_transform);
      _audioBehavior = obj.GetComponent<ChainAudioBehavior>();
    }

    private void UpdateShotAnimationAndAudio()
    {
      if (_direction == 0f) return;

      // Extrapolates from the last step by the fraction of a tick elapsed. For example, 0.045 s
      // after a step with a 0.09 tick, an extending chain is drawn 0.1728 cells longer.
      float interpolatedActualLength =
        _actualLength +
        _direction*InternalUpdateDeltaActualLength*(Time.time - _actualLengthTimeStamp)/
        SnappedToResolutionInternalUpdateDeltaTime;

      UpdateShotAnimation(interpolatedActualLength);
      UpdateShotAudio(interpolatedActualLength);
    }

    private void UpdateShotAnimation(float length)
    {
      // Tiny or negative interpolated lengths, possible while retracting near zero, are drawn as
      // zero.
      if (length <= Mathf.Epsilon) length = 0f;

      const float wpp = BW.BoardObjectWorldSize;

      if (_chainBuilder != null)
      {
        _chainBuilder.Update(wpp*length);
      }
    }

    private void UpdateShotAudio(float length)
    {
      // Plays once per shot, when the retracting chain is drawn within 0.28 cells of home.
      if (_direction == -1 && length > 0 && length < 0.28f && !_audioBehavior.ClosePlayed)
      {
        _audioBehavior.PlayClose(_transform.position);
      }
    }

    private Vector2 GetArrowHeadPosition()
    {
      // Uses the stepped length, not the interpolated one.
      return (Vector2) _transform.position + _facingDirection.Value*_actualLength*BW.BoardObjectWorldSize;
    }
  }
}
