/*
 * Holds the string identifiers for board object kinds: portals by color, pickups, wooden and steel
 * crates with wheel variants, towers with plain, "2" and "4" variants, traps, walls, characters,
 * start, exit and player. Most of them are compile-time constants, which callers can use as switch
 * labels and attribute arguments.
 */
namespace Passage.Assets.Scripts.PassageBoard.BoardEditor.UI
{
    public static class BoardObjectName
    {
        /// <summary>
        /// StandardField and WallField are static readonly rather than const, so their values are
        /// read at run time instead of being embedded in calling code at build time.
        /// </summary>
        public readonly static string StandardField = "field-standard";

        public const string VioletPortal = "violet_portal";
        
        public const string BluePortal = "blue_portal";
        
        public const string GreenPortal = "green_portal";
        
        public const string PinkPortal = "pink_portal";

        public const string BlackPortal = "black_portal";

        public const string Key = "key";

        public const string Coins = "coins";

        public const string WoodenCrate = "wood_crate";

        public const string WoodenCrateWheel = "wood_wheel_crate";

        public const string SteelCrate = "steel_crate";

        public const string SteelCrateWheel = "steel_wheel_crate";

        public const string Barrel = "barrel";

        public const string Trap = "trap";

        public const string Hole = "hole";

        public const string Spikes = "spikes";

        public const string Watchman = "watchman";

        public const string Goblin = "goblin";

        public const string Ghost = "ghost";

        /// <summary>
        /// Each tower family has a base name plus "2" and "4" variants, and the suffix is part of
        /// the identifier itself.
        /// </summary>
        public const string TowerCannon = "cannon_tower";

        public const string TowerCannon2 = "cannon_tower2";

        public const string TowerCannon4 = "cannon_tower4";

        public const string TowerLaser = "laser_tower";

        public const string TowerLaser2 = "laser_tower2";

        public const string TowerLaser4 = "laser_tower4";

        public const string TowerWood = "wood_tower";

        public const string TowerWood2 = "wood_tower2";

        public const string TowerWood4 = "wood_tower4";

        public const string MagicPotion = "magic_potion";

        public const string TriggeredPass = "triggered_pass";

        public const string SinglePass = "single_pass";

        public readonly static string WallField = "wall";

        /// <summary>
        /// Wallman only has the right and left names; there is no plain Wallman identifier.
        /// </summary>
        public const string WallmanRight = "wallman_right";

        public const string WallmanLeft = "wallman_left";

        public const string Exit = "exit";

        public const string Start = "start";

        /// <summary>
        /// The only member marked Obsolete.
        /// </summary>
        [System.Obsolete]
        public const string SphereLaser = "";

        public const string Player = "player";
    }
}
