/*
 * Creates and sizes the object pools for the effects and projectiles a board needs. Awake
 * publishes the instance as Current. Start destroys any existing pools and adds one pool per
 * assigned prefab, skipping unassigned ones. SetupPools then sizes each pool from per-type object
 * counts, and OnDestroy clears Current and destroys all pools. SetupPools configures only pools
 * that Pools.Instance.Get returns, so it needs to run after Start has added them.
 */
using Passage.Assets.Scripts.ObjectPooling;
using UnityEngine;

namespace Passage.Assets.Scripts.PassageBoard
{
    /// <summary>
    /// A container of pools of commonly used game objects. 
    /// </summary>
    public class PoolFeedBehavior : MonoBehaviour
    {
        #region Property Members

        public static PoolFeedBehavior Current { get; private set; }
        
        public GameObject FireballPrefab;
        public GameObject ShurikenPrefab;
        public GameObject ShurikenLoadingPrefab;
        public GameObject ProjectileHitPrefab;
        public GameObject BarrelExplosionFxPrefab;
        public GameObject BarrelUpwardExplosionFxPrefab;
        public GameObject CollectMoneyFxPrefab;
        public GameObject CollectKeyFxPrefab;
        public GameObject CollectShurikenFxPrefab;
        public GameObject BatCloudFxPrefab;
        public GameObject WoodCrushFxPrefab;
        public GameObject DebrisPrefab;
        public GameObject RespawnAuraFxPrefab;
        public GameObject UpgradeAuraFxPrefab;
        public GameObject CannonTowerInFireFxPrefab;
        public GameObject LightningTowerInFireFxPrefab;
        public GameObject ChainTowerInFireFxPrefab;
        public GameObject BarrelInFireFxPrefab;
        public GameObject CrateInFireFxPrefab;
        public GameObject TowerCollapseFxPrefab;
        public GameObject PlayerTrailFxPrefab;
        public GameObject WatchmanTrailFxPrefab;
        public GameObject GoblinTrailFxPrefab;
        public GameObject GhostTrailFxPrefab;
        public GameObject WallmanTrailFxPrefab;

        #endregion

        #region Data Members

        /// <summary>
        /// Counts of board objects indexed by (int)BoardObjectTypeId. The array must be long enough
        /// for every id read below, or an IndexOutOfRangeException is thrown. SetupPools sets it,
        /// and only the setup helpers read it.
        /// </summary>
        private int[] _boardObjectCounterByTypeId;

        #endregion

        #region Unity Messages

        /// <summary>
        /// Awake this instance.
        /// </summary>
        private void Awake()
        {
            Current = this;
        }

        /// <summary>
        /// Start this instance.
        /// </summary>
        private void Start()
        {
            // Clearing first drops pools left from an earlier board before this board's prefabs
            // are registered.
            Pools.Instance.DestroyAll();

            AddPoolIfPrefabExists(FireballPrefab);
            AddPoolIfPrefabExists(ShurikenPrefab);
            AddPoolIfPrefabExists(ShurikenLoadingPrefab);
            AddPoolIfPrefabExists(ProjectileHitPrefab);
            AddPoolIfPrefabExists(BarrelExplosionFxPrefab);
            AddPoolIfPrefabExists(BarrelUpwardExplosionFxPrefab);
            AddPoolIfPrefabExists(CollectMoneyFxPrefab);
            AddPoolIfPrefabExists(CollectKeyFxPrefab);
            AddPoolIfPrefabExists(CollectShurikenFxPrefab);
            AddPoolIfPrefabExists(BatCloudFxPrefab);
            AddPoolIfPrefabExists(WoodCrushFxPrefab);
            AddPoolIfPrefabExists(DebrisPrefab);
            AddPoolIfPrefabExists(RespawnAuraFxPrefab);
            AddPoolIfPrefabExists(UpgradeAuraFxPrefab);
            AddPoolIfPrefabExists(CannonTowerInFireFxPrefab);
            AddPoolIfPrefabExists(LightningTowerInFireFxPrefab);
            AddPoolIfPrefabExists(ChainTowerInFireFxPrefab);
            AddPoolIfPrefabExists(BarrelInFireFxPrefab);
            AddPoolIfPrefabExists(CrateInFireFxPrefab);
            AddPoolIfPrefabExists(TowerCollapseFxPrefab);
            AddPoolIfPrefabExists(PlayerTrailFxPrefab);
            AddPoolIfPrefabExists(WatchmanTrailFxPrefab);
            AddPoolIfPrefabExists(GoblinTrailFxPrefab);
            AddPoolIfPrefabExists(GhostTrailFxPrefab);
            AddPoolIfPrefabExists(WallmanTrailFxPrefab);
        }

        private void AddPoolIfPrefabExists(GameObject prefab)
        {
            if (prefab == null)
            {
                // An unassigned prefab gets no pool, so its setup call later finds none and does
                // nothing.
                return;
            }

            Pools.Instance.Add(prefab);
        }

        private void OnDestroy()
        {
            Current = null;
            // The pools live in the global Pools.Instance, so without this they would outlast this
            // behavior.
            Pools.Instance.DestroyAll();
        }

        #endregion

        #region Public APIs

        /// <summary>
        /// Sizes every pool from the given counts. Calling it again runs Setup on each pool once
        /// more with the new counts.
        /// </summary>
        public void SetupPools(int[] boardObjectCounterByTypeId)
        {
            _boardObjectCounterByTypeId = boardObjectCounterByTypeId;

            SetupFireballPool();
            SetupShurikenPool();
            SetupShurikenLoadingPool();
            SetupProjectileHitPool();
            SetupBarrelExplosionFxPool();
            SetupBarrelUpwardExplosionFxPool();
            SetupCollectMoneyFxPool();
            SetupCollectKeyFxPool();
            SetupCollectShurikenFxPool();
            SetupBatCloudFxPool();
            SetupWoodCrushFxPool();
            SetupDebrisPool();
            SetupRespawnAuraFxPool();
            SetupUpgradeAuraFxPool();
            SetupCannonTowerInFireFxPool();
            SetupLightningTowerInFireFxPool();
            SetupChainTowerInFireFxPool();
            SetupBarrelInFireFxPool();
            SetupCrateInFireFxPool();
            SetupTowerCollapseFxPool();
            SetupPlayerTrailFxPool();
            SetupWatchmanTrailFxPool();
            SetupGoblinTrailFxPool();
            SetupGhostTrailFxPool();
            SetupWallmanTrailFxPool();
        }

        private void SetupFireballPool()
        {
            int counter = _boardObjectCounterByTypeId[(int)BoardObjectTypeId.TowerCannon];
            // Two fireballs per cannon tower are created up front: 3 towers give an initial size
            // of 6 and a max size of 0.
            SetupPool(FireballPrefab, counter * 2, 0);
        }

        private void SetupShurikenPool()
        {
            int counter = _boardObjectCounterByTypeId[(int) BoardObjectTypeId.MagicPotion];
            // The initial size is fixed at 2, and the max is the potion count but at least 2, so 0
            // potions give 2 and 5 give 5.
            SetupPool(ShurikenPrefab, 2, Mathf.Max(2, counter));
        }

        private void SetupShurikenLoadingPool()
        {
            SetupPool(ShurikenLoadingPrefab, 1, 1);
        }

        private void SetupProjectileHitPool()
        {
            int cannonTowerTypeNumber = _boardObjectCounterByTypeId[(int)BoardObjectTypeId.TowerCannon];
            int ninjaStarTypeCounter = _boardObjectCounterByTypeId[(int)BoardObjectTypeId.MagicPotion];
            
            // One hit effect per cannon tower and per potion: 3 towers and 2 potions give an
            // initial size of 5 and a max of 0.
            SetupPool(ProjectileHitPrefab, cannonTowerTypeNumber + ninjaStarTypeCounter, 0);
        }

        private void SetupBarrelExplosionFxPool()
        {
            int counter = _boardObjectCounterByTypeId[(int)BoardObjectTypeId.Barrel];

            // Float division, then rounding up: 6 barrels give CeilToInt(2.4) = 3 initially with a
            // max of 6; 0 barrels give 0 and 0.
            SetupPool(BarrelExplosionFxPrefab, Mathf.CeilToInt(counter / 2.5f), counter);
        }

        private void SetupBarrelUpwardExplosionFxPool()
        {
            int counter = _boardObjectCounterByTypeId[(int)BoardObjectTypeId.Barrel];

            SetupPool(BarrelUpwardExplosionFxPrefab, Mathf.CeilToInt(counter / 2.5f), counter);
        }
      
        private void SetupCollectMoneyFxPool()
        {
            int counter = _boardObjectCounterByTypeId[(int)BoardObjectTypeId.Coins];

            // 25 coin objects give CeilToInt(2.5) = 3 initially with a max of 25; any count from 1
            // to 10 gives 1.
            SetupPool(CollectMoneyFxPrefab, Mathf.CeilToInt(counter / 10f), counter);
        }

        private void SetupCollectKeyFxPool()
        {
            int keyCounter = _boardObjectCounterByTypeId[(int)BoardObjectTypeId.Key];
            int secretPortalKeyCounter = _boardObjectCounterByTypeId[(int)BoardObjectTypeId.PortalKey];

            // Keys and portal keys share one effect pool, with an initial size of 1 and a max of
            // their sum.
            SetupPool(CollectKeyFxPrefab, 1, keyCounter + secretPortalKeyCounter);
        }

        private void SetupCollectShurikenFxPool()
        {
            int counter = _boardObjectCounterByTypeId[(int)BoardObjectTypeId.MagicPotion];

            // Uses the same one-in-ten ratio as coins, based on the potion count.
            SetupPool(CollectShurikenFxPrefab, Mathf.CeilToInt(counter / 10f), counter);
        }

        private void SetupBatCloudFxPool()
        {
            SetupPool(BatCloudFxPrefab, 1, 1);
        }
        
        private void SetupWoodCrushFxPool()
        {
            int crateNum = _boardObjectCounterByTypeId[(int)BoardObjectTypeId.Crate];
            int barrelNum = _boardObjectCounterByTypeId[(int)BoardObjectTypeId.Barrel];
            int chainTower2Num = _boardObjectCounterByTypeId[(int)BoardObjectTypeId.TowerHarmonic];
            int sum = crateNum + barrelNum + chainTower2Num;

            // Crates, barrels and harmonic towers share this pool; a sum of 12 gives
            // CeilToInt(1.2) = 2 initially, with a max of 12.
            SetupPool(WoodCrushFxPrefab, Mathf.CeilToInt(sum / 10f), sum);
        }
        
        private void SetupDebrisPool()
        {
            int cannonTowerNum = _boardObjectCounterByTypeId[(int)BoardObjectTypeId.TowerCannon];
            int chainTower2Num = _boardObjectCounterByTypeId[(int)BoardObjectTypeId.TowerHarmonic];
            int laserTowerNum = _boardObjectCounterByTypeId[(int)BoardObjectTypeId.TowerLaser];
            int watchmanNum = _boardObjectCounterByTypeId[(int)BoardObjectTypeId.Watchman];
            int goblinNum = _boardObjectCounterByTypeId[(int)BoardObjectTypeId.Goblin];
            int wallmanNum = _boardObjectCounterByTypeId[(int)BoardObjectTypeId.Wallman];
            int barrelNum = _boardObjectCounterByTypeId[(int)BoardObjectTypeId.Barrel];
            int crateNum = _boardObjectCounterByTypeId[(int)BoardObjectTypeId.Crate];
            int playerNum = _boardObjectCounterByTypeId[(int)BoardObjectTypeId.Player];
            int sum = cannonTowerNum
                      + chainTower2Num
                      + laserTowerNum
                      + watchmanNum
                      + goblinNum
                      + wallmanNum
                      + barrelNum
                      + crateNum
                      + playerNum;

            // The nine counted types share this pool; a sum of 10 gives CeilToInt(3.33) = 4
            // initially, with a max of 10.
            SetupPool(DebrisPrefab, Mathf.CeilToInt(sum / 3f), sum);
        }
        
        private void SetupRespawnAuraFxPool()
        {
            SetupPool(RespawnAuraFxPrefab, 1, 1);
        }

        private void SetupUpgradeAuraFxPool()
        {
            int cannonTowerNum = _boardObjectCounterByTypeId[(int)BoardObjectTypeId.TowerCannon];
            int chainTower2Num = _boardObjectCounterByTypeId[(int)BoardObjectTypeId.TowerHarmonic];
            int laserTowerNum = _boardObjectCounterByTypeId[(int)BoardObjectTypeId.TowerLaser];
            int watchmanNum = _boardObjectCounterByTypeId[(int)BoardObjectTypeId.Watchman];
            int goblinNum = _boardObjectCounterByTypeId[(int)BoardObjectTypeId.Goblin];
            int wallmanNum = _boardObjectCounterByTypeId[(int)BoardObjectTypeId.Wallman];
            int barrelNum = _boardObjectCounterByTypeId[(int)BoardObjectTypeId.Barrel];
            int trapNum = _boardObjectCounterByTypeId[(int)BoardObjectTypeId.Trap];
            int rotatingTowerNum = _boardObjectCounterByTypeId[(int)BoardObjectTypeId.TowerRotating];
            int spikesNum = _boardObjectCounterByTypeId[(int)BoardObjectTypeId.Spikes];

            int sum = cannonTowerNum
                      + chainTower2Num
                      + laserTowerNum
                      + watchmanNum
                      + goblinNum
                      + wallmanNum
                      + barrelNum
                      + trapNum
                      + rotatingTowerNum
                      + spikesNum;

            // Ten counted types each get an aura created up front, with a max size of 0.
            SetupPool(UpgradeAuraFxPrefab, sum, 0);
        }

        /// <summary>
        /// This method and the next four use the same half-rounded-up rule, each for its own type.
        /// </summary>
        private void SetupCannonTowerInFireFxPool()
        {
            int counter = _boardObjectCounterByTypeId[(int)BoardObjectTypeId.TowerCannon];

            // 5 cannon towers give CeilToInt(2.5) = 3 initially, with a max of 5.
            SetupPool(
                CannonTowerInFireFxPrefab,
                Mathf.CeilToInt(counter / 2f),
                counter);
        }

        private void SetupLightningTowerInFireFxPool()
        {
            int counter = _boardObjectCounterByTypeId[(int)BoardObjectTypeId.TowerLaser];

            SetupPool(
                LightningTowerInFireFxPrefab,
                Mathf.CeilToInt(counter / 2f),
                counter);
        }

        private void SetupChainTowerInFireFxPool()
        {
            int counter = _boardObjectCounterByTypeId[(int)BoardObjectTypeId.TowerHarmonic];

            SetupPool(
                ChainTowerInFireFxPrefab,
                Mathf.CeilToInt(counter / 2f),
                counter);
        }

        private void SetupBarrelInFireFxPool()
        {
            int counter = _boardObjectCounterByTypeId[(int)BoardObjectTypeId.Barrel];

            SetupPool(
                BarrelInFireFxPrefab,
                Mathf.CeilToInt(counter / 2f),
                counter);
        }

        private void SetupCrateInFireFxPool()
        {
            int counter = _boardObjectCounterByTypeId[(int)BoardObjectTypeId.Crate];

            SetupPool(
                CrateInFireFxPrefab,
                Mathf.CeilToInt(counter / 2f),
                counter);
        }

        private void SetupTowerCollapseFxPool()
        {
            int cannonTowerCounter = _boardObjectCounterByTypeId[(int)BoardObjectTypeId.TowerCannon];
            int chainTower2 = _boardObjectCounterByTypeId[(int)BoardObjectTypeId.TowerHarmonic];
            int lightningTower = _boardObjectCounterByTypeId[(int)BoardObjectTypeId.TowerLaser];
            int counter = cannonTowerCounter + chainTower2 + lightningTower;

            // Shared by the three tower types; 7 towers give CeilToInt(2.33) = 3 initially, with a
            // max of 7.
            SetupPool(
                TowerCollapseFxPrefab,
                Mathf.CeilToInt(counter / 3f),
                counter);
        }

        private void SetupPlayerTrailFxPool()
        {
            // Initial and max size of 1, as for the shuriken loading, bat cloud and respawn aura
            // pools.
            SetupPool(PlayerTrailFxPrefab, 1, 1);
        }

        private void SetupWatchmanTrailFxPool()
        {
            int counter = _boardObjectCounterByTypeId[(int)BoardObjectTypeId.Watchman];

            // One trail per watchman, both initially and as the max; the goblin, ghost and wallman
            // trail pools below follow the same rule for their own types.
            SetupPool(WatchmanTrailFxPrefab, counter, counter);
        }

        private void SetupGoblinTrailFxPool()
        {
            int counter = _boardObjectCounterByTypeId[(int)BoardObjectTypeId.Goblin];

            SetupPool(GoblinTrailFxPrefab, counter, counter);
        }

        private void SetupGhostTrailFxPool()
        {
            int counter = _boardObjectCounterByTypeId[(int)BoardObjectTypeId.Ghost];

            SetupPool(GhostTrailFxPrefab, counter, counter);
        }

        private void SetupWallmanTrailFxPool()
        {
            int counter = _boardObjectCounterByTypeId[(int) BoardObjectTypeId.Wallman];

            SetupPool(WallmanTrailFxPrefab, counter, counter);
        }
        
        private void SetupPool(GameObject prefab, int initialSize, int maxSize)
        {
            // In edit mode every pool's max size is forced to 0 whatever the counts, while the
            // initial size is kept.
            if (BoardOperationInfo.Instance.BoardOperationMode == BoardOperationMode.Edit)
            {
                maxSize = 0;
            }

            var pool = Pools.Instance.Get(prefab);
            // Prefabs without a pool, such as unassigned ones, are skipped, and the third Setup
            // argument is always null from here.
            if (pool != null)
            {
                pool.Setup(initialSize, maxSize, null);
            }
        }

        #endregion
    }
}
