/*
 * Builds a level's board from a LevelDefinitionV1: floor and walls through sibling
 * FloorBuilderBehavior and WallBuilderBehavior components, board objects through a spawner
 * component, and an optional Matrix that indexes objects by cell. Start must run first to wire the
 * components and the spawner callback. Build creates floor, walls and objects, while Rebuild keeps
 * floor and walls and only destroys and respawns board objects. Every spawn goes through
 * RegisterSpawnedBoardObject, which counts objects per type for pool setup, tracks them for later
 * destruction and feeds readiness tracking, and the sync updater is enabled once all of them
 * report ready.
 */
namespace Passage.Assets.Scripts.PassageBoard.BoardBuilding

{
    using Passage.Assets.Scripts.PassageBoard.BoardObjects;
    using Passage.Assets.Scripts.PassageBoard.BoardObjects.Fields;
    using Passage.Assets.Scripts.PassageBoard.CameraWork;
    using Passage.Assets.Scripts.PassageBoard.LevelManagement.Model;
    using Passage.Assets.Scripts.PassageBoard.Readiness;
    using Passage.Assets.Scripts.PassageBoard.Wall.TileModel;

    using System.Collections.Generic;
    using System.Linq;

    using UnityEngine;
    // ReSharper disable InconsistentNaming
    // ReSharper disable CheckNamespace
    // ReSharper disable UnusedMethodReturnValue.Local
    // ReSharper disable PossibleNullReferenceException
    // ReSharper disable ArrangeAccessorOwnerBody
    // ReSharper disable PossibleMultipleEnumeration
    public class BoardBuilderBehavior : MonoBehaviour
    {
        /// <summary>
        /// GameObjects spawned in the latest build; ClearBoardObjects destroys them, and
        /// BuildBoardObjects empties the list before the next spawn.
        /// </summary>
        private List<GameObject> _instantiatedGameObjects;

        /// <summary>
        /// Spawned objects handed to the readiness guard, which gates enabling the sync updater.
        /// </summary>
        private List<IReady> _instantiatedReadies;
        private PoolFeedBehavior _poolFeedBehavior;

        private FloorBuilderBehavior _floorBuilderBehavior;

        private WallBuilderBehavior _wallBuilderBehavior;
        private BoardBuilderGameObjectSpawnerBehavior _spawnerBehavior;

        /// <summary>
        /// Per-type spawn counts indexed by (int)TypeId and sized 36 in BuildBoardObjects, so every
        /// TypeId value must be 0 to 35.
        /// </summary>
        private int[] _boardObjectCounterByTypeId;

        public BoardBuilderGameObjectSpawnerBehavior SpawnerBehavior
        {
            get
            {
                return _spawnerBehavior;
            }
        }

        /// <summary>
        /// Optional cell index; the methods that use it return early or skip their matrix step when
        /// it is null.
        /// </summary>
        public IBoardMatrix<IBoardObjectSet> Matrix { get; set; }

        public PlayerBoardObjectBehavior PlayerBoardObjectBehavior
        {
            // Reads the static current player, not an object tracked by this builder.
            get { return PlayerBoardObjectBehavior.Current; }
        }

        /// <summary>
        /// The pool, floor, wall and spawner components must sit on the same GameObject. Spawns
        /// reach this builder only after Start has set the spawner's callback.
        /// </summary>
        private void Start()
        {
            _poolFeedBehavior = GetComponent<PoolFeedBehavior>();
            _floorBuilderBehavior = GetComponent<FloorBuilderBehavior>();
            _wallBuilderBehavior = GetComponent<WallBuilderBehavior>();
            _instantiatedGameObjects = new List<GameObject>();
            _instantiatedReadies = new List<IReady>();

            _spawnerBehavior = GetComponent<BoardBuilderGameObjectSpawnerBehavior>();
            _spawnerBehavior.Spawner = new BoardBuilderObjectSpawner(RegisterSpawnedBoardObject);
        }

        private void Update()
        {
        }

        /// <summary>
        /// The mode is set first because BuildBoardObjects reads
        /// BoardOperationInfo.Instance.BoardOperationMode. Camera mode is applied after the
        /// objects, including the player, exist.
        /// </summary>
        public void Rebuild(LevelInfo level, BoardOperationMode newBoardOperationMode, bool cameraFollowsPlayer)
        {
            SetBoardOperationMode(newBoardOperationMode);

            Rebuild(level);

            SetCameraFollowingMode(newBoardOperationMode, cameraFollowsPlayer);
        }

        public void Build(LevelInfo level, BoardOperationMode newBoardOperationMode, bool cameraFollowsPlayer)
        {
            SetBoardOperationMode(newBoardOperationMode);

            BuildAll(level.LevelDefinition);

            SetCameraFollowingMode(newBoardOperationMode, cameraFollowsPlayer);
        }

        /// <summary>
        /// Respawns board objects only; floor, walls and PassageBoardInfo.Current are left as they
        /// were.
        /// </summary>
        private void Rebuild(LevelInfo level)
        {
            // Unity defers Destroy until after the current update, so the old objects may still
            // exist while the new ones are spawned.
            ClearBoardObjects();

            InitializeMatrix(level.LevelDefinition);
            PlaceSlimFieldBoardObjects(level.LevelDefinition.FieldLevelObjects);

            BuildBoardObjects(level.LevelDefinition);
            RaiseBoardBuildDone();
        }

        public void ClearAll()
        {
            ClearFloorAndWalls();
            ClearBoardObjects();
        }

        public void ClearFloorAndWalls()
        {
            ClearFloor();
            ClearWalls();
        }

        private void ClearFloor()
        {
            _floorBuilderBehavior.RemoveAllField();
        }

        private void ClearWalls()
        {
            _wallBuilderBehavior.Clear();
        }

        private void ClearBoardObjects()
        {
            foreach (var boardObject in _instantiatedGameObjects)
            {
                Destroy(boardObject);
            }
        }

        private void BuildAll(LevelDefinitionV1 levelDefinition)
        {
            // Only a full build starts a fresh PassageBoardInfo.
            PassageBoardInfo.Current = new PassageBoardInfo();

            // The matrix is filled before spawning because RegisterSpawnedBoardObject adds each
            // object to the set that InitializeMatrix created for its cell.
            InitializeMatrix(levelDefinition);
            PlaceSlimFieldBoardObjects(levelDefinition.FieldLevelObjects);

            BuildFloorAndWalls(levelDefinition);
            BuildBoardObjects(levelDefinition);

            RaiseBoardBuildDone();
        }

        private void BuildFloorAndWalls(LevelDefinitionV1 levelDefinition)
        {
            BuildFloor(levelDefinition);
            BuildWalls(levelDefinition);
        }

        private void BuildFloor(LevelDefinitionV1 levelDefinition)
        {
            _floorBuilderBehavior.Build(levelDefinition.FieldLevelObjects);
        }

        private void BuildWalls(LevelDefinitionV1 levelDefinition)
        {
            _wallBuilderBehavior.Build(levelDefinition.FieldLevelObjects);
        }

        private void BuildBoardObjects(LevelDefinitionV1 levelDefinition)
        {
            // The updater is reset before spawning and is enabled again only in the readiness
            // callback below.
            SyncUpdaterProvider.ResetSyncUpdater();

            _instantiatedGameObjects.Clear();
            _instantiatedReadies.Clear();

            if (BoardOperationInfo.Instance.BoardOperationMode == BoardOperationMode.Edit)
            {
                // In Edit mode, upgrade info is loaded before any object is spawned.
                OfflineLevelFinishUpgradeController.Instance.LoadUpgradeObjectInfo();
            }

            // A fresh counter per build means pool sizes reflect only this level's objects.
            _boardObjectCounterByTypeId = new int[36];

            // Call order fixes the order in which objects enter the tracking lists and matrix
            // sets; the exit call also receives the number of key objects in the definition.
            _spawnerBehavior.PlaceSpikesBoardObjects(levelDefinition.SpikesLevelObjects);
            _spawnerBehavior.PlaceTrapBoardObjects(levelDefinition.TrapLevelObjects);
            _spawnerBehavior.PlaceSinglePassBoardObjects(levelDefinition.SinglePassLevelObjects);
            _spawnerBehavior.PlaceTriggeredPassBoardObjects(levelDefinition.TriggeredPassLevelObjects);
            _spawnerBehavior.PlaceAcidBoardObjects(levelDefinition.AcidLevelObjects);
            _spawnerBehavior.PlaceIceBoardObjects(levelDefinition.IceLevelObjects);
            _spawnerBehavior.PlaceSwampBoardObjects(levelDefinition.SwampLevelObjects);
            _spawnerBehavior.PlaceCannonTowerBoardObjects(levelDefinition.CannonTowerLevelObjects);
            _spawnerBehavior.PlaceLaserTowerBoardObjects(levelDefinition.LaserTowerLevelObjects);
            _spawnerBehavior.PlaceHarmonicTowerBoardObjects(levelDefinition.HarmonicTowerLevelObjects);
            _spawnerBehavior.PlaceKeyBoardObjects(levelDefinition.KeyLevelObjects);
            _spawnerBehavior.PlaceCrateBoardObjects(levelDefinition.CrateLevelObjects);
            _spawnerBehavior.PlaceBarrelBoardObjects(levelDefinition.BarrelLevelObjects);
            _spawnerBehavior.PlaceCoinsBoardObjects(levelDefinition.CoinsLevelObjects);
            _spawnerBehavior.PlaceMagicPotionBoardObjects(levelDefinition.MagicPotionLevelObjects);
            _spawnerBehavior.PlaceGhostBoardObjects(levelDefinition.GhostLevelObjects);
            _spawnerBehavior.PlaceGoblinBoardObjects(levelDefinition.GoblinLevelObjects);
            _spawnerBehavior.PlaceWatchmanBoardObjects(levelDefinition.WatchmanLevelObjects);
            _spawnerBehavior.PlaceWallmanBoardObjects(levelDefinition.WallmanLevelObjects);
            _spawnerBehavior.PlaceExitBoardObjects(levelDefinition.ExitLevelObjects, levelDefinition.KeyLevelObjects.Count());
            _spawnerBehavior.PlacePlayerBoardObject(levelDefinition.PlayerLevelObject);
            _spawnerBehavior.PlacePortalKeyBoardObjects(levelDefinition.PortalKeyLevelObjects);
            _spawnerBehavior.PlacePortalBoardObjects(levelDefinition.PortalLevelObjects);

            // Runs after all placements so the per-type counts are complete.
            InitializePooler();

            var readinessGuardBehavior = ReadinessGuardProvider.ReadinessGuardBehavior;

            // The guard is reset before it observes the new list, and the callback runs once every
            // observed object is ready.
            readinessGuardBehavior.Reset();
            readinessGuardBehavior.ObserveReadiness(_instantiatedReadies);
            readinessGuardBehavior.WaitForReadiness(
                () =>
                {
                    SyncUpdaterProvider.SyncUpdater.EnableUpdate();
                });

            // Editor counts are refreshed in both Edit and EditPreview modes.
            if (BoardOperationInfo.Instance.BoardOperationMode == BoardOperationMode.Edit || BoardOperationInfo.Instance.BoardOperationMode == BoardOperationMode.EditPreview)
            {
                InitializeBoardEditorInfo();
            }
        }

        private void InitializePooler()
        {
            _poolFeedBehavior.SetupPools(_boardObjectCounterByTypeId);
        }

        private void InitializeBoardEditorInfo()
        {
            if (Matrix == null)
            {
                return;
            }

            // Field entries are the SlimFieldBoardObjects placed by PlaceSlimFieldBoardObjects;
            // everything else in the cells counts as a board object.
            int fieldCount = Matrix.Elements.ToList().SelectMany(x => x.Value.GetAllObjects()).Count(x => x.TypeId == BoardObjectTypeId.Field);
            int boardObjectCount = Matrix.Elements.ToList().SelectMany(x => x.Value.GetAllObjects()).Count(x => x.TypeId != BoardObjectTypeId.Field);

            BoardEditorInfo.Instance.SetCountValues(fieldCount, boardObjectCount);
        }

        public void RaiseBoardBuildDone()
        {
            BoardStateEventAggregator.Instance.RaiseBoardBuildDone();
        }

        /// <summary>
        /// Floor and walls are updated together so the walls follow the changed floor outline.
        /// </summary>
        public void AddFloorField(Int32Vector2 fieldPosition, FieldBoardObjectSurfaceType surfaceType)
        {
            _floorBuilderBehavior.AddField(fieldPosition, surfaceType);
            _wallBuilderBehavior.AddFloorField(fieldPosition);
        }

        public void RemoveFloorField(Int32Vector2 fieldPosition)
        {
            _floorBuilderBehavior.RemoveField(fieldPosition);
            _wallBuilderBehavior.RemoveFloorField(fieldPosition);
        }

        /// <summary>
        /// Discards all cells, then creates one empty object set per field position in the
        /// definition.
        /// </summary>
        protected virtual void InitializeMatrix(LevelDefinitionV1 levelDefinition)
        {
            if (Matrix == null)
            {
                return;
            }

            Matrix.RemoveAll();

            foreach (var fieldLevelObject in levelDefinition.FieldLevelObjects)
            {
                Matrix.Add(fieldLevelObject.Position, new BoardObjectSet());
            }
        }

        protected virtual void PlaceSlimFieldBoardObjects(IEnumerable<FieldLevelObject> levelObjects)
        {
            if (Matrix == null)
            {
                return;
            }

            foreach (var levelObject in levelObjects)
            {
                // Each field gets a lightweight object at its cell's world position; for example,
                // cell (2,1) maps to (2.56, 1.28).
                Matrix[levelObject.Position].Add(new SlimFieldBoardObject(BW.BoardPositionToWorldPosition(levelObject.Position), levelObject.FieldSurfaceType));
            }
        }

        /// <summary>
        /// Only adds missing floor tiles, always as StandardYellow; walls and Matrix are not
        /// touched.
        /// </summary>
        public void RegenerateFields(List<Int32Vector2> positions)
        {
            foreach (var position in positions)
            {
                if (!_floorBuilderBehavior.FieldExists(position))
                {
                    _floorBuilderBehavior.AddField(position, FieldBoardObjectSurfaceType.StandardYellow);
                }
            }
        }

        private void RegisterSpawnedBoardObject(BoardObjectDescriptor boardObjectDescriptor, IBoardObject boardObject)
        {
            // Counting and tracking happen before the Matrix null check, so pools and readiness
            // work even without a matrix.
            _boardObjectCounterByTypeId[(int)boardObject.TypeId]++;

            _instantiatedGameObjects.Add(boardObject.Behavior.gameObject);
            _instantiatedReadies.Add(boardObject);

            if (Matrix == null)
            {
                return;
            }

            Matrix[boardObjectDescriptor.Position].Add(boardObject);
        }

        /// <summary>
        /// Returns before recoloring anything when Matrix is null. Otherwise floor and walls are
        /// recolored, with walls receiving the surface type's enum name, and the stored surface
        /// type of each field entry in the matrix is updated to match.
        /// </summary>
        public void ChangeFloorColor(FieldBoardObjectSurfaceType floorSurfaceType)
        {
            if (Matrix == null)
            {
                return;
            }

            _floorBuilderBehavior.ChangeFloorSurfaceType(floorSurfaceType);
            _wallBuilderBehavior.ChangeWallColors(floorSurfaceType.ToString());

            var slimFieldBoardObjects =
                Matrix.Elements
                    .ToList()
                    .SelectMany(x => x.Value.GetAllObjects())
                    .Where(x => x.TypeId == BoardObjectTypeId.Field)
                    .ToList();

            foreach (var slimFieldBoardObject in slimFieldBoardObjects)
            {
                //// Needed to not crash the level editor
                var slimBoardObject = slimFieldBoardObject as SlimFieldBoardObject;
                // Only SlimFieldBoardObject instances are updated; other Field-typed objects are
                // left unchanged.
                if (slimBoardObject != null)
                {
                    slimBoardObject.FieldBoardObjectSurfaceType = floorSurfaceType;
                }
            }
        }

        private void SetBoardOperationMode(BoardOperationMode newBoardOperationMode)
        {
            BoardOperationInfo.Instance.BoardOperationMode = newBoardOperationMode;
        }

        /// <summary>
        /// Following uses FollowPlayer(false). Otherwise the camera is clamped to the Editor area
        /// in Edit mode and to the Executor area in every other mode, including EditPreview.
        /// </summary>
        private void SetCameraFollowingMode(BoardOperationMode newBoardOperationMode, bool follow)
        {
            if (follow)
            {
                PassageBoardCameraBehavior.Current.FollowPlayer(false);
            }
            else if (newBoardOperationMode != BoardOperationMode.Edit)
            {
                PassageBoardCameraBehavior.Current.UnfollowPlayer(ClampAreaType.Executor);
            }
            else
            {
                PassageBoardCameraBehavior.Current.UnfollowPlayer(ClampAreaType.Editor);
            }
        }
    }
}
