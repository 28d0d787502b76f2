/*
 * Types that board objects add to their GroupingProperties to describe themselves to other
 * objects' detectors. Many wrap a delegate, so each answer is computed when it is queried from the
 * owner's current state rather than stored. The empty classes work only as presence markers. For
 * example, the barrel explosion passes () => _explosionIsActive to TrapGroupingProperty, so
 * IsArmed turns on and off with the blast.
 */
namespace Passage.Assets.Scripts.PassageBoard.BoardObjects.BoardObjectsGroupingProperties
{
    using System;

    using UnityEngine;

    public class ClassicProjectileGroupingProperty
    {
        /// <summary>
        /// The producer is invoked on every read of ProjectileProducer; nothing is cached.
        /// </summary>
        private Func<GameObject> _projectileProducer;

        public ClassicProjectileGroupingProperty(Func<GameObject> projectileProducer)
        {
            _projectileProducer = projectileProducer;
        }

        public GameObject ProjectileProducer
        {
            get { return _projectileProducer(); }
        }
    }

    public class CollectableGroupingProperty
    {
        public CollectableGroupingProperty()
        {
            
        }
    }

    public class CreatureGroupingProperty
    {
        public CreatureGroupingProperty()
        {
        }

        public bool IsGhost
        {
            get;
            set;
        }

        public bool IsHovering
        {
            get;
            set;
        }
    }

    public class DeathDamageProviderGroupingProperty
    {
        /// <summary>
        /// Without an argument, the damage value defaults to 1.
        /// </summary>
        public DeathDamageProviderGroupingProperty()
            : this(1)
        {
            
        }

        public DeathDamageProviderGroupingProperty(int demageValue)
        {
            DamageValue = demageValue;
        }

        public int DamageValue
        {
            get;
            private set;
        }
    }

    public class DeathTypeProviderGroupingProperty
    {
        public DeathTypeProviderGroupingProperty()
            : this(DeathType.Default)
        {
        }

        public DeathTypeProviderGroupingProperty(DeathType deathType)
        {
            DeathType = deathType;
        }

        public DeathType DeathType
        {
            get;
            private set;
        }
    }

    public class DoorGroupingProperty
    {
        /// <summary>
        /// IsOpen is evaluated on each read, whereas IsExit, IsPortal and PortalId are plain
        /// settable values; PortalId stays null unless it is assigned.
        /// </summary>
        private Func<bool> _isOpen;

        public DoorGroupingProperty(Func<bool> isOpen)
        {
            _isOpen = isOpen;
        }

        public bool IsOpen
        {
            get { return _isOpen(); }
        }

        public bool IsExit
        {
            get;
            set;
        }

        public bool IsPortal
        {
            get;
            set;
        }

        public PortalBoardObjectType? PortalId
        {
            get;
            set;
        }
    }

    public class ExplosionProjectileGroupingProperty
    {
        private readonly Func<bool> _isActive;
        private readonly Func<Int32Vector2> _boardPosition;

        public ExplosionProjectileGroupingProperty(Func<bool> isActive, Func<Int32Vector2> boardPosition)
        {
            _isActive = isActive;
            _boardPosition = boardPosition;
        }

        public bool IsActive
        {
            get { return _isActive(); }
        }

        public Int32Vector2 BoardPosition
        {
            get { return _boardPosition(); }
        }
    }

    public class FloorHoleGroupingProperty
    {
        /// <summary>
        /// The answer depends on which game object asks, so a hole can be open for one object and
        /// closed for another.
        /// </summary>
        private Func<GameObject, bool> _holeOpen;

        public FloorHoleGroupingProperty(Func<GameObject, bool> holeOpen)
        {
            _holeOpen = holeOpen;
        }

        public bool HoleOpen(GameObject gameObjectOpenFor)
        {
            return _holeOpen(gameObjectOpenFor);
        }
    }

    public class MaterialGroupingProperty
    {
        private readonly Func<MaterialType> _type;

        public MaterialGroupingProperty(Func<MaterialType> type)
        {
            _type = type;
        }

        public MaterialType Type
        {
            get { return _type(); }
        }
    }

    public class MovableGroupingProperty
    {
        public MovableGroupingProperty()
        {
        }

        public MovingBoardObjectBehavior MovingBoardObjectBehavior
        {
            get;
            set;
        }
    }

    public class PlayerGroupingProperty
    {
        public PlayerGroupingProperty()
        {
        }
    }

    public class PushableBlockerGroupingProperty
    {
        private Func<bool> _isActive;

        public PushableBlockerGroupingProperty(Func<bool> isActive)
        {
            _isActive = isActive;
        }

        public bool IsActive
        {
            get { return _isActive(); }
        }
    }

    public class PushableGroupingProperty
    {
        public PushableGroupingProperty(PushableBoardObjectBehavior pushableBoardObjectBehavior)
        {
            PushableBoardObjectBehavior = pushableBoardObjectBehavior;
        }

        public PushableBoardObjectBehavior PushableBoardObjectBehavior
        {
            get;
            private set;
        }

        /// <summary>
        /// Reads the pushable behavior's current state on each access instead of keeping a copy.
        /// </summary>
        public bool InHole
        {
            get { return PushableBoardObjectBehavior.IsDroppedIntoHole; }
        }
    }

    public class SolidGroupingProperty
    {
        public SolidGroupingProperty()
        {
        }
    }

    public class StripedProjectileGroupingProperty
    {
        private Func<Int32Vector2, bool> _killsAt;

        private Func<Int32Vector2, bool> _blocksAt;

        public StripedProjectileGroupingProperty(Func<Int32Vector2, bool> killsAt, Func<Int32Vector2, bool> blocksAt)
        {
            _killsAt = killsAt;
            _blocksAt = blocksAt;
        }

        /// <summary>
        /// A null delegate counts as false, so a projectile built without one never kills or
        /// blocks.
        /// </summary>
        public bool KillsAt(Int32Vector2 boardPosition)
        {
            return _killsAt != null && _killsAt(boardPosition);
        }

        public bool BlocksAt(Int32Vector2 boardPosition)
        {
            return _blocksAt != null && _blocksAt(boardPosition);
        }
    }

    public class TrapGroupingProperty
    {
        private Func<bool> _isArmed;

        /// <summary>
        /// The bool overload captures a fixed value in a closure, so IsArmed stays constant.
        /// </summary>
        public TrapGroupingProperty(bool isArmed)
        {
            _isArmed = () => isArmed;
        }

        public TrapGroupingProperty(Func<bool> isArmed)
        {
            _isArmed = isArmed;
        }

        public bool IsArmed
        {
            get { return _isArmed(); }
        }
    }

    public class WallGroupingProperty
    {
        public WallGroupingProperty()
        {
        }
    }

    public class WoodCrusherGroupingProperty
    {
        private Func<GameObject, bool> _crushes;

        public WoodCrusherGroupingProperty(Func<bool> crushes)
        {
            // The parameterless overload wraps the delegate so that it ignores which object asks.
            _crushes = (GameObject go) => crushes();
        }

        public WoodCrusherGroupingProperty(Func<GameObject, bool> crushes)
        {
            _crushes = crushes;
        }

        public bool Crushes(GameObject gameObject)
        {
            return _crushes(gameObject);
        }
    }

    public class WoodIgniterGroupingProperty
    {
        private Func<GameObject, bool> _ignites;

        public WoodIgniterGroupingProperty(Func<bool> ignites)
        {
            // As with the crusher, this overload gives every asking object the same answer.
            _ignites = (GameObject go) => ignites();
        }

        public WoodIgniterGroupingProperty(Func<GameObject, bool> ignites)
        {
            _ignites = ignites;
        }

        public bool Ignites(GameObject gameObject)
        {
            return _ignites(gameObject);
        }
    }
}
