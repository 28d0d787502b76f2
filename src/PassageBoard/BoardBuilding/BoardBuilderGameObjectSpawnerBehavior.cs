/*
 * Turns level data into live board objects. Each bulk placing method takes a sequence of level
 * records and hands the shared Spawner four things: a prefab, the records, a static Create factory
 * that turns each record into a descriptor, and any creation or destruction callbacks. Each
 * single-object overload instead spawns from a ready descriptor and returns the created object.
 * The callbacks come from handler instances that Start builds once and every later call reuses, so
 * Start has to run before any placing method that passes them. Paired objects, such as a triggered
 * pass with its trigger or two portals with their key, are spawned first and then linked to each
 * other in both directions. Portal linking reads lists in a shared BoardBuilderPortalInfo, so
 * portal keys must be placed before portals if the portals are to find their keys.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Passage.Assets.Scripts.PassageBoard.BoardBuilding.CreationHandlers;
using Passage.Assets.Scripts.PassageBoard.BoardObjects;
using Passage.Assets.Scripts.PassageBoard.BoardObjects.Descriptors;
using Passage.Assets.Scripts.PassageBoard.BoardObjects.Dangerous;
using Passage.Assets.Scripts.PassageBoard.BoardObjects.Enemies;
using Passage.Assets.Scripts.PassageBoard.BoardObjects.Towers;
using Passage.Assets.Scripts.PassageBoard.BoardObjects.Traps.FloorHoleTrap;
using Passage.Assets.Scripts.PassageBoard.LevelManagement.Model;
using Passage.Assets.Scripts.PassageBoard.SyncUpdating;
using UnityEngine;

namespace Passage.Assets.Scripts.PassageBoard.BoardBuilding
{
    /// <summary>
    /// Every placing method calls Spawner, and nothing in this class assigns it, so it must be set
    /// from outside before any of them runs.
    /// </summary>
    public class BoardBuilderGameObjectSpawnerBehavior : MonoBehaviour
    {
        /// <summary>
        /// The fields are public so Unity can serialize them and they can be set in the inspector.
        /// Each is the template instantiated for one kind of board object, and a field left
        /// unassigned reaches the spawner as null.
        /// </summary>
        public GameObject cratePrefab;
        public GameObject playerPrefab;
        public GameObject spikesPrefab;
        public GameObject trapPrefab;
        public GameObject singlePassPrefab;
        public GameObject triggeredPassPrefab;
        public GameObject triggerPrefab;
        public GameObject floorHolePrefab;
        public GameObject icePrefab;
        public GameObject swampPrefab;
        public GameObject towerCannonPrefab;
        public GameObject towerLaserPrefab;
        public GameObject towerHarmonicPrefab;
        public GameObject keyPrefab;
        public GameObject coinsPrefab;
        public GameObject magicPotionPrefab;
        public GameObject barrelPrefab;
        public GameObject ghostPrefab;
        public GameObject goblinPrefab;
        public GameObject watchmanPrefab;
        public GameObject wallmanPrefab;
        public GameObject portalPrefab;
        public GameObject portalKeyPrefab;
        public GameObject startPointPrefab;
        public GameObject exitPrefab;

        /// <summary>
        /// These fields stay null until Start runs. Each handler is one instance shared by every
        /// spawn this component performs, so any state a handler keeps covers all objects placed
        /// through it.
        /// </summary>
        TowerBoardObjectLifeEventsHandler _towerBoardObjectLifeEventsHandler;
        KeyBoardObjectCreationHandler _keyBoardObjectCreationHandler;
        MagicPotionBoardObjectCreationHandler _magicPotionBoardObjectCreationHandler;
        PushableBoardObjectCreationHandler _pushableBoardObjectCreationHandler;
        PortalInfoBoardObjectCreationHandler _portalInfoBoardObjectCreationHandler;
        UpgradableBoardObjectCreationHandler _upgradableBoardObjectCreationHandler;
        /// <summary>
        /// The same instance goes to the portal creation handler's constructor.
        /// PlacePortalKeyBoardObjects and PlacePortalBoardObjects clear its lists and later read
        /// them to connect portals.
        /// </summary>
        BoardBuilderPortalInfo _portalInfo;

        public BoardBuilderObjectSpawner Spawner { get; set; }
		
        // Use this for initialization
        public void Start()
        {
            // This must come before the portal handler is built a few lines below, because that
            // constructor receives this instance.
            _portalInfo = new BoardBuilderPortalInfo();
            _towerBoardObjectLifeEventsHandler = new TowerBoardObjectLifeEventsHandler();
            _keyBoardObjectCreationHandler = new KeyBoardObjectCreationHandler();
            _magicPotionBoardObjectCreationHandler = new MagicPotionBoardObjectCreationHandler();
            _portalInfoBoardObjectCreationHandler = new PortalInfoBoardObjectCreationHandler(_portalInfo);
            // The lambda is evaluated each time the handler invokes it. The handler therefore sees
            // whatever SyncUpdaterProvider.SyncUpdater holds at that moment, not the value it had
            // when Start ran.
            _pushableBoardObjectCreationHandler = new PushableBoardObjectCreationHandler(() => SyncUpdaterProvider.SyncUpdater);
            _upgradableBoardObjectCreationHandler = new UpgradableBoardObjectCreationHandler();
        }

        public void PlaceSpikesBoardObjects(IEnumerable<SpikesLevelObject> levelObjects)
        {
            // Each record is turned into a descriptor by SpikesBoardObjectDescriptor.Create, and
            // the upgradable handler is passed to the spawner as a creation callback.
            Spawner.SpawnBoardObjects<SpikesLevelObject, SpikesBoardObjectDescriptor, SpikesBoardObjectBehavior>(spikesPrefab, levelObjects, SpikesBoardObjectDescriptor.Create,
                _upgradableBoardObjectCreationHandler.HandleUpgradableBoardObjectCreation);
        }

        public IBoardObject PlaceSpikesBoardObject(SpikesBoardObjectDescriptor descriptor)
        {
            // Spawns from an already built descriptor and passes no callbacks, then returns the
            // spawned object to the caller.
            return Spawner.SpawnBoardObject<SpikesBoardObjectDescriptor, SpikesBoardObjectBehavior>(spikesPrefab, descriptor);
        }

        public void PlaceTrapBoardObjects(IEnumerable<TrapLevelObject> levelObjects)
        {
            Spawner.SpawnBoardObjects<TrapLevelObject, TrapBoardObjectDescriptor, TrapBoardObjectBehavior>(trapPrefab, levelObjects, TrapBoardObjectDescriptor.Create,
                _upgradableBoardObjectCreationHandler.HandleUpgradableBoardObjectCreation);
        }

        public IBoardObject PlaceTrapBoardObject(TrapBoardObjectDescriptor descriptor)
        {
            return Spawner.SpawnBoardObject<TrapBoardObjectDescriptor, TrapBoardObjectBehavior>(trapPrefab, descriptor);
        }

        public void PlaceSinglePassBoardObjects(IEnumerable<SinglePassLevelObject> levelObjects)
        {
            // Single passes use the general UpgradableBoardObjectDescriptor rather than a
            // type-specific descriptor, and barrels below do the same.
            Spawner.SpawnBoardObjects<SinglePassLevelObject, UpgradableBoardObjectDescriptor, SinglePassBoardObjectBehavior>(singlePassPrefab, levelObjects, UpgradableBoardObjectDescriptor.Create,
                _upgradableBoardObjectCreationHandler.HandleUpgradableBoardObjectCreation);
        }

        public IBoardObject PlaceSinglePassBoardObject(UpgradableBoardObjectDescriptor descriptor)
        {
            return Spawner.SpawnBoardObject<UpgradableBoardObjectDescriptor, SinglePassBoardObjectBehavior>(singlePassPrefab, descriptor);
        }

        public void PlaceTriggeredPassBoardObjects(IEnumerable<TriggeredPassLevelObject> levelObjects)
        {
            // Each record yields two objects, a pass and its trigger, so the spawner's bulk call
            // is not used here and the pair is linked on every iteration.
            foreach (var levelObject in levelObjects)
            {
                var passDescriptor = UpgradableBoardObjectDescriptor.Create(levelObject);
                // The null fills the argument slot where tower spawns pass their destruction
                // handler, so only the upgradable creation callback is supplied.
                var triggeredPass = Spawner.SpawnBoardObject<UpgradableBoardObjectDescriptor, TriggeredPassBoardObjectBehavior>(triggeredPassPrefab, passDescriptor, null, _upgradableBoardObjectCreationHandler.HandleUpgradableBoardObjectCreation);

                // The trigger takes its position from the record's TriggerPosition but reuses the
                // pass's FacingDirection. It is spawned without any callback.
                var triggerDescriptor = new BoardObjectDescriptor { Position = levelObject.TriggerPosition, FacingDirection = levelObject.FacingDirection };
                var trigger = Spawner.SpawnBoardObject<BoardObjectDescriptor, TriggeredPassTriggerBoardObjectBehavior>(triggerPrefab, triggerDescriptor);
                // Both objects are spawned before either link is made, because each link needs the
                // other object to exist. Setting the link both ways lets each object reach its
                // partner.
                triggeredPass.SetTriggerObject(trigger);
                trigger.SetTriggeredPassObject(triggeredPass);
            }
        }

        /// <summary>
        /// Does the same pairing as the loop above but builds from two ready descriptors. Only the
        /// pass is returned, and the trigger is linked to it.
        /// </summary>
        public IBoardObject PlaceTriggeredPassBoardObject(UpgradableBoardObjectDescriptor triggeredPassDescriptor, BoardObjectDescriptor triggerDescriptor)
        {
            var triggeredPass = Spawner.SpawnBoardObject<UpgradableBoardObjectDescriptor, TriggeredPassBoardObjectBehavior>(triggeredPassPrefab, triggeredPassDescriptor);
            var trigger = Spawner.SpawnBoardObject<BoardObjectDescriptor, TriggeredPassTriggerBoardObjectBehavior>(triggerPrefab, triggerDescriptor);
            triggeredPass.SetTriggerObject(trigger);
            trigger.SetTriggeredPassObject(triggeredPass);
            return triggeredPass;
        }

        public void PlaceAcidBoardObjects(IEnumerable<AcidLevelObject> levelObjects)
        {
            // Acid records are spawned with the floor-hole prefab and
            // FloorHoleBoardObjectDescriptor, plus the upgradable creation callback.
            Spawner.SpawnBoardObjects<AcidLevelObject, FloorHoleBoardObjectDescriptor, FloorHoleBoardObjectBehavior>(
                floorHolePrefab, levelObjects, FloorHoleBoardObjectDescriptor.Create, _upgradableBoardObjectCreationHandler.HandleUpgradableBoardObjectCreation);
        }

        public IBoardObject PlaceAcidBoardObject(FloorHoleBoardObjectDescriptor descriptor)
        {
            return Spawner.SpawnBoardObject<FloorHoleBoardObjectDescriptor, FloorHoleBoardObjectBehavior>(floorHolePrefab, descriptor);
        }

        public void PlaceIceBoardObjects(IEnumerable<IceLevelObject> levelObjects)
        {
            // Ice tiles, and swamp tiles below, use the plain BoardObjectDescriptor and pass no
            // callbacks at all.
            Spawner.SpawnBoardObjects<IceLevelObject, BoardObjectDescriptor, IceBoardObjectBehavior>(icePrefab, levelObjects, BoardObjectDescriptor.Create);
        }

        public void PlaceSwampBoardObjects(IEnumerable<SwampLevelObject> levelObjects)
        {
            Spawner.SpawnBoardObjects<SwampLevelObject, BoardObjectDescriptor, SwampBoardObjectBehavior>(swampPrefab, levelObjects, BoardObjectDescriptor.Create);
        }

        public void PlaceCannonTowerBoardObjects(IEnumerable<CannonTowerLevelObject> levelObjects)
        {
            // One shared tower handler supplies both the destruction callback and the creation
            // callback, followed by the upgradable callback. Laser and harmonic towers below
            // repeat this argument order.
            Spawner.SpawnBoardObjects<CannonTowerLevelObject, CannonTowerBoardObjectDescriptor, CannonTowerBoardObjectBehavior>(towerCannonPrefab, levelObjects,
                CannonTowerBoardObjectDescriptor.Create, _towerBoardObjectLifeEventsHandler.HandleDestruction,
                _towerBoardObjectLifeEventsHandler.HandleCreation,
                _upgradableBoardObjectCreationHandler.HandleUpgradableBoardObjectCreation);
        }

        public IBoardObject PlaceCannonTowerBoardObject(CannonTowerBoardObjectDescriptor descriptor)
        {
            // Passes both tower life-event callbacks but not the upgradable callback that the bulk
            // method adds.
            return Spawner.SpawnBoardObject<CannonTowerBoardObjectDescriptor, CannonTowerBoardObjectBehavior>(towerCannonPrefab, descriptor,
                _towerBoardObjectLifeEventsHandler.HandleDestruction, _towerBoardObjectLifeEventsHandler.HandleCreation);
        }


        public void PlaceLaserTowerBoardObjects(IEnumerable<LaserTowerLevelObject> levelObjects)
        {
            Spawner.SpawnBoardObjects<LaserTowerLevelObject, LaserTowerBoardObjectDescriptor, LaserTowerBoardObjectBehavior>(towerLaserPrefab, levelObjects,
                LaserTowerBoardObjectDescriptor.Create, _towerBoardObjectLifeEventsHandler.HandleDestruction, _towerBoardObjectLifeEventsHandler.HandleCreation,
                _upgradableBoardObjectCreationHandler.HandleUpgradableBoardObjectCreation);
        }

        public IBoardObject PlaceLaserTowerBoardObject(LaserTowerBoardObjectDescriptor descriptor)
        {
            return Spawner.SpawnBoardObject<LaserTowerBoardObjectDescriptor, LaserTowerBoardObjectBehavior>(towerLaserPrefab, descriptor,
                _towerBoardObjectLifeEventsHandler.HandleDestruction, _towerBoardObjectLifeEventsHandler.HandleCreation);
        }

        public void PlaceHarmonicTowerBoardObjects(IEnumerable<HarmonicTowerLevelObject> levelObjects)
        {
            Spawner.SpawnBoardObjects<HarmonicTowerLevelObject, HarmonicTowerBoardObjectDescriptor, HarmonicTowerBoardObjectBehavior>(towerHarmonicPrefab, levelObjects,
                HarmonicTowerBoardObjectDescriptor.Create, _towerBoardObjectLifeEventsHandler.HandleDestruction, _towerBoardObjectLifeEventsHandler.HandleCreation,
                _upgradableBoardObjectCreationHandler.HandleUpgradableBoardObjectCreation);
        }

        public IBoardObject PlaceHarmonicTowerBoardObject(HarmonicTowerBoardObjectDescriptor descriptor)
        {
            return Spawner.SpawnBoardObject<HarmonicTowerBoardObjectDescriptor, HarmonicTowerBoardObjectBehavior>(towerHarmonicPrefab, descriptor,
                _towerBoardObjectLifeEventsHandler.HandleDestruction, _towerBoardObjectLifeEventsHandler.HandleCreation);
        }

        public void PlaceKeyBoardObjects(IEnumerable<KeyLevelObject> levelObjects)
        {
            // The key counter is reset before the new keys spawn, so it starts from a cleared
            // state for this set of records.
            BoardCollectedItemInfo.Instance.ResetKeys();
            Spawner.SpawnBoardObjects<KeyLevelObject, BoardObjectDescriptor, KeyBoardObjectBehavior>(keyPrefab, levelObjects, BoardObjectDescriptor.Create,
                _keyBoardObjectCreationHandler.KeyBoardObjectCreation);
        }

        public IBoardObject PlaceKeyBoardObject(BoardObjectDescriptor descriptor)
        {
            // As in the triggered-pass spawn, null takes the destruction slot and the key creation
            // handler is passed as the creation callback.
            return Spawner.SpawnBoardObject<BoardObjectDescriptor, KeyBoardObjectBehavior>(keyPrefab, descriptor, null, _keyBoardObjectCreationHandler.KeyBoardObjectCreation);
        }

        public void PlacePortalKeyBoardObjects(IEnumerable<PortalKeyLevelObject> levelObjects)
        {
            // Clearing PortalKeyList first keeps keys from an earlier call out of the matching in
            // PlacePortalBoardObjects. That matching only finds keys if this method has already
            // run.
            _portalInfo.PortalKeyList.Clear();
            BoardCollectedItemInfo.Instance.ResetPortalKeys();
            Spawner.SpawnBoardObjects<PortalKeyLevelObject, PortalKeyBoardObjectDescriptor, PortalKeyBoardObjectBehavior>(portalKeyPrefab, levelObjects, PortalKeyBoardObjectDescriptor.Create,
                _portalInfoBoardObjectCreationHandler.PortalKeyBoardObjectCreation);
        }

        /// <summary>
        /// Spawns two portals and one key, links each portal to the other and to the same key, and
        /// returns only the first portal. Of the three spawns, only the key's passes a creation
        /// callback.
        /// </summary>
        public IBoardObject PlacePortalBoardObject(PortalBoardObjectDescriptor portalDescriptor1, PortalBoardObjectDescriptor portalDescriptor2, PortalKeyBoardObjectDescriptor portalKeyDescriptor)
        {
            var portal1 = Spawner.SpawnBoardObject<PortalBoardObjectDescriptor, PortalBoardObjectBehavior>(portalPrefab, portalDescriptor1);
            var portal2 = Spawner.SpawnBoardObject<PortalBoardObjectDescriptor, PortalBoardObjectBehavior>(portalPrefab, portalDescriptor2);
            var portalKey = Spawner.SpawnBoardObject<PortalKeyBoardObjectDescriptor, PortalKeyBoardObjectBehavior>(portalKeyPrefab, portalKeyDescriptor, null, _portalInfoBoardObjectCreationHandler.PortalKeyBoardObjectCreation);
            portal1.SetPortalConnectedObject(portal2);
            portal1.SetPortalConnectedKeyObject(portalKey);
            portal2.SetPortalConnectedObject(portal1);
            portal2.SetPortalConnectedKeyObject(portalKey);

            return portal1;
        }

        public void PlacePortalBoardObjects(IEnumerable<PortalLevelObject> levelObjects)
        {
            // Clearing the list first makes the pairing loop below see only the portals spawned by
            // this call.
            _portalInfo.PortalList.Clear();
            Spawner.SpawnBoardObjects<PortalLevelObject, PortalBoardObjectDescriptor, PortalBoardObjectBehavior>(portalPrefab, levelObjects, PortalBoardObjectDescriptor.Create,
                _portalInfoBoardObjectCreationHandler.PortalBoardObjectCreation);

            // The loop runs after the spawn call returns and reads PortalList. It therefore
            // depends on the portal creation callback, which shares _portalInfo, having added each
            // new portal to that list.
            foreach (var portal in _portalInfo.PortalList)
            {
                // Single requires exactly one other portal with the same PortalType and throws
                // otherwise. For example, types A, A, B, B give each A the other A as its partner.
                // Three portals of type A, or a lone portal of type B, throw an
                // InvalidOperationException.
                var portalConnected = _portalInfo.PortalList.Single(x => x.PortalType == portal.PortalType && x != portal);
                // SingleOrDefault returns null when no key matches the type, and that case is
                // skipped below. Two keys of the same type make it throw.
                var portalKey = _portalInfo.PortalKeyList.SingleOrDefault(x => x.PortalType == portal.PortalType);
                portal.SetPortalConnectedObject(portalConnected);
                if (portalKey != null)
                {
                    portal.SetPortalConnectedKeyObject(portalKey);
                }
            }
        }

        public void PlaceCoinsBoardObjects(IEnumerable<CoinsLevelObject> levelObjects)
        {
            // ResetCoins receives the level records themselves, unlike the other reset calls,
            // which take no arguments.
            BoardCollectedItemInfo.Instance.ResetCoins(levelObjects);
            Spawner.SpawnBoardObjects<CoinsLevelObject, CoinsBoardObjectDescriptor, CoinsBoardObjectBehavior>(coinsPrefab, levelObjects, CoinsBoardObjectDescriptor.Create);
        }

        public IBoardObject PlaceCoinsBoardObject(CoinsBoardObjectDescriptor descriptor)
        {
            return Spawner.SpawnBoardObject<CoinsBoardObjectDescriptor, CoinsBoardObjectBehavior>(coinsPrefab, descriptor);
        }

        public void PlaceMagicPotionBoardObjects(IEnumerable<MagicPotionLevelObject> levelObjects)
        {
            // The magic potion state is reset before spawning, in the same way as keys and portal
            // keys.
            BoardCollectedItemInfo.Instance.ResetMagicPotion();
            Spawner.SpawnBoardObjects<MagicPotionLevelObject, BoardObjectDescriptor, MagicPotionBoardObjectBehavior>(magicPotionPrefab, levelObjects, BoardObjectDescriptor.Create,
                _magicPotionBoardObjectCreationHandler.MagicPotionBoardObjectCreation);
        }

        public IBoardObject PlaceMagicPotionBoardObjects(BoardObjectDescriptor descriptor)
        {
            // Despite its plural name, this overload spawns a single potion from one descriptor
            // and returns it.
            return Spawner.SpawnBoardObject<BoardObjectDescriptor, MagicPotionBoardObjectBehavior>(magicPotionPrefab, descriptor, null, _magicPotionBoardObjectCreationHandler.MagicPotionBoardObjectCreation);
        }

        public void PlaceCrateBoardObjects(IEnumerable<CrateLevelObject> levelObjects)
        {
            // The pushable handler is the crate's only creation callback. Its SyncUpdater lookup
            // is deferred through the lambda built in Start.
            Spawner.SpawnBoardObjects<CrateLevelObject, CrateBoardObjectDescriptor, CrateBoardObjectBehavior>(cratePrefab, levelObjects, CrateBoardObjectDescriptor.Create,
                _pushableBoardObjectCreationHandler.PushableBoardObjectCreation);
        }

        public IBoardObject PlaceCrateBoardObject(CrateBoardObjectDescriptor descriptor)
        {
            return Spawner.SpawnBoardObject<CrateBoardObjectDescriptor, CrateBoardObjectBehavior>(cratePrefab, descriptor, null, _pushableBoardObjectCreationHandler.PushableBoardObjectCreation);
        }

        public void PlaceBarrelBoardObjects(IEnumerable<BarrelLevelObject> levelObjects)
        {
            // Barrels are both pushable and upgradable, so the bulk call passes both creation
            // callbacks. The single-object overload below passes only the pushable one.
            Spawner.SpawnBoardObjects<BarrelLevelObject, UpgradableBoardObjectDescriptor, BarrelBoardObjectBehavior>(barrelPrefab, levelObjects, UpgradableBoardObjectDescriptor.Create,
                _pushableBoardObjectCreationHandler.PushableBoardObjectCreation,
                _upgradableBoardObjectCreationHandler.HandleUpgradableBoardObjectCreation);
        }

        public IBoardObject PlaceBarrelBoardObject(UpgradableBoardObjectDescriptor descriptor)
        {
            return Spawner.SpawnBoardObject<UpgradableBoardObjectDescriptor, BarrelBoardObjectBehavior>(barrelPrefab, descriptor, null, _pushableBoardObjectCreationHandler.PushableBoardObjectCreation);
        }

        public void PlaceGhostBoardObjects(IEnumerable<GhostLevelObject> levelObjects)
        {
            // Ghosts, goblins and watchmen all use RoutedEnemyBoardObjectDescriptor.Create, while
            // wallmen have their own descriptor type.
            Spawner.SpawnBoardObjects<GhostLevelObject, RoutedEnemyBoardObjectDescriptor, GhostBoardObjectBehavior>(ghostPrefab, levelObjects, RoutedEnemyBoardObjectDescriptor.Create,
                _upgradableBoardObjectCreationHandler.HandleUpgradableBoardObjectCreation);
        }

        public IBoardObject PlaceGhostBoardObject(RoutedEnemyBoardObjectDescriptor descriptor)
        {
            return Spawner.SpawnBoardObject<RoutedEnemyBoardObjectDescriptor, GhostBoardObjectBehavior>(ghostPrefab, descriptor);
        }

        public void PlaceGoblinBoardObjects(IEnumerable<GoblinLevelObject> levelObjects)
        {
            Spawner.SpawnBoardObjects<GoblinLevelObject, RoutedEnemyBoardObjectDescriptor, GoblinBoardObjectBehavior>(goblinPrefab, levelObjects, RoutedEnemyBoardObjectDescriptor.Create,
                _upgradableBoardObjectCreationHandler.HandleUpgradableBoardObjectCreation);
        }

        public IBoardObject PlaceGoblinBoardObject(RoutedEnemyBoardObjectDescriptor descriptor)
        {
            return Spawner.SpawnBoardObject<RoutedEnemyBoardObjectDescriptor, GoblinBoardObjectBehavior>(goblinPrefab, descriptor);
        }

        public void PlaceWatchmanBoardObjects(IEnumerable<WatchmanLevelObject> levelObjects)
        {
            Spawner.SpawnBoardObjects<WatchmanLevelObject, RoutedEnemyBoardObjectDescriptor, WatchmanBoardObjectBehavior>(watchmanPrefab, levelObjects, RoutedEnemyBoardObjectDescriptor.Create,
                _upgradableBoardObjectCreationHandler.HandleUpgradableBoardObjectCreation);
        }

        public IBoardObject PlaceWatchmanBoardObject(RoutedEnemyBoardObjectDescriptor descriptor)
        {
            return Spawner.SpawnBoardObject<RoutedEnemyBoardObjectDescriptor, WatchmanBoardObjectBehavior>(watchmanPrefab, descriptor);
        }

        public void PlaceWallmanBoardObjects(IEnumerable<WallmanLevelObject> levelObjects)
        {
            Spawner.SpawnBoardObjects<WallmanLevelObject, WallmanBoardObjectDescriptor, WallmanBoardObjectBehavior>(wallmanPrefab, levelObjects, WallmanBoardObjectDescriptor.Create,
                _upgradableBoardObjectCreationHandler.HandleUpgradableBoardObjectCreation);
        }

        public IBoardObject PlaceWallmanBoardObject(WallmanBoardObjectDescriptor descriptor)
        {
            return Spawner.SpawnBoardObject<WallmanBoardObjectDescriptor, WallmanBoardObjectBehavior>(wallmanPrefab, descriptor);
        }

        public void PlaceExitBoardObjects(IEnumerable<ExitLevelObject> levelObjects, int keysCount)
        {
            // The lambda adapts the two-argument factory to the one-argument form the spawner
            // expects, capturing keysCount. For example, with keysCount 3, every exit descriptor
            // is created with 3.
            Spawner.SpawnBoardObjects<ExitLevelObject, ExitBoardObjectDescriptor, ExitBoardObjectBehavior>(exitPrefab, levelObjects, lo => ExitBoardObjectDescriptor.Create(lo, keysCount));
        }

        public void PlaceStartPointBoardObject()
        {
            // Builds a start point from the current player's Position, passed through
            // BW.WorldPositionToBoardPosition, with a zero FacingDirection. It reads
            // PlayerBoardObjectBehavior.Current, so a player has to exist before this runs.
            PlaceStartPointBoardObject(new StartPointLevelObject { Position = BW.WorldPositionToBoardPosition(PlayerBoardObjectBehavior.Current.Position), FacingDirection = Int32Vector2.Zero });
        }

        public void PlaceStartPointBoardObject(StartPointLevelObject levelObject)
        {
            // The start point uses the plain descriptor, is spawned without callbacks, and is not
            // returned.
            var descriptor = BoardObjectDescriptor.Create(levelObject);
            Spawner.SpawnBoardObject<BoardObjectDescriptor, StartPointBoardObjectBehavior>(startPointPrefab, descriptor);
        }

        public void PlacePlayerBoardObject(PlayerLevelObject levelObject)
        {
            // A null record places nothing, neither a player nor a start point.
            if (levelObject != null)
            {
                var descriptor = PlayerBoardObjectDescriptor.Create(levelObject);
                Spawner.SpawnBoardObject<PlayerBoardObjectDescriptor, PlayerBoardObjectBehavior>(playerPrefab, descriptor);
                // Outside Edit mode a start point is added at the player's position. The call
                // comes after the player spawn because the parameterless overload reads
                // PlayerBoardObjectBehavior.Current.
                if (BoardOperationInfo.Instance.BoardOperationMode != BoardOperationMode.Edit)
                {
                    PlaceStartPointBoardObject();
                }
            }
        }
    }
}
