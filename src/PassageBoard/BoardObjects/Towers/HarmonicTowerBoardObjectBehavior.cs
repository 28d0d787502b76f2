/*
 * Runs a rotating tower that owns a set of chain projectiles, indexed 0 to 3, and fires those its
 * fire mode allows. After FirstShootDelay, each sync tick updates a small state machine. Entry
 * moves to Firing, which fires the active chains and waits until every chain is back. Turning then
 * rotates the tower and waits for the turn signal before firing again. A trigger handler watches
 * nearby explosion projectiles and passes active ones to the TowerLifeManager, whose
 * DestructionInProgress blocks every transition. Settings come from the descriptor in
 * InitializeAfterInstantiate, with defaults when unset.
 */
using System;
using Passage.Assets.Scripts.PassageBoard.BoardObjects.BoardObjectsGroupingProperties;
using Passage.Assets.Scripts.PassageBoard.BoardObjects.Towers.StripedProjectiles;
using Passage.Assets.Scripts.PassageBoard.CollisionHandling;
using Passage.Assets.Scripts.PassageBoard.SyncUpdating;
using Passage.Assets.Scripts.StateMachine;
using UnityEngine;

namespace Passage.Assets.Scripts.PassageBoard.BoardObjects.Towers
{
  public class HarmonicTowerBoardObjectBehavior
    : BoardObjectBehavior<HarmonicTowerBoardObjectDescriptor>, ISyncUpdatable, IUpgradableObject, ICommonTowerObject, ITowerLifeManagable
  {
    /// <summary>
    /// Step of the explosion trigger handler, shorter than the tower's own tick.
    /// </summary>
    private const float CollisionDetectionDeltaTime = 0.06f;
    /// <summary>
    /// Tick of the state machine, and the unit that ShootInactivityTime is divided by for the turn
    /// signal.
    /// </summary>
    private const float InternalUpdateDeltaTime = 0.1234567f;

    private const float CollapseTime = 2.5f;

    /// <summary>
    /// Nullable so that unset values fall back to the defaults in the properties below.
    /// </summary>
    private float? _firstShootDelay;
    private float? _shootInactivityTime;
    private int? _rotationDirection;
    private RotatingTowerFireDirectionMode? _fireDirectionMode;

    public Material ChainMaterial;
    public ChainTextureSliceInfo ChainTextureSliceInfo;
    public GameObject ChainAudioObjectPrefab;

    public AudioClip FireClip;

    private StateMachine.StateMachine _internalStateMachine;
    private InternalStateData _internalStateData;

    private RotatingTowerAnimator _rotatingTowerAnimator;
    private TriggeredGameObjectHandlerBehavior _triggeredGameObjectHandlerBehavior;
    private RotatingTowerFireDirections _fireDirections;
    private PeriodicSignal _turnSignal;
    private AudioSource _audioSource;
    private StripedProjectiles<ChainBehavior> _chains;
    private TowerLifeManager _towerLifeManager;
    private string _name;

    #region ICommonTowerObject

    public float FirstShootDelay
    {
      get { return _firstShootDelay ?? 0f; }
      set { _firstShootDelay = value; }
    }

    public float ShootInactivityTime
    {
      get { return _shootInactivityTime ?? 0f; }
      set { _shootInactivityTime = value; }
    }

    public int RotationDirection
    {
      // Defaults to -1 when unset; 0 disables turning in Turn.
      get { return _rotationDirection ?? -1; }
      set { _rotationDirection = value; }
    }

    public RotatingTowerFireDirectionMode FireDirectionMode
    {
      get { return _fireDirectionMode ?? RotatingTowerFireDirectionMode.All; }
      set
      {
        // The name includes the fire mode, so it is rebuilt on every change.
        _fireDirectionMode = value;
        SetObjectName();
      }
    }

    #endregion

    #region Unity message handling

    protected override void Awake()
    {
      base.Awake();

      SetObjectName();

      _audioSource = GetComponent<AudioSource>();
      // Built in Awake so the explosion handler and the transition guards can use it.
      _towerLifeManager = new TowerLifeManager(this, PoolFeedBehavior.Current.ChainTowerInFireFxPrefab);

      InitializeGroupingProperties();
    }

    protected override void Start()
    {
      base.Start();

      // Animator and fire directions are built even when board objects are inactive. The return
      // below then skips the trigger handler, chains, state machine and sync registration, so
      // SyncUpdate is never called.
      InitializeRotatingTowerAnimator();
      InitializeFireDirections();

      if (BoardOperationInfo.Instance.BoardObjectsActivityMode == BoardObjectActivityMode.Inactive) return;

      InitializeTriggeredGameObjectHandlerBehavior();

      // Signal count in state-machine ticks, rounded down: 1.0 s of inactivity gives floor(8.1) =
      // 8, and 0.1 s gives 0.
      _turnSignal = new PeriodicSignal(Mathf.FloorToInt(ShootInactivityTime / InternalUpdateDeltaTime));

      CreateChains();
      InitializeChains();
      InitializeInternalStateData();
      InitializeInternalStateMachine();

      // The machine is built and running before registration, since SyncUpdate calls it directly.
      _internalStateMachine.Run();
      SyncUpdater.Register(this, InternalUpdateDeltaTime, FirstShootDelay);
    }

    private void Update()
    {
      _rotatingTowerAnimator.Update();
    }

    protected override void OnDestroy()
    {
      base.OnDestroy();

      // Unregisters in any case; chains exist only if Start got past the inactive check.
      SyncUpdater.Unregister(this);
      if (_chains != null)
      {
        _chains.DestroyProjectiles();
      }
    }

    #endregion

    private void TriggeredGameObjectHandler_GameObjectAddedOrUpdated(object sender, EventArgs<ITriggeredGameObject> e)
    {
      IGroupingProperties triggeredGameObjectGroupingProperties =
        GroupingPropertiesResolver.Instance.Resolve(e.Data);
      // The filter already admits only explosion projectiles, and only active ones count as a
      // nearby explosion. Removal events are not subscribed.
      if (
        triggeredGameObjectGroupingProperties.Has<ExplosionProjectileGroupingProperty>(
          epgp => epgp.IsActive))
      {
        _towerLifeManager.HandleNearbyExplosion();
      }
    }

    public void SyncUpdate(SyncUpdateInfo syncUpdateInfo)
    {
      _internalStateMachine.Update();
    }

    private void InitializeRotatingTowerAnimator()
    {
      _rotatingTowerAnimator = new RotatingTowerAnimator(
        GetComponentInChildren<SpriteRenderer>(), "wooden_rotating_tower", FireDirectionMode);
      _rotatingTowerAnimator.SetDirection(FacingDirection);
    }

    private void InitializeFireDirections()
    {
      _fireDirections = new RotatingTowerFireDirections(FireDirectionMode);
    }

    private void InitializeInternalStateData()
    {
      _internalStateData = new InternalStateData {TowerIsReadyToFire = true};
    }

    private void InitializeInternalStateMachine()
    {
      var stateMachineBuilder = new StateMachineBuilder(new TransitionFactory());
      var stateEntry = stateMachineBuilder.CreateState("Entry");
      var stateFiring = stateMachineBuilder.CreateState("Firing", FiringStateBegin, FiringStateUpdate, FiringStateEnd);
      var stateTurning = stateMachineBuilder.CreateState("Turnig", TurningStateBegin, TurningStateUpdate, null);
      // Entry and Turning reach Firing under the same guard; there is no path back to Entry.
      stateMachineBuilder.AddTransition(stateEntry, stateFiring, CanSwitchFromAnyToFiring);
      stateMachineBuilder.AddTransition(stateFiring, stateTurning, CanSwtichFromFiringToTurning);
      stateMachineBuilder.AddTransition(stateTurning, stateFiring, CanSwitchFromAnyToFiring);
      _internalStateMachine = stateMachineBuilder.GetStateMachine();
    }

    #region States

    #region Firing State

    private void FiringStateBegin()
    {
      // A chain whose direction is inactive is not fired and stays ready, so it never holds up the
      // switch to Turning.
      for (int i = 0; i < 4; ++i)
      {
        if (_fireDirections.DirectionIsActive(FacingDirection, i))
          _chains[i].Fire();
      }

      // Play starts the source's assigned clip, which FiringStateEnd stops on leaving Firing.
      _audioSource.PlayOneShot(FireClip);
      _audioSource.Play();
    }

    private void FiringStateUpdate()
    {
    }

    private void FiringStateEnd()
    {
      _audioSource.Stop();
    }

    #endregion

    #region Turning State

    private void TurningStateBegin()
    {
      // Clearing the flag blocks the return to Firing until the turn signal fires.
      _internalStateData.TowerIsReadyToFire = false;
      _turnSignal.Reset(true);

      // The tower turns once, on entering the state.
      Turn();
    }

    private void TurningStateUpdate()
    {
      if (_turnSignal.Check())
      {
        _internalStateData.TowerIsReadyToFire = true;
      }
    }

    #endregion

    private class InternalStateData
    {
      public bool TowerIsReadyToFire { get; set; }
    }

    private bool CanSwitchFromAnyToFiring()
    {
      // Also the Entry guard; TowerIsReadyToFire starts true, so the first shot waits only on
      // destruction not being in progress.
      return _internalStateData.TowerIsReadyToFire && !_towerLifeManager.DestructionInProgress;
    }

    private bool CanSwtichFromFiringToTurning()
    {
      // Leaves Firing only after every chain, fired or not, reports ready, meaning the fired
      // chains have returned to zero length.
      return AllChainsReadyToFire() && !_towerLifeManager.DestructionInProgress;
    }

    private bool AllChainsReadyToFire()
    {
      bool areReadyToFire = true;
      // Expects exactly four chains, at indexes 0 to 3.
      for (int i = 0; i < 4; ++i)
      {
        areReadyToFire &= _chains[i].IsReadyToFire;
      }
      return areReadyToFire;
    }

    private void Turn()
    {
      if (RotationDirection == 0) return;

      _rotatingTowerAnimator.Turn(RotationDirection);
      // Sprite and FacingDirection are turned together, keeping them in step.
      FacingDirection.ChangeBy(RotationDirection*2);
    }

    #endregion

    private void InitializeGroupingProperties()
    {
      GroupingProperties = new GroupingProperties();
      GroupingProperties.Add(new SolidGroupingProperty());
    }

    private void InitializeTriggeredGameObjectHandlerBehavior()
    {
      // Admits only objects whose grouping properties carry an
      // ExplosionProjectileGroupingProperty; objects with no owner or no properties are dropped.
      TriggeredGameObjectHandler triggeredGameObjectHandler =
        TriggeredGameObjectHandlerFactory.Create(
          updateOnPositionChangeOnly: false,
          filter:
            delegate(ITriggeredGameObject tgo)
            {
              IGroupingPropertiesOwner gpo = tgo.AsGroupingPropertiesOwner();
              return gpo != null && gpo.GroupingProperties != null &&
                     gpo.GroupingProperties.Has<ExplosionProjectileGroupingProperty>();
            });
      triggeredGameObjectHandler.GameObjectAdded += TriggeredGameObjectHandler_GameObjectAddedOrUpdated;
      triggeredGameObjectHandler.GameObjectUpdated += TriggeredGameObjectHandler_GameObjectAddedOrUpdated;
      _triggeredGameObjectHandlerBehavior = gameObject.AddComponent<TriggeredGameObjectHandlerBehavior>();
      _triggeredGameObjectHandlerBehavior.Setup(triggeredGameObjectHandler, CollisionDetectionDeltaTime);
    }

    private void CreateChains()
    {
      _chains = new StripedProjectiles<ChainBehavior>();
    }

    private void InitializeChains()
    {
      // Passed by ref: the value InitializeProjectiles leaves in it is given to every chain for
      // its between-tick interpolation.
      float internalUpdateDeltaTime = ChainBehavior.InternalUpdateDeltaTime;

      _chains.InitializeProjectiles(
        "Chain", Position, SyncUpdater, SetupChainBehavior,
        ref internalUpdateDeltaTime);

      for (int i = 0; i < _chains.Projectiles.Length; i++)
      {
        _chains.Projectiles[i].SnappedToResolutionInternalUpdateDeltaTime = internalUpdateDeltaTime;
      }
    }

    private void SetupChainBehavior(ChainBehavior chainBehavior, Vector2 position, IFacingDirection facingDirection)
    {
      // The tower passes itself as the upgradable producer, so each chain registers a damage
      // provider with this tower's Level when the chain starts.
      chainBehavior.Setup(position, facingDirection, ChainMaterial, ChainTextureSliceInfo, this, ChainAudioObjectPrefab);
    }


    private void SetObjectName()
    {
      _name = RotatingTowerNameFormatter.Format("wood_tower", FireDirectionMode);
    }

    #region Overrides of BoardObjectBehavior

    public override void InitializeAfterInstantiate(HarmonicTowerBoardObjectDescriptor initializationData)
    {
      base.InitializeAfterInstantiate(initializationData);

      // The FireDirectionMode setter also refreshes _name.
      FirstShootDelay = initializationData.Delay;
      ShootInactivityTime = initializationData.InactivityTime;
      RotationDirection = initializationData.RotationDirection;
      FireDirectionMode = initializationData.FireDirectionMode;
      Guid = initializationData.Guid;
      Level = initializationData.Level;
    }

    #region IBoardObject

    public override string Name
    {
      get { return _name; }
    }

    #endregion

    #region ITypedBoardObject

    public override BoardObjectTypeId TypeId
    {
      get { return BoardObjectTypeId.TowerHarmonic; }
    }

    #endregion

    #region ITransformOwner

    public override void Reload()
    {
      base.Reload();
      // Re-applies FacingDirection to the sprite after the base reload.
      _rotatingTowerAnimator.SetDirection(FacingDirection);
    }

    #endregion

    #endregion

    #region ICollapsibleTower

    public bool CanCollapse()
    {
      // Collapse is allowed only while every chain is retracted and ready.
      return AllChainsReadyToFire();
    }

    #endregion

    #region Implementation of IUpgradableObject

    public string Guid { get; set; }

    public int Level { get; set; }

    #endregion
  }
}
