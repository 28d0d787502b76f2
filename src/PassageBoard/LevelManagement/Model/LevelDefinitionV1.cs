/*
 * Holds one level's content as a player object plus one array per kind of placed object, and
 * offers three operations over those arrays. The constructor gives each array an empty instance so
 * loops and length checks can run on a fresh definition, while the player object starts unset.
 * ApproveLevelObjects flags objects in most arrays as approved. Equals decides whether two
 * definitions hold matching objects in matching order, and UpdageObjectLevel finds one object by
 * its Guid and rewrites its Level. The public setters can replace any array at any time, and each
 * method works on whatever arrays are current when it runs.
 */
using System;

namespace Passage.Assets.Scripts.PassageBoard.LevelManagement.Model
{
    /// <summary>
    /// Marked serializable so the whole definition, arrays included, can be written and read as one
    /// object graph. Implementing IEquatable lets generic collections and
    /// EqualityComparer&lt;T&gt;.Default use the typed Equals below instead of reference equality.
    /// </summary>
    [Serializable]
    public class LevelDefinitionV1 : IEquatable<LevelDefinitionV1>
    {
        /// <summary>
        /// Gives each of the 24 object arrays a zero-length array, so ApproveLevelObjects,
        /// UpdageObjectLevel and the length checks in Equals work on a new instance without null
        /// checks. PlayerLevelObject is not assigned here and stays null until a caller or
        /// deserializer sets it. This matters because Equals calls a method on it before anything
        /// else.
        /// </summary>
        public LevelDefinitionV1 ()
        {
            FieldLevelObjects = new FieldLevelObject [0];
            SpikesLevelObjects = new SpikesLevelObject [0];
            TrapLevelObjects = new TrapLevelObject [0];
            AcidLevelObjects = new AcidLevelObject [0];
            SinglePassLevelObjects = new SinglePassLevelObject [0];
            TriggeredPassLevelObjects = new TriggeredPassLevelObject [0];
            IceLevelObjects = new IceLevelObject [0];
            SwampLevelObjects = new SwampLevelObject [0];
            CannonTowerLevelObjects = new CannonTowerLevelObject [0];
            LaserTowerLevelObjects = new LaserTowerLevelObject [0];
            RotatingTowerLevelObjects = new RotatingTowerLevelObject [0];
            HarmonicTowerLevelObjects = new HarmonicTowerLevelObject [0];
            KeyLevelObjects = new KeyLevelObject [0];
            CrateLevelObjects = new CrateLevelObject [0];
            BarrelLevelObjects = new BarrelLevelObject [0];
            CoinsLevelObjects = new CoinsLevelObject [0];
            MagicPotionLevelObjects = new MagicPotionLevelObject [0];
            GhostLevelObjects = new GhostLevelObject [0];
            GoblinLevelObjects = new GoblinLevelObject [0];
            WatchmanLevelObjects = new WatchmanLevelObject [0];
            WallmanLevelObjects = new WallmanLevelObject [0];
            ExitLevelObjects = new ExitLevelObject [0];
            PortalKeyLevelObjects = new PortalKeyLevelObject [0];
            PortalLevelObjects = new PortalLevelObject [0];
        }

        /// <summary>
        /// Sets IsApproved to true on every object in 23 of the arrays; FieldLevelObjects and
        /// PlayerLevelObject are left untouched. Flags that are already true stay true, so calling
        /// this twice gives the same result as calling it once. Each array must be non-null when
        /// this runs. A foreach over a null array throws NullReferenceException and stops the pass
        /// partway, leaving earlier arrays approved and later ones not.
        /// </summary>
        public void ApproveLevelObjects()
        {
            // Assigning a member of the iteration variable compiles only for reference types, so
            // these objects are changed in place. Anything else holding the same objects sees the
            // new flags.
            foreach (SpikesLevelObject currentLevelObject in SpikesLevelObjects)
            {
                currentLevelObject.IsApproved = true;
            }

            foreach (TrapLevelObject currentLevelObject in TrapLevelObjects)
            {
                currentLevelObject.IsApproved = true;
            }

            foreach (AcidLevelObject currentLevelObject in AcidLevelObjects)
            {
                currentLevelObject.IsApproved = true;
            }

            foreach (SinglePassLevelObject currentLevelObject in SinglePassLevelObjects)
            {
                currentLevelObject.IsApproved = true;
            }

            foreach (TriggeredPassLevelObject currentLevelObject in TriggeredPassLevelObjects)
            {
                currentLevelObject.IsApproved = true;
            }

            foreach (IceLevelObject currentLevelObject in IceLevelObjects)
            {
                currentLevelObject.IsApproved = true;
            }

            foreach (SwampLevelObject currentLevelObject in SwampLevelObjects)
            {
                currentLevelObject.IsApproved = true;
            }

            foreach (CannonTowerLevelObject currentLevelObject in CannonTowerLevelObjects)
            {
                currentLevelObject.IsApproved = true;
            }

            foreach (LaserTowerLevelObject currentLevelObject in LaserTowerLevelObjects)
            {
                currentLevelObject.IsApproved = true;
            }

            foreach (RotatingTowerLevelObject currentLevelObject in RotatingTowerLevelObjects)
            {
                currentLevelObject.IsApproved = true;
            }

            foreach (HarmonicTowerLevelObject currentLevelObject in HarmonicTowerLevelObjects)
            {
                currentLevelObject.IsApproved = true;
            }

            foreach (KeyLevelObject currentLevelObject in KeyLevelObjects)
            {
                currentLevelObject.IsApproved = true;
            }

            foreach (CrateLevelObject currentLevelObject in CrateLevelObjects)
            {
                currentLevelObject.IsApproved = true;
            }

            foreach (BarrelLevelObject currentLevelObject in BarrelLevelObjects)
            {
                currentLevelObject.IsApproved = true;
            }

            foreach (CoinsLevelObject currentLevelObject in CoinsLevelObjects)
            {
                currentLevelObject.IsApproved = true;
            }

            foreach (MagicPotionLevelObject currentLevelObject in MagicPotionLevelObjects)
            {
                currentLevelObject.IsApproved = true;
            }

            foreach (GhostLevelObject currentLevelObject in GhostLevelObjects)
            {
                currentLevelObject.IsApproved = true;
            }

            foreach (GoblinLevelObject currentLevelObject in GoblinLevelObjects)
            {
                currentLevelObject.IsApproved = true;
            }

            foreach (WatchmanLevelObject currentLevelObject in WatchmanLevelObjects)
            {
                currentLevelObject.IsApproved = true;
            }

            foreach (WallmanLevelObject currentLevelObject in WallmanLevelObjects)
            {
                currentLevelObject.IsApproved = true;
            }

            foreach (ExitLevelObject currentLevelObject in ExitLevelObjects)
            {
                currentLevelObject.IsApproved = true;
            }

            foreach (PortalKeyLevelObject currentLevelObject in PortalKeyLevelObjects)
            {
                currentLevelObject.IsApproved = true;
            }

            // Portal objects close the pass. An empty array, as left by the constructor, simply
            // skips its loop.
            foreach (PortalLevelObject currentLevelObject in PortalLevelObjects)
            {
                currentLevelObject.IsApproved = true;
            }
        }

        /// <summary>
        /// Compares the player object first, then the lengths of all 24 arrays, then the arrays
        /// element by element, returning false at the first difference. Elements are matched by
        /// index, so two definitions holding the same objects in a different order are not equal.
        /// Both the argument and this instance's PlayerLevelObject must be non-null, because both
        /// are dereferenced before any check. The argument's arrays may be null, but this
        /// instance's may not.
        /// </summary>
        public bool Equals (LevelDefinitionV1 levelDefinition)
        {
            // Uses PlayerLevelObject's own Equals, so what counts as the same player is decided by
            // that type. A null player on the argument side is handed to that Equals as-is.
            if (!PlayerLevelObject.Equals (levelDefinition.PlayerLevelObject))
            {
                return false;
            }

            // A null array on the argument side counts as length 0, so it equals an empty array
            // here. For example, if this FieldLevelObjects has length 0 and the argument's is
            // null, 0 equals 0 and the check passes; the element loop later runs zero times and
            // never touches the null. If this side had 3 fields, 3 differs from 0 and the method
            // returns false.
            if (FieldLevelObjects.Length != (levelDefinition.FieldLevelObjects == null ? 0 : levelDefinition.FieldLevelObjects.Length))
            {
                return false;
            }

            // The same null-as-empty length rule repeats for each remaining array, in order from
            // spikes through portals.
            if (SpikesLevelObjects.Length != (levelDefinition.SpikesLevelObjects == null ? 0 : levelDefinition.SpikesLevelObjects.Length))
            {
                return false;
            }

            if (TrapLevelObjects.Length != (levelDefinition.TrapLevelObjects == null ? 0 : levelDefinition.TrapLevelObjects.Length))
            {
                return false;
            }

            if (AcidLevelObjects.Length != (levelDefinition.AcidLevelObjects == null ? 0 : levelDefinition.AcidLevelObjects.Length))
            {
                return false;
            }

            if (SinglePassLevelObjects.Length != (levelDefinition.SinglePassLevelObjects == null ? 0 : levelDefinition.SinglePassLevelObjects.Length))
            {
                return false;
            }

            if (TriggeredPassLevelObjects.Length != (levelDefinition.TriggeredPassLevelObjects == null ? 0 : levelDefinition.TriggeredPassLevelObjects.Length))
            {
                return false;
            }

            if (IceLevelObjects.Length != (levelDefinition.IceLevelObjects == null ? 0 : levelDefinition.IceLevelObjects.Length))
            {
                return false;
            }

            if (SwampLevelObjects.Length != (levelDefinition.SwampLevelObjects == null ? 0 : levelDefinition.SwampLevelObjects.Length))
            {
                return false;
            }

            if (CannonTowerLevelObjects.Length != (levelDefinition.CannonTowerLevelObjects == null ? 0 : levelDefinition.CannonTowerLevelObjects.Length))
            {
                return false;
            }

            if (LaserTowerLevelObjects.Length != (levelDefinition.LaserTowerLevelObjects == null ? 0 : levelDefinition.LaserTowerLevelObjects.Length))
            {
                return false;
            }

            if (RotatingTowerLevelObjects.Length != (levelDefinition.RotatingTowerLevelObjects == null ? 0 : levelDefinition.RotatingTowerLevelObjects.Length))
            {
                return false;
            }

            if (HarmonicTowerLevelObjects.Length != (levelDefinition.HarmonicTowerLevelObjects == null ? 0 : levelDefinition.HarmonicTowerLevelObjects.Length))
            {
                return false;
            }

            if (KeyLevelObjects.Length != (levelDefinition.KeyLevelObjects == null ? 0 : levelDefinition.KeyLevelObjects.Length))
            {
                return false;
            }

            if (CrateLevelObjects.Length != (levelDefinition.CrateLevelObjects == null ? 0 : levelDefinition.CrateLevelObjects.Length))
            {
                return false;
            }

            if (BarrelLevelObjects.Length != (levelDefinition.BarrelLevelObjects == null ? 0 : levelDefinition.BarrelLevelObjects.Length))
            {
                return false;
            }

            if (CoinsLevelObjects.Length != (levelDefinition.CoinsLevelObjects == null ? 0 : levelDefinition.CoinsLevelObjects.Length))
            {
                return false;
            }

            if (MagicPotionLevelObjects.Length != (levelDefinition.MagicPotionLevelObjects == null ? 0 : levelDefinition.MagicPotionLevelObjects.Length))
            {
                return false;
            }

            if (GhostLevelObjects.Length != (levelDefinition.GhostLevelObjects == null ? 0 : levelDefinition.GhostLevelObjects.Length))
            {
                return false;
            }

            if (GoblinLevelObjects.Length != (levelDefinition.GoblinLevelObjects == null ? 0 : levelDefinition.GoblinLevelObjects.Length))
            {
                return false;
            }

            if (WatchmanLevelObjects.Length != (levelDefinition.WatchmanLevelObjects == null ? 0 : levelDefinition.WatchmanLevelObjects.Length))
            {
                return false;
            }

            if (WallmanLevelObjects.Length != (levelDefinition.WallmanLevelObjects == null ? 0 : levelDefinition.WallmanLevelObjects.Length))
            {
                return false;
            }

            if (ExitLevelObjects.Length != (levelDefinition.ExitLevelObjects == null ? 0 : levelDefinition.ExitLevelObjects.Length))
            {
                return false;
            }

            if (PortalKeyLevelObjects.Length != (levelDefinition.PortalKeyLevelObjects == null ? 0 : levelDefinition.PortalKeyLevelObjects.Length))
            {
                return false;
            }

            if (PortalLevelObjects.Length != (levelDefinition.PortalLevelObjects == null ? 0 : levelDefinition.PortalLevelObjects.Length))
            {
                return false;
            }

            // Element loops start only after all length checks have passed, so indexing the
            // argument's array by i cannot go out of range. Equal lengths guarantee that index i
            // exists on both sides, and a null argument array only reaches here when this side's
            // length is 0.
            for (int i = 0; i < FieldLevelObjects.Length; i++)
            {
                // Calls the element type's Equals with this side's item as the receiver. A null
                // element on this side therefore throws, while a null on the argument side is
                // passed into that Equals.
                if (!FieldLevelObjects [i].Equals (levelDefinition.FieldLevelObjects [i]))
                {
                    return false;
                }
            }

            for (int i = 0; i < SpikesLevelObjects.Length; i++)
            {
                if (!SpikesLevelObjects [i].Equals (levelDefinition.SpikesLevelObjects [i]))
                {
                    return false;
                }
            }

            for (int i = 0; i < TrapLevelObjects.Length; i++)
            {
                if (!TrapLevelObjects [i].Equals (levelDefinition.TrapLevelObjects [i]))
                {
                    return false;
                }
            }

            for (int i = 0; i < AcidLevelObjects.Length; i++)
            {
                if (!AcidLevelObjects [i].Equals (levelDefinition.AcidLevelObjects [i]))
                {
                    return false;
                }
            }

            for (int i = 0; i < SinglePassLevelObjects.Length; i++)
            {
                if (!SinglePassLevelObjects [i].Equals (levelDefinition.SinglePassLevelObjects [i]))
                {
                    return false;
                }
            }

            for (int i = 0; i < TriggeredPassLevelObjects.Length; i++)
            {
                if (!TriggeredPassLevelObjects [i].Equals (levelDefinition.TriggeredPassLevelObjects [i]))
                {
                    return false;
                }
            }

            for (int i = 0; i < IceLevelObjects.Length; i++)
            {
                if (!IceLevelObjects [i].Equals (levelDefinition.IceLevelObjects [i]))
                {
                    return false;
                }
            }

            for (int i = 0; i < SwampLevelObjects.Length; i++)
            {
                if (!SwampLevelObjects [i].Equals (levelDefinition.SwampLevelObjects [i]))
                {
                    return false;
                }
            }

            for (int i = 0; i < CannonTowerLevelObjects.Length; i++)
            {
                if (!CannonTowerLevelObjects [i].Equals (levelDefinition.CannonTowerLevelObjects [i]))
                {
                    return false;
                }
            }

            for (int i = 0; i < LaserTowerLevelObjects.Length; i++)
            {
                if (!LaserTowerLevelObjects [i].Equals (levelDefinition.LaserTowerLevelObjects [i]))
                {
                    return false;
                }
            }

            for (int i = 0; i < RotatingTowerLevelObjects.Length; i++)
            {
                if (!RotatingTowerLevelObjects [i].Equals (levelDefinition.RotatingTowerLevelObjects [i]))
                {
                    return false;
                }
            }

            for (int i = 0; i < HarmonicTowerLevelObjects.Length; i++)
            {
                if (!HarmonicTowerLevelObjects [i].Equals (levelDefinition.HarmonicTowerLevelObjects [i]))
                {
                    return false;
                }
            }

            for (int i = 0; i < KeyLevelObjects.Length; i++)
            {
                if (!KeyLevelObjects [i].Equals (levelDefinition.KeyLevelObjects [i]))
                {
                    return false;
                }
            }

            for (int i = 0; i < CrateLevelObjects.Length; i++)
            {
                if (!CrateLevelObjects [i].Equals (levelDefinition.CrateLevelObjects [i]))
                {
                    return false;
                }
            }

            for (int i = 0; i < BarrelLevelObjects.Length; i++)
            {
                if (!BarrelLevelObjects [i].Equals (levelDefinition.BarrelLevelObjects [i]))
                {
                    return false;
                }
            }

            for (int i = 0; i < CoinsLevelObjects.Length; i++)
            {
                if (!CoinsLevelObjects [i].Equals (levelDefinition.CoinsLevelObjects [i]))
                {
                    return false;
                }
            }

            for (int i = 0; i < MagicPotionLevelObjects.Length; i++)
            {
                if (!MagicPotionLevelObjects [i].Equals (levelDefinition.MagicPotionLevelObjects [i]))
                {
                    return false;
                }
            }

            for (int i = 0; i < GhostLevelObjects.Length; i++)
            {
                if (!GhostLevelObjects [i].Equals (levelDefinition.GhostLevelObjects [i]))
                {
                    return false;
                }
            }

            for (int i = 0; i < GoblinLevelObjects.Length; i++)
            {
                if (!GoblinLevelObjects [i].Equals (levelDefinition.GoblinLevelObjects [i]))
                {
                    return false;
                }
            }

            for (int i = 0; i < WatchmanLevelObjects.Length; i++)
            {
                if (!WatchmanLevelObjects [i].Equals (levelDefinition.WatchmanLevelObjects [i]))
                {
                    return false;
                }
            }

            for (int i = 0; i < WallmanLevelObjects.Length; i++)
            {
                if (!WallmanLevelObjects [i].Equals (levelDefinition.WallmanLevelObjects [i]))
                {
                    return false;
                }
            }

            for (int i = 0; i < ExitLevelObjects.Length; i++)
            {
                if (!ExitLevelObjects [i].Equals (levelDefinition.ExitLevelObjects [i]))
                {
                    return false;
                }
            }

            for (int i = 0; i < PortalKeyLevelObjects.Length; i++)
            {
                if (!PortalKeyLevelObjects [i].Equals (levelDefinition.PortalKeyLevelObjects [i]))
                {
                    return false;
                }
            }

            for (int i = 0; i < PortalLevelObjects.Length; i++)
            {
                if (!PortalLevelObjects [i].Equals (levelDefinition.PortalLevelObjects [i]))
                {
                    return false;
                }
            }

            // Reached only when the players match and all 24 arrays have the same lengths and
            // pairwise equal elements. Two fresh instances with equal players compare equal,
            // because all their arrays are empty.
            return true;
        }

        /// <summary>
        /// Looks up one object by Guid and sets its Level, returning true on the first hit and
        /// false if nothing matches. Only 14 arrays are searched: spikes, traps, acid, single and
        /// triggered passes, the four towers, barrels, ghosts, goblins, watchmen and wallmen. An
        /// object in any other array is never found, even with a matching Guid, and the call
        /// returns false.
        /// </summary>
        public bool UpdageObjectLevel (string guid, int level)
        {
            // The search runs from spikes first to wallmen last. If the same Guid appears on more
            // than one object, only the first in this order gets the new level. For example, if a
            // spike and a ghost share one Guid, the spike is updated and the ghost is left
            // unchanged.
            foreach (SpikesLevelObject currentLevelObject in SpikesLevelObjects)
            {
                // String == compares contents ordinally, not references, so a Guid read from
                // storage matches an equal string built elsewhere. A null guid argument only
                // matches an object whose Guid is also null.
                if (currentLevelObject.Guid == guid)
                {
                    // The level value is stored as given; no range is checked here.
                    currentLevelObject.Level = level;

                    // Returning at once stops the search, so later objects and arrays are not
                    // scanned.
                    return true;
                }
            }

            foreach (TrapLevelObject currentLevelObject in TrapLevelObjects)
            {
                if (currentLevelObject.Guid == guid)
                {
                    currentLevelObject.Level = level;

                    return true;
                }
            }

            foreach (AcidLevelObject currentLevelObject in AcidLevelObjects)
            {
                if (currentLevelObject.Guid == guid)
                {
                    currentLevelObject.Level = level;

                    return true;
                }
            }

            foreach (SinglePassLevelObject currentLevelObject in SinglePassLevelObjects)
            {
                if (currentLevelObject.Guid == guid)
                {
                    currentLevelObject.Level = level;

                    return true;
                }
            }

            foreach (TriggeredPassLevelObject currentLevelObject in TriggeredPassLevelObjects)
            {
                if (currentLevelObject.Guid == guid)
                {
                    currentLevelObject.Level = level;

                    return true;
                }
            }

            // Ice and swamp arrays are skipped between the passes and the towers.
            foreach (CannonTowerLevelObject currentLevelObject in CannonTowerLevelObjects)
            {
                if (currentLevelObject.Guid == guid)
                {
                    currentLevelObject.Level = level;

                    return true;
                }
            }

            foreach (LaserTowerLevelObject currentLevelObject in LaserTowerLevelObjects)
            {
                if (currentLevelObject.Guid == guid)
                {
                    currentLevelObject.Level = level;

                    return true;
                }
            }

            foreach (RotatingTowerLevelObject currentLevelObject in RotatingTowerLevelObjects)
            {
                if (currentLevelObject.Guid == guid)
                {
                    currentLevelObject.Level = level;

                    return true;
                }
            }

            foreach (HarmonicTowerLevelObject currentLevelObject in HarmonicTowerLevelObjects)
            {
                if (currentLevelObject.Guid == guid)
                {
                    currentLevelObject.Level = level;

                    return true;
                }
            }

            // Keys and crates are skipped before barrels, and coins and potions are skipped after
            // them.
            foreach (BarrelLevelObject currentLevelObject in BarrelLevelObjects)
            {
                if (currentLevelObject.Guid == guid)
                {
                    currentLevelObject.Level = level;

                    return true;
                }
            }

            foreach (GhostLevelObject currentLevelObject in GhostLevelObjects)
            {
                if (currentLevelObject.Guid == guid)
                {
                    currentLevelObject.Level = level;

                    return true;
                }
            }

            foreach (GoblinLevelObject currentLevelObject in GoblinLevelObjects)
            {
                if (currentLevelObject.Guid == guid)
                {
                    currentLevelObject.Level = level;

                    return true;
                }
            }

            foreach (WatchmanLevelObject currentLevelObject in WatchmanLevelObjects)
            {
                if (currentLevelObject.Guid == guid)
                {
                    currentLevelObject.Level = level;

                    return true;
                }
            }

            // Wallmen are the last array searched; exits, portal keys and portals are never
            // scanned.
            foreach (WallmanLevelObject currentLevelObject in WallmanLevelObjects)
            {
                if (currentLevelObject.Guid == guid)
                {
                    currentLevelObject.Level = level;

                    return true;
                }
            }

            // No searched object had the Guid, so nothing was changed. A fresh instance with only
            // empty arrays always lands here.
            return false;
        }

        /// <summary>
        /// Field objects are read only by Equals, which compares them by count and position;
        /// neither ApproveLevelObjects nor UpdageObjectLevel touches them. Setting this to null
        /// makes Equals throw on this instance.
        /// </summary>
        public FieldLevelObject[] FieldLevelObjects { get; set; }
        /// <summary>
        /// The only member that is not an array and is not set by the constructor, so it is null
        /// until assigned. Equals compares it before anything else and throws if it is still null
        /// on this instance.
        /// </summary>
        public PlayerLevelObject PlayerLevelObject { get; set; }
        /// <summary>
        /// Each array property can be swapped by a caller. Because the methods loop over the
        /// current arrays, objects in a replaced array are no longer approved, compared or updated
        /// through this definition.
        /// </summary>
        public SpikesLevelObject[] SpikesLevelObjects { get; set; }
        public TrapLevelObject[] TrapLevelObjects { get; set; }
        public SinglePassLevelObject[] SinglePassLevelObjects { get; set; }
        public TriggeredPassLevelObject[] TriggeredPassLevelObjects { get; set; }
        public AcidLevelObject[] AcidLevelObjects { get; set; }
        public IceLevelObject[] IceLevelObjects { get; set; }
        public SwampLevelObject[] SwampLevelObjects { get; set; }
        public CannonTowerLevelObject[] CannonTowerLevelObjects { get; set; }
        public LaserTowerLevelObject[] LaserTowerLevelObjects { get; set; }
        public RotatingTowerLevelObject[] RotatingTowerLevelObjects { get; set; }
        public HarmonicTowerLevelObject[] HarmonicTowerLevelObjects { get; set; }
        /// <summary>
        /// Keys, like crates, coins, potions, ice, swamps, exits and portal items, are approved and
        /// compared but never reached by UpdageObjectLevel.
        /// </summary>
        public KeyLevelObject[] KeyLevelObjects { get; set; }
        public CrateLevelObject[] CrateLevelObjects { get; set; }
        public BarrelLevelObject[] BarrelLevelObjects { get; set; }
        public CoinsLevelObject[] CoinsLevelObjects { get; set; }
        public MagicPotionLevelObject[] MagicPotionLevelObjects { get; set; }
        public GhostLevelObject[] GhostLevelObjects { get; set; }
        public GoblinLevelObject[] GoblinLevelObjects { get; set; }
        public WatchmanLevelObject[] WatchmanLevelObjects { get; set; }
        public WallmanLevelObject[] WallmanLevelObjects { get; set; }
        public ExitLevelObject[] ExitLevelObjects { get; set; }
        public PortalKeyLevelObject[] PortalKeyLevelObjects { get; set; }
        /// <summary>
        /// Portals are the last array approved and the last one length-checked and compared in
        /// Equals.
        /// </summary>
        public PortalLevelObject[] PortalLevelObjects { get; set; }
    }
}
