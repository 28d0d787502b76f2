/*
 * Flattens a board, given as matrix elements that each hold a set of board objects, into a
 * LevelDefinitionV1. Each object is read for its facing direction, dispatched on its TypeId, cast
 * to its concrete behaviour class and copied into a per-type LevelObject list. Every entry takes
 * the element's Position as its board position. Once all elements are visited, each list becomes
 * the matching array on the result, in the order the objects were enumerated. An empty input
 * yields zero-length arrays and a default-constructed PlayerLevelObject.
 */
using System.Collections.Generic;
using Passage.Assets.Scripts.PassageBoard.BoardObjects.Dangerous;
using System;
using Passage.Assets.Scripts.PassageBoard.BoardObjects;
using Passage.Assets.Scripts.PassageBoard.BoardObjects.Towers;
using Passage.Assets.Scripts.PassageBoard.BoardObjects.Traps.FloorHoleTrap;
using Passage.Assets.Scripts.PassageBoard.BoardObjects.Enemies;
using System.Linq;

namespace Passage.Assets.Scripts.PassageBoard.LevelManagement.Model
{
    /// <summary>
    /// Stateless: the whole conversion lives in one static method, and nothing is shared between
    /// calls.
    /// </summary>
    public static class LevelDefinitionMatrixDescriptor
    {
        /// <summary>
        /// matrixElements is enumerated once, and a null sequence makes the foreach throw
        /// NullReferenceException. Each element's Value must be non-null, since GetAllObjects is
        /// called on it. An object whose concrete class does not match its TypeId makes its cast
        /// throw InvalidCastException, which aborts the whole call with no partial result.
        /// </summary>
        public static LevelDefinitionV1 GetLevelDefinitionV1(IEnumerable<MatrixElement<IBoardObjectSet>> matrixElements)
        {
            var result = new LevelDefinitionV1();
            // There is one list per level-object kind; each gathers entries across all elements
            // and becomes one array on result.
            var fields = new List<FieldLevelObject>();
            // Starts as a default object rather than null, so a board with no Player entry still
            // yields a non-null PlayerLevelObject. If several Player objects appear, the last one
            // enumerated wins, since each overwrites this variable.
            var player = new PlayerLevelObject();
            var spikes = new List<SpikesLevelObject>();
            var traps = new List<TrapLevelObject>();

            var acids = new List<AcidLevelObject>();
            var singlePasses = new List<SinglePassLevelObject>();
            var triggeredPasses = new List<TriggeredPassLevelObject>();
            var ices = new List<IceLevelObject>();
            var swamps = new List<SwampLevelObject>();
            var cannonTowers = new List<CannonTowerLevelObject>();
            var laserTowers = new List<LaserTowerLevelObject>();
            var rotatingTowers = new List<RotatingTowerLevelObject>();
            var harmonicTowers = new List<HarmonicTowerLevelObject>();
            var keys = new List<KeyLevelObject>();
            var crates = new List<CrateLevelObject>();
            var barrels = new List<BarrelLevelObject>();
            var coins = new List<CoinsLevelObject>();
            var magicPotions = new List<MagicPotionLevelObject>();
            var ghosts = new List<GhostLevelObject>();
            var goblins = new List<GoblinLevelObject>();
            var watchmen = new List<WatchmanLevelObject>();
            var wallmen = new List<WallmanLevelObject>();
            var exits = new List<ExitLevelObject>();
            var portalKeys = new List<PortalKeyLevelObject>();
            var portals = new List<PortalLevelObject>();


            // Elements are walked in the order the enumerable yields them, and that order fixes
            // the order of every output array.
            foreach (var matrixElement in matrixElements)
            {
                // Several objects can share one element; each becomes its own entry carrying the
                // same Position.
                foreach (var boardObject in matrixElement.Value.GetAllObjects())
                {
                    // A null FacingDirection falls back to Int32Vector2.Zero, so objects with no
                    // facing are stored as (0,0) instead of failing.
                    var facingDirection = Int32Vector2.Zero;

                    if (boardObject.FacingDirection != null)
                    {
                        facingDirection = boardObject.FacingDirection.GetValueAsInt32Vector2();
                    }

                    // Every board object must implement ITypedBoardObject, or this cast throws
                    // InvalidCastException.
                    var typedBoardObject = (ITypedBoardObject)boardObject;

                    // A TypeId with no case here matches nothing and, with no default branch, is
                    // skipped without error.
                    switch (typedBoardObject.TypeId)
                    {
                        case BoardObjectTypeId.Field:
                            // Fields always store a zero FacingDirection, ignoring the facing
                            // computed above; they keep the surface type and the two flags.
                            var field = (BoardObjects.SlimFieldBoardObject) boardObject;
                            fields.Add(
                                new FieldLevelObject
                                {
                                    Position = matrixElement.Position,
                                    FacingDirection = Int32Vector2.Zero,
                                    FieldSurfaceType = field.FieldBoardObjectSurfaceType,
                                    IsApproved = field.IsApproved,
                                    IsFree = field.IsFree
                                });
                            break;
                        case BoardObjectTypeId.Player:
                            // The player is not cast to a concrete type, and its IsApproved and
                            // IsFree are fixed to true and false rather than read from the object.
                            player = new PlayerLevelObject
                            {
                                Position = matrixElement.Position,
                                FacingDirection = facingDirection,
                                IsApproved = true,
                                IsFree = false
                            };
                            break;
                        case BoardObjectTypeId.Spikes:
                            // The (int) casts drop any fractional part of the timings, truncating
                            // toward zero: a Delay of 1.8 is stored as DelayInSeconds 1. Guid and
                            // Level are carried over unchanged.
                            var spikesBehaviour = (BoardObjects.SpikesBoardObjectBehavior)boardObject;
                            spikes.Add(
                                new SpikesLevelObject
                                {
                                    Position = matrixElement.Position,
                                    FacingDirection = facingDirection,
                                    ActiveTimeInSeconds = (int)spikesBehaviour.ActiveTime,
                                    InActiveTimeInSeconds = (int)spikesBehaviour.InactiveTime,
                                    DelayInSeconds = (int)spikesBehaviour.Delay,
                                    Guid = spikesBehaviour.Guid,
                                    Level = spikesBehaviour.Level,
                                    IsApproved = spikesBehaviour.IsApproved,
                                    IsFree = spikesBehaviour.IsFree

                                });
                            break;
                        case BoardObjectTypeId.Trap:
                            // Traps keep Guid and Level alongside the flags, but no timing data.
                            var trap = (TrapBoardObjectBehavior)boardObject;
                            traps.Add(
                                new TrapLevelObject
                                {
                                    Position = matrixElement.Position,
                                    FacingDirection = facingDirection,
                                    Guid = trap.Guid,
                                    Level = trap.Level,
                                    IsApproved = trap.IsApproved,
                                    IsFree = trap.IsFree
                                });
                            break;
                        case BoardObjectTypeId.FloorHole:
                            // FloorHole objects are the only source of the acids list, so each
                            // floor hole becomes one AcidLevelObject in AcidLevelObjects.
                            var floorHole = (FloorHoleBoardObjectBehavior)boardObject;
                            acids.Add(
                                new AcidLevelObject
                                {
                                    Position = matrixElement.Position,
                                    FacingDirection = facingDirection,
                                    Guid = floorHole.Guid,
                                    Level = floorHole.Level,
                                    IsApproved = floorHole.IsApproved,
                                    IsFree = floorHole.IsFree
                                });
                            break;
                        case BoardObjectTypeId.Ice:
                            // Ice, like swamp, key and magic potion entries, records only
                            // position, facing and the two flags; no Guid or Level is saved.
                            var ice = (IceBoardObjectBehavior)boardObject;
                            ices.Add(
                                new IceLevelObject
                                {
                                    Position = matrixElement.Position,
                                    FacingDirection = facingDirection,
                                    IsApproved = ice.IsApproved,
                                    IsFree = ice.IsFree
                                });
                            break;
                        case BoardObjectTypeId.SinglePass:
                            SinglePassBoardObjectBehavior singlePass = (SinglePassBoardObjectBehavior)boardObject;
                            singlePasses.Add(
                                new SinglePassLevelObject
                                {
                                    Position = matrixElement.Position,
                                    FacingDirection = facingDirection,
                                    Guid = singlePass.Guid,
                                    Level = singlePass.Level,
                                    IsApproved = singlePass.IsApproved,
                                    IsFree = singlePass.IsFree
                                });
                            break;
                        case BoardObjectTypeId.TriggeredPass:
                            // The trigger's world position is converted to board coordinates with
                            // WorldPositionToBoardPosition, so the saved pass refers to its
                            // trigger by cell rather than by object. TriggerObject must be
                            // non-null.
                            TriggeredPassBoardObjectBehavior triggeredPass = (TriggeredPassBoardObjectBehavior)boardObject;
                            triggeredPasses.Add(
                                new TriggeredPassLevelObject
                                {
                                    Position = matrixElement.Position,
                                    FacingDirection = facingDirection,
                                    TriggerPosition = triggeredPass.TriggerObject.Position.WorldPositionToBoardPosition(),
                                    Guid = triggeredPass.Guid,
                                    Level = triggeredPass.Level,
                                    IsApproved = triggeredPass.IsApproved,
                                    IsFree = triggeredPass.IsFree

                                });
                            break;
                        case BoardObjectTypeId.Swamp:
                            SwampBoardObjectBehavior swamp = (SwampBoardObjectBehavior)boardObject;
                            swamps.Add(
                                new SwampLevelObject
                                {
                                    Position = matrixElement.Position,
                                    FacingDirection = facingDirection,
                                    IsApproved = swamp.IsApproved,
                                    IsFree = swamp.IsFree
                                });
                            break;
                        case BoardObjectTypeId.TowerCannon:
                            // Tower settings are renamed on the way out. FirstShootDelay becomes
                            // Delay for every tower kind, but ShootInactivityTime becomes
                            // ShootInterval here, InactivityTime for laser towers and InActiveTime
                            // for harmonic towers, so readers of the definition must use the
                            // per-type name. Both values are cast to int, dropping any fraction: a
                            // delay of 1.5 is stored as 1.
                            var towerCannon = (CannonTowerBoardObjectBehavior)boardObject;
                            cannonTowers.Add(
                                new CannonTowerLevelObject
                                {
                                    Position = matrixElement.Position,
                                    FacingDirection = facingDirection,
                                    Delay = (int)towerCannon.FirstShootDelay,
                                    ShootInterval = (int)towerCannon.ShootInactivityTime,
                                    RotationDirection = towerCannon.RotationDirection,
                                    FireDirectionMode = towerCannon.FireDirectionMode,
                                    Guid = towerCannon.Guid,
                                    Level = towerCannon.Level,
                                    IsApproved = towerCannon.IsApproved,
                                    IsFree = towerCannon.IsFree
                                });
                            break;
                        case BoardObjectTypeId.TowerLaser:
                            // These are the same delay and inactivity values as the cannon tower,
                            // with the inactivity stored under InactivityTime.
                            var towerLaser = (LaserTowerBoardObjectBehavior)boardObject;
                            laserTowers.Add(
                                new LaserTowerLevelObject
                                {
                                    Position = matrixElement.Position,
                                    FacingDirection = facingDirection,
                                    Delay = (int)towerLaser.FirstShootDelay,
                                    InactivityTime = (int)towerLaser.ShootInactivityTime,
                                    FireDirectionMode = towerLaser.FireDirectionMode,
                                    RotationDirection = towerLaser.RotationDirection,
                                    Guid = towerLaser.Guid,
                                    Level = towerLaser.Level,
                                    IsApproved = towerLaser.IsApproved,
                                    IsFree = towerLaser.IsFree

                                });
                            break;
                        case BoardObjectTypeId.TowerHarmonic:
                            // Harmonic towers carry the same four tower settings as cannon and
                            // laser towers, with the inactivity value under InActiveTime.
                            var towerHarmonic = (HarmonicTowerBoardObjectBehavior)boardObject;
                            harmonicTowers.Add(
                                new HarmonicTowerLevelObject
                                {
                                    Position = matrixElement.Position,
                                    FacingDirection = facingDirection,
                                    Delay = (int)towerHarmonic.FirstShootDelay,
                                    InActiveTime = (int)towerHarmonic.ShootInactivityTime,
                                    RotationDirection = towerHarmonic.RotationDirection,
                                    FireDirectionMode = towerHarmonic.FireDirectionMode,
                                    Guid = towerHarmonic.Guid,
                                    Level = towerHarmonic.Level,
                                    IsApproved = towerHarmonic.IsApproved,
                                    IsFree = towerHarmonic.IsFree
                                });
                            break;
                        case BoardObjectTypeId.Key:
                            // Keys save no Guid or Level, so two keys in one element with equal
                            // flags produce identical entries.
                            var key = (BoardObjects.KeyBoardObjectBehavior)boardObject;
                            keys.Add(new KeyLevelObject
                            {
                                Position = matrixElement.Position,
                                FacingDirection = facingDirection,
                                IsApproved = key.IsApproved,
                                IsFree = key.IsFree

                            });
                            break;
                        case BoardObjectTypeId.Crate:
                            // CrateType is copied so the crate variant survives the conversion;
                            // crates carry no Guid or Level.
                            var crate = (BoardObjects.CrateBoardObjectBehavior)boardObject;
                            crates.Add(
                                new CrateLevelObject
                                {
                                    Position = matrixElement.Position,
                                    FacingDirection = facingDirection,
                                    CrateType = crate.CrateType,
                                    IsApproved = crate.IsApproved,
                                    IsFree = crate.IsFree
                                });
                            break;
                        case BoardObjectTypeId.Barrel:
                            // Unlike crates, barrels keep Guid and Level.
                            var barrel = (BoardObjects.BarrelBoardObjectBehavior)boardObject;
                            barrels.Add(
                                new BarrelLevelObject
                                {
                                    Position = matrixElement.Position,
                                    FacingDirection = facingDirection,
                                    Guid = barrel.Guid,
                                    Level = barrel.Level,
                                    IsApproved = barrel.IsApproved,
                                    IsFree = barrel.IsFree
                                });
                            break;
                        case BoardObjectTypeId.Coins:
                            // Value is copied unchanged, so the coin amount travels with each
                            // Coins entry.
                            var coin = (BoardObjects.CoinsBoardObjectBehavior)boardObject;
                            coins.Add(
                                new CoinsLevelObject
                                {
                                    Position = matrixElement.Position,
                                    FacingDirection = facingDirection,
                                    Value = coin.Value,
                                    IsApproved = coin.IsApproved,
                                    IsFree = coin.IsFree
                                });
                            break;
                        case BoardObjectTypeId.MagicPotion:
                            var magicPotion = (BoardObjects.MagicPotionBoardObjectBehavior)boardObject;
                            magicPotions.Add(
                                new MagicPotionLevelObject
                                {
                                    Position = matrixElement.Position,
                                    FacingDirection = facingDirection,
                                    IsApproved = magicPotion.IsApproved,
                                    IsFree = magicPotion.IsFree
                                });
                            break;
                        case BoardObjectTypeId.Ghost:
                            // Route points come from Route.OriginalRouteVector, each cast to
                            // Vector3 and converted to board coordinates. A null
                            // OriginalRouteVector yields a null Route rather than an empty array,
                            // while ghost.Route itself must be non-null. Speed is cast to int,
                            // dropping any fraction.
                            var ghost = (BoardObjects.GhostBoardObjectBehavior)boardObject;
                            ghosts.Add(
                                new GhostLevelObject
                                {
                                    Position = matrixElement.Position,
                                    FacingDirection = facingDirection,
                                    Route = ghost.Route.OriginalRouteVector != null ? ghost.Route.OriginalRouteVector.Select(x => ((UnityEngine.Vector3)x).WorldPositionToBoardPosition()).ToArray() : null,
                                    Speed = (int)ghost.Speed,
                                    Guid = ghost.Guid,
                                    Level = ghost.Level,
                                    IsApproved = ghost.IsApproved,
                                    IsFree = ghost.IsFree
                                });
                            break;
                        case BoardObjectTypeId.Goblin:
                            // Goblins read Route directly rather than through OriginalRouteVector:
                            // a null Route gives a null saved route, and an empty one gives a
                            // zero-length array.
                            var goblin = (BoardObjects.GoblinBoardObjectBehavior)boardObject;
                            goblins.Add(
                                new GoblinLevelObject
                                {
                                    Position = matrixElement.Position,
                                    FacingDirection = facingDirection,
                                    Route = goblin.Route != null ? goblin.Route.Select(x => ((UnityEngine.Vector3)x).WorldPositionToBoardPosition()).ToArray() : null,
                                    Speed = (int)goblin.Speed,
                                    Guid = goblin.Guid,
                                    Level = goblin.Level,
                                    IsApproved = goblin.IsApproved,
                                    IsFree = goblin.IsFree
                                });
                            break;
                        case BoardObjectTypeId.Watchman:
                            // Watchmen follow the ghost pattern: the route comes from
                            // Route.OriginalRouteVector and stays null when that vector is null.
                            var watchman = (BoardObjects.WatchmanBoardObjectBehavior)boardObject;
                            watchmen.Add(new WatchmanLevelObject
                            {
                                Position = matrixElement.Position,
                                FacingDirection = facingDirection,
                                Route = watchman.Route.OriginalRouteVector != null ? watchman.Route.OriginalRouteVector.Select(x => ((UnityEngine.Vector3)x).WorldPositionToBoardPosition()).ToArray() : null,
                                Speed = (int)watchman.Speed,
                                Guid = watchman.Guid,
                                Level = watchman.Level,
                                IsApproved = watchman.IsApproved,
                                IsFree = watchman.IsFree
                            });
                            break;
                        case BoardObjectTypeId.Wallman:
                            // Wallmen have no route; their movement is saved as Speed, cast to
                            // int, plus TurnDirection.
                            var wallman = (WallmanBoardObjectBehavior)boardObject;
                            wallmen.Add(new WallmanLevelObject
                            {
                                Position = matrixElement.Position,
                                FacingDirection = facingDirection,
                                Speed = (int)wallman.Speed,
                                TurnDirection = wallman.TurnDirection,
                                Guid = wallman.Guid,
                                Level = wallman.Level,
                                IsApproved = wallman.IsApproved,
                                IsFree = wallman.IsFree
                            });
                            break;
                        // Exits, like the player, are not cast and get fixed IsApproved true and
                        // IsFree false. Every exit found is kept.
                        case BoardObjectTypeId.Exit:
                            exits.Add(
                                new ExitLevelObject
                                {
                                    Position = matrixElement.Position,
                                    FacingDirection = facingDirection,
                                    IsApproved = true,
                                    IsFree = false
                                });
                            break;
                        // Start objects match this case and produce no entry in the definition.
                        case BoardObjectTypeId.Start:
                            break;

                        case BoardObjectTypeId.PortalKey:
                            // Portal keys and portals each copy PortalType unchanged and save no
                            // Guid or Level.
                            var portalKey = (BoardObjects.PortalKeyBoardObjectBehavior)boardObject;
                            portalKeys.Add(
                                new PortalKeyLevelObject
                                {
                                    Position = matrixElement.Position,
                                    FacingDirection = facingDirection,
                                    PortalType = portalKey.PortalType,
                                    IsApproved = portalKey.IsApproved,
                                    IsFree = portalKey.IsFree

                                });
                            break;
                        case BoardObjectTypeId.Portal:
                            var portal = (BoardObjects.PortalBoardObjectBehavior)boardObject;
                            portals.Add(
                                new PortalLevelObject
                                {
                                    Position = matrixElement.Position,
                                    FacingDirection = facingDirection,
                                    PortalType = portal.PortalType,
                                    IsApproved = portal.IsApproved,
                                    IsFree = portal.IsFree

                                });
                            break;
                    }
                }
            }
            // Lists become arrays only after every element is processed. ToArray returns a
            // zero-length array for an empty list, never null, so every array on the result can be
            // iterated without a null check.
            result.FieldLevelObjects = fields.ToArray();
            // This is non-null either way: it is the default from the start or the last Player
            // found.
            result.PlayerLevelObject = player;
            result.SpikesLevelObjects = spikes.ToArray();
            result.TrapLevelObjects = traps.ToArray();
            result.SinglePassLevelObjects = singlePasses.ToArray();
            result.TriggeredPassLevelObjects = triggeredPasses.ToArray();
            result.AcidLevelObjects = acids.ToArray();
            result.IceLevelObjects = ices.ToArray();
            result.SwampLevelObjects = swamps.ToArray();
            result.CannonTowerLevelObjects = cannonTowers.ToArray();
            result.LaserTowerLevelObjects = laserTowers.ToArray();
            result.RotatingTowerLevelObjects = rotatingTowers.ToArray();
            result.HarmonicTowerLevelObjects = harmonicTowers.ToArray();
            result.KeyLevelObjects = keys.ToArray();
            result.CrateLevelObjects = crates.ToArray();
            result.BarrelLevelObjects = barrels.ToArray();
            result.CoinsLevelObjects = coins.ToArray();
            result.MagicPotionLevelObjects = magicPotions.ToArray();
            result.GhostLevelObjects = ghosts.ToArray();
            result.GoblinLevelObjects = goblins.ToArray();
            result.WatchmanLevelObjects = watchmen.ToArray();
            result.WallmanLevelObjects = wallmen.ToArray();
            result.ExitLevelObjects = exits.ToArray();
            result.PortalKeyLevelObjects = portalKeys.ToArray();
            result.PortalLevelObjects = portals.ToArray();


            return result;
        }
    }
}
