using Passage.Assets.Scripts.ObjectPooling;
using Passage.Assets.Scripts.PassageBoard.Fx;
using Passage.Assets.Scripts.PassageBoard.SyncUpdating;
using UnityEngine;

namespace Passage.Assets.Scripts.PassageBoard.BoardObjects.Towers
{
    /// <summary>
    /// The TowerLifeManager class deals with all the tower logic related to the destruction and collapsing
    /// of towers.
    /// </summary>
    public class TowerLifeManager
    {
        /// <summary>
        /// Defines the number of seconds between two update checks, when the tower has been
        /// destroyed, but is unable to collapse yet.
        /// </summary>
        private const float CheckForCanCollapseInterval = 0.201f;

        /// <summary>
        /// Defines the number of seconds, that a tower stays in a destroyed state - before finally collapsing.
        /// </summary>
        private const float CollapseDelay = 2.201f;

        /// <summary>
        /// Defines the number of seconds, needed to shake the tower, when a collapse is in sight.
        /// </summary>
        private const float CollapseShakeTime = 0.001f;

        /// <summary>
        /// Defines the number of seconds needed for displaying the collapse fx.
        /// </summary>
        private const float CollapseFxTime = 0.201f;

        /// <summary>
        /// Defines the number of seconds needed for the tower to collapse - to be in a collapsed state.
        /// </summary>
        private const float CollapseTime = 0.601f;

        /// <summary>
        /// If true, means that something destroyed the tower, but that its still standing. This will cause
        /// the tower to collapse in the future - after a CollapseDelay.
        /// </summary>
        private bool _destructionInProgress;

        /// <summary>
        /// If true, means that the tower is in the process of collapsing.
        /// </summary>
        private bool _collapsingInProgress;

        /// <summary>
        /// The sync time stamp at which the destruction process began.
        /// </summary>
        private float _destructionBeginTimestamp;

        /// <summary>
        /// Each of these is registered once with its own delay, so the shake, fx and removal fire
        /// in that order.
        /// </summary>
        private OneTimeSyncUpdatable _collapseShakeUpdatable;
        private OneTimeSyncUpdatable _collapseFxUpdatable;
        private OneTimeSyncUpdatable _collapseUpdatable;

        private ObjectInFireConfiguredFxBehavior _fireFx;

        public TowerLifeManager(ITowerLifeManagable tower, GameObject fireFxPrefab)
        {
            Tower = tower;
            Transform = tower.Transform;
            Position = tower.Position;
            SyncUpdater = tower.SyncUpdater;
            FireFxPrefab = fireFxPrefab;

            // Checked on every interval for good; a repetition count of 0 sets no limit.
            var syncUpdatable = new SyncUpdatable(CheckForCanCollapse, 0);
            SyncUpdater.Register(syncUpdatable, CheckForCanCollapseInterval);

            _collapseShakeUpdatable = new OneTimeSyncUpdatable("TowerCollapseShake", CollapseShake, null);
            _collapseFxUpdatable = new OneTimeSyncUpdatable("TowerCollapseFx", CollapseFx, null);
            _collapseUpdatable = new OneTimeSyncUpdatable("TowerCollapse", Collapse, null);
        }

        private ITowerLifeManagable Tower { get; set; }
        private Transform Transform { get; set; }
        private Vector3 Position { get; set; }
        private SyncUpdater SyncUpdater { get; set; }
        private GameObject FireFxPrefab { get; set; }

        /// <summary>
        /// If true, means that something destroyed the tower, but that its still standing. This will cause
        /// the tower to collapse in the future - after a CollapseDelay.
        /// </summary>
        public bool DestructionInProgress
        {
            get => _destructionInProgress;
        }

        public void HandleNearbyExplosion()
        {
            // Repeated blasts neither restart the delay nor spawn a second fire effect.
            if (_destructionInProgress) return;

            _destructionInProgress = true;
            _destructionBeginTimestamp = SyncUpdater.SyncTime;

            // The fire effect is optional; with no pool feed or prefab the tower still collapses,
            // just without flames.
            if (PoolFeedBehavior.Current != null && FireFxPrefab != null)
                _fireFx = Pools.Instance.Get(FireFxPrefab).Retrieve<ObjectInFireConfiguredFxBehavior>(Position);
        }

        /// <summary>
        /// Polled every 0.201 s; the collapse is put off while Tower.CanCollapse() is false, and
        /// the flag below makes it start at most once.
        /// </summary>
        private void CheckForCanCollapse(SyncUpdateInfo sui)
        {
            if (!DestructionInProgress) return;
            if (_collapsingInProgress) return;

            if (!Tower.CanCollapse()) return;

            _collapsingInProgress = true;

            var passedSeconds = SyncUpdater.SyncTime - _destructionBeginTimestamp;

            // Time already spent waiting counts toward the delay: 1.5 s after the blast only 0.701
            // s remains, and after more than 2.201 s none does.
            var collapseDelayTimeRemaining = Mathf.Clamp(CollapseDelay - passedSeconds, 0, CollapseDelay);

            // All three steps share the remaining delay, so with 0.701 s left they fire at about
            // 0.702, 0.902 and 1.302 s.
            SyncUpdater.Register(_collapseShakeUpdatable, SyncUpdater.ResolutionDeltaTime,
                CollapseShakeTime + collapseDelayTimeRemaining);

            SyncUpdater.Register(_collapseFxUpdatable, SyncUpdater.ResolutionDeltaTime,
                CollapseFxTime + collapseDelayTimeRemaining);

            SyncUpdater.Register(_collapseUpdatable, SyncUpdater.ResolutionDeltaTime,
                CollapseTime + collapseDelayTimeRemaining);
        }

        private void CollapseShake()
        {
            ShockwaveEventAggregator.RaiseShockwaveEmitted(Shockwave.TowerCollapse.At(Position));
        }

        private void CollapseFx()
        {
            Pools.Instance.Get(PoolFeedBehavior.Current.TowerCollapseFxPrefab).Retrieve(Position);
        }

        private void Collapse()
        {
            if (_fireFx != null)
                _fireFx.Stop();

            // Debris is placed using the tower's transform before the board object is destroyed.
            DebrisBehavior.Put(PoolFeedBehavior.Current.DebrisPrefab, Transform, Tower.TypeId);

            Destroy();
        }

        private void Destroy()
        {
            // Listeners are notified first, while the tower's GameObject still exists.
            GameObjectsLifeCycleEventAggregator.NotifyLifeEnded(Tower.Behavior.gameObject,
                LifeEndedReason.Destroyed, $"Tower {Tower.Behavior.gameObject.name} destroyed.");
            
            Tower.DestroyBoardObject();

            // Unregistering stops further sync updates for this tower.
            SyncUpdater.Unregister(Tower);
        }
    }
}
