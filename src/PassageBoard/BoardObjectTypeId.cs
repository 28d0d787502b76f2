using System;

namespace Passage.Assets.Scripts.PassageBoard
{
    /// <summary>
    /// Members take consecutive values from zero, and COUNT equals the number of IDs only while it
    /// stays last. Obsolete members keep their slots so later values do not shift.
    /// </summary>
    public enum BoardObjectTypeId
    {
        Player,
        Wall,
        Field,
        Consumable,
        Crate,
        Chest,
        /// <summary>
        /// Kept to preserve the numbering of the members after it.
        /// </summary>
        [Obsolete] Tower,
        Spikes,
        Trap,
        FloorHole,
        TowerCannon,
        TowerLaser,
        [Obsolete] TowerRotating,
        TowerHarmonic,
        Key,
        PortalKey,
        Portal,
        Coins,
        Barrel,
        BarrelExplosion,
        Ghost,
        Goblin,
        Watchman,
        Wallman,
        Bullet,
        Exit,
        Lighting,
        Chain,
        CannonBall,
        Ice,
        Swamp,
        Start,
        MagicPotion,
        TriggeredPass,
        TriggeredPassTrigger,
        SinglePass,

        // Add new IDs above this line.

        /// <summary>
        /// The number of board object IDs.
        /// This constant should always stay
        /// as the last element in this enum.
        /// </summary>
        COUNT,
    }
}
