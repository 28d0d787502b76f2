/*
 * Builds the default descriptors the board editor uses when an object is first placed, and holds
 * the fixed lists of object type ids that editor operations consult. Every factory takes the cell
 * position and, except the portal key, the IsFree flag, then fills the other fields with constant
 * starting values. The factories for upgradable kinds also set Level to 1 and a new Guid string on
 * each call, so two objects made at the same cell still get distinct ids. The plain, crate, coins,
 * portal and portal key factories set neither Guid nor Level. The four lists are static and are
 * read through the getters at the end.
 */
using System;
using System.Collections.Generic;
using Passage.Assets.Scripts;
using Passage.Assets.Scripts.PassageBoard;
using Passage.Assets.Scripts.PassageBoard.BoardObjects;
using Passage.Assets.Scripts.PassageBoard.BoardObjects.Descriptors;
using Passage.Assets.Scripts.PassageBoard.BoardObjects.Towers;

namespace Assets.Scripts.PassageBoard.BoardEditor.ObjectEditors
{
    public static class DefaultEditorObjects
    {
        #region private

        /// <summary>
        /// Type ids returned by ObjectAllowToRemove, 25 entries; a kind enters or leaves that
        /// answer only by editing this list.
        /// </summary>
        private static readonly List<BoardObjectTypeId> _objectAllowToRemove = new List<BoardObjectTypeId>
        {
            BoardObjectTypeId.Field,
            BoardObjectTypeId.Consumable,
            BoardObjectTypeId.Crate,
            BoardObjectTypeId.Chest,
            BoardObjectTypeId.Spikes,
            BoardObjectTypeId.Trap,
            BoardObjectTypeId.FloorHole,
            BoardObjectTypeId.TowerCannon,
            BoardObjectTypeId.TowerLaser,
            BoardObjectTypeId.TowerHarmonic,

            BoardObjectTypeId.Key,
            BoardObjectTypeId.Coins,
            BoardObjectTypeId.Barrel,
            BoardObjectTypeId.Ghost,
            BoardObjectTypeId.Goblin,
            BoardObjectTypeId.Watchman,
            BoardObjectTypeId.Ice,
            BoardObjectTypeId.Swamp,
            BoardObjectTypeId.PortalKey,
            BoardObjectTypeId.Portal,

            BoardObjectTypeId.Wallman,
            BoardObjectTypeId.TriggeredPass,
            BoardObjectTypeId.TriggeredPassTrigger,
            BoardObjectTypeId.SinglePass,
            BoardObjectTypeId.MagicPotion
        };

        /// <summary>
        /// Thirteen type ids returned by ObjectAllowToUpgrade; every one of them also appears in
        /// the removal list above.
        /// </summary>
        private static readonly List<BoardObjectTypeId> _objectAllowToUpgrade = new List<BoardObjectTypeId>
        {
            BoardObjectTypeId.Barrel,
            BoardObjectTypeId.Spikes,
            BoardObjectTypeId.Trap,
            BoardObjectTypeId.FloorHole,
            BoardObjectTypeId.TowerCannon,
            BoardObjectTypeId.TowerLaser,
            BoardObjectTypeId.TowerHarmonic,
            BoardObjectTypeId.Ghost,
            BoardObjectTypeId.Goblin,
            BoardObjectTypeId.Watchman,

            BoardObjectTypeId.Wallman,
            BoardObjectTypeId.TriggeredPass,
            BoardObjectTypeId.SinglePass
        };

        /// <summary>
        /// The three kinds returned by ObjectWithRoute; RoutedEnemyBoardObject creates its
        /// descriptors with Route null, so objects of these kinds start without a route.
        /// </summary>
        private static readonly List<BoardObjectTypeId> _objectWithRoute = new List<BoardObjectTypeId>
        {
            BoardObjectTypeId.Ghost,
            BoardObjectTypeId.Goblin,
            BoardObjectTypeId.Watchman
        };

        /// <summary>
        /// Type ids returned by ObjectAllowToRotate: the three towers and Wallman, whose factories
        /// all set a non-zero FacingDirection (Right for the cannon, Up for laser and harmonic,
        /// Down for Wallman).
        /// </summary>
        private static readonly List<BoardObjectTypeId> _objectAllowToRotate = new List<BoardObjectTypeId>
        {
            BoardObjectTypeId.TowerCannon,
            BoardObjectTypeId.TowerLaser,
            BoardObjectTypeId.TowerHarmonic,
            BoardObjectTypeId.Wallman
        };

        #endregion

        /// <summary>
        /// Floor hole at level 1 with a fresh Guid; FacingDirection is Zero, as for coins and
        /// portals, so it starts with no facing.
        /// </summary>
        public static FloorHoleBoardObjectDescriptor FloorHoleBoardObject(Int32Vector2 position, bool isFree)
        {
            return new FloorHoleBoardObjectDescriptor
            {
                FacingDirection = Int32Vector2.Zero,
                Position = position,
                Guid = Guid.NewGuid().ToString(),
                Level = 1,
                IsFree = isFree
            };
        }

        /// <summary>
        /// Same starting values as the floor hole except that the trap faces Up.
        /// </summary>
        public static TrapBoardObjectDescriptor TrapBoardObject(Int32Vector2 position, bool isFree)
        {
            return new TrapBoardObjectDescriptor
            {
                FacingDirection = Int32Vector2.Up,
                Position = position,
                Guid = Guid.NewGuid().ToString(),
                Level = 1,
                IsFree = isFree
            };
        }

        /// <summary>
        /// Plain descriptor facing Up; unlike the upgradable factories it sets no Guid or Level,
        /// leaving the descriptor type's own defaults.
        /// </summary>
        public static BoardObjectDescriptor BoardObject(Int32Vector2 position, bool isFree)
        {
            return new BoardObjectDescriptor
            {
                FacingDirection = Int32Vector2.Up,
                Position = position,
                IsFree = isFree
            };
        }

        /// <summary>
        /// Generic upgradable descriptor: facing Up, Level 1 and a new Guid.
        /// </summary>
        public static UpgradableBoardObjectDescriptor UpgradableBoardObject(Int32Vector2 position, bool isFree)
        {
            return new UpgradableBoardObjectDescriptor
            {
                FacingDirection = Int32Vector2.Up,
                Position = position,
                Guid = Guid.NewGuid().ToString(),
                Level = 1,
                IsFree = isFree
            };
        }

        /// <summary>
        /// Overload of BoardObject that also maps a crate key to CrateBoardObjectType; like the
        /// plain overload it sets no Guid or Level.
        /// </summary>
        public static CrateBoardObjectDescriptor BoardObject(Int32Vector2 position, string crateType, bool isFree)
        {
            CrateBoardObjectType type;

            // The match is exact and case-sensitive: "wood_crate" gives Wooden,
            // "steel_wheel_crate" gives SteelWheeled.
            switch (crateType)
            {
                case "wood_crate": type = CrateBoardObjectType.Wooden; break;
                case "steel_crate": type = CrateBoardObjectType.Steel; break;
                case "wood_wheel_crate": type = CrateBoardObjectType.WoodenWheeled; break;
                case "steel_wheel_crate": type = CrateBoardObjectType.SteelWheeled; break;
                // Any other key, including null, which matches no case, throws
                // NotSupportedException, so callers must pass one of the four keys.
                default:
                    throw new NotSupportedException();
            }

            return new CrateBoardObjectDescriptor
            {
                CrateType = type,
                FacingDirection = Int32Vector2.Up,
                Position = position,
                IsFree = isFree
            };
        }

        /// <summary>
        /// Cannon tower with no start delay, ShootInterval 3 and RotationDirection 0; it faces
        /// Right while the laser and harmonic towers start facing Up, and the fire direction mode
        /// comes from the caller.
        /// </summary>
        public static CannonTowerBoardObjectDescriptor CannonTowerBoardObject(Int32Vector2 position, RotatingTowerFireDirectionMode fireDirectionMode, bool isFree)
        {
            return new CannonTowerBoardObjectDescriptor
            {
                Delay = 0,
                ShootInterval = 3,
                FacingDirection = Int32Vector2.Right,
                Position = position,
                RotationDirection = 0,
                FireDirectionMode = fireDirectionMode,
                Guid = Guid.NewGuid().ToString(),
                Level = 1,
                IsFree = isFree
            };
        }

        /// <summary>
        /// Coins worth 100 with no facing, and no Guid or Level.
        /// </summary>
        public static CoinsBoardObjectDescriptor CoinsBoardObject(Int32Vector2 position, bool isFree)
        {
            return new CoinsBoardObjectDescriptor
            {
                Value = 100,
                FacingDirection = Int32Vector2.Zero,
                Position = position,
                IsFree = isFree
            };
        }

        /// <summary>
        /// Enemy that follows a route, created with Route null, Speed 1, facing Down, Level 1 and a
        /// new Guid.
        /// </summary>
        public static RoutedEnemyBoardObjectDescriptor RoutedEnemyBoardObject(Int32Vector2 position, PlayerBoardObjectBehavior playerBoardObjectBehavior, bool isFree)
        {
            // The getter lambda captures the behaviour argument, so every call to
            // PlayerBoardObjectBehaviorGetter returns that same instance rather than looking it up
            // again.
            return new RoutedEnemyBoardObjectDescriptor
            {
                Route = null,
                Speed = 1f,
                FacingDirection = Int32Vector2.Down,
                Position = position,
                PlayerBoardObjectBehaviorGetter = () => playerBoardObjectBehavior,
                Guid = Guid.NewGuid().ToString(),
                Level = 1,
                IsFree = isFree
            };
        }

        /// <summary>
        /// Wallman with a caller-chosen TurnDirection, Speed 1 and facing Down; like the routed
        /// enemy, it captures the player behaviour in its getter.
        /// </summary>
        public static WallmanBoardObjectDescriptor WallmanBoardObject(Int32Vector2 position, PlayerBoardObjectBehavior playerBoardObjectBehavior, int turnDirection, bool isFree)
        {
            return new WallmanBoardObjectDescriptor
            {
                TurnDirection = turnDirection,
                Speed = 1,
                FacingDirection = Int32Vector2.Down,
                Position = position,
                PlayerBoardObjectBehaviorGetter = () => playerBoardObjectBehavior,
                Guid = Guid.NewGuid().ToString(),
                Level = 1,
                IsFree = isFree
            };
        }

        /// <summary>
        /// Laser tower: no delay, InactivityTime 2, facing Up, RotationDirection 0.
        /// </summary>
        public static LaserTowerBoardObjectDescriptor LaserTowerBoardObject(Int32Vector2 position, RotatingTowerFireDirectionMode fireDirectionMode, bool isFree)
        {
            return new LaserTowerBoardObjectDescriptor
            {
                Delay = 0,
                InactivityTime = 2,
                FacingDirection = Int32Vector2.Up,
                Position = position,
                RotationDirection = 0,
                FireDirectionMode = fireDirectionMode,
                Guid = Guid.NewGuid().ToString(),
                Level = 1,
                IsFree = isFree
            };
        }
        /// <summary>
        /// Harmonic tower with the same starting values as the laser tower.
        /// </summary>
        public static HarmonicTowerBoardObjectDescriptor HarmonicTowerBoardObject(Int32Vector2 position, RotatingTowerFireDirectionMode fireDirectionMode, bool isFree)
        {
            return new HarmonicTowerBoardObjectDescriptor
            {
                Delay = 0,
                InactivityTime = 2,
                FacingDirection = Int32Vector2.Up,
                Position = position,
                RotationDirection = 0,
                FireDirectionMode = fireDirectionMode,
                Guid = Guid.NewGuid().ToString(),
                Level = 1,
                IsFree = isFree
            };
        }

        /// <summary>
        /// Spikes with no start delay, ActivityTime 2 and InactivityTime 3.
        /// </summary>
        public static SpikesBoardObjectDescriptor SpikesBoardObject(Int32Vector2 position, bool isFree)
        {
            return new SpikesBoardObjectDescriptor
            {
                DelayInSeconds = 0,
                ActivityTime = 2,
                InactivityTime = 3,
                FacingDirection = Int32Vector2.Up,
                Position = position,
                Guid = Guid.NewGuid().ToString(),
                Level = 1,
                IsFree = isFree
            };
        }

        /// <summary>
        /// Portal of the given type with no facing, and no Guid or Level.
        /// </summary>
        public static PortalBoardObjectDescriptor PortalBoardObject(Int32Vector2 position, PortalBoardObjectType portalType, bool isFree)
        {
            return new PortalBoardObjectDescriptor
            {
                FacingDirection = Int32Vector2.Zero,
                Position = position,
                PortalType = portalType,
                IsFree = isFree
            };
        }

        /// <summary>
        /// Portal key of the given type; it takes no isFree argument and leaves IsFree at the
        /// descriptor's default.
        /// </summary>
        public static PortalKeyBoardObjectDescriptor PortalKeyBoardObject(Int32Vector2 position, PortalBoardObjectType portalType)
        {
            return new PortalKeyBoardObjectDescriptor
            {
                FacingDirection = Int32Vector2.Zero,
                Position = position,
                PortalType = portalType
            };
        }

        /// <summary>
        /// Returns the static list itself, not a copy, so a caller that changes it changes the
        /// answer for every later caller; the other three getters hand out their lists the same
        /// way.
        /// </summary>
        public static List<BoardObjectTypeId> ObjectAllowToRemove()
        {
            return _objectAllowToRemove;
        }

        public static List<BoardObjectTypeId> ObjectAllowToUpgrade()
        {
            return _objectAllowToUpgrade;
        }

        public static List<BoardObjectTypeId> ObjectAllowToRotate()
        {
            return _objectAllowToRotate;
        }

        public static List<BoardObjectTypeId> ObjectWithRoute()
        {
            return _objectWithRoute;
        }
    }
}
