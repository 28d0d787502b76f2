/*
 * String ids for upgrade goods, grouped by subject: life, vault, passage active, passage ground,
 * ammo and keys. The same six subjects make up AttributeType. Each id is the subject, then
 * upgrade, then c for capacity or p for period with a level number. For example, the vault's
 * second period level is vault_upgrade_p2.
 */
namespace Passage.Assets.Scripts.GameManagment.Model
{
    public struct StoreGoodUpgradesIds
    {
        /// <summary>
        /// Life capacity, four levels, c1 to c4.
        /// </summary>
        public const string LifeCapacityU1 = "life_upgrade_c1";
        public const string LifeCapacityU2 = "life_upgrade_c2";
        public const string LifeCapacityU3 = "life_upgrade_c3";
        public const string LifeCapacityU4 = "life_upgrade_c4";

        /// <summary>
        /// Life period has six levels, two more than any other group.
        /// </summary>
        public const string LifePeriodU1 = "life_upgrade_p1";
        public const string LifePeriodU2 = "life_upgrade_p2";
        public const string LifePeriodU3 = "life_upgrade_p3";
        public const string LifePeriodU4 = "life_upgrade_p4";
        public const string LifePeriodU5 = "life_upgrade_p5";
        public const string LifePeriodU6 = "life_upgrade_p6";

        /// <summary>
        /// Vault capacity, four levels.
        /// </summary>
        public const string VaultCapacityU1 = "vault_upgrade_c1";
        public const string VaultCapacityU2 = "vault_upgrade_c2";
        public const string VaultCapacityU3 = "vault_upgrade_c3";
        public const string VaultCapacityU4 = "vault_upgrade_c4";

        /// <summary>
        /// Vault period, four levels; only life and vault have period groups.
        /// </summary>
        public const string VaultPeriodU1 = "vault_upgrade_p1";
        public const string VaultPeriodU2 = "vault_upgrade_p2";
        public const string VaultPeriodU3 = "vault_upgrade_p3";
        public const string VaultPeriodU4 = "vault_upgrade_p4";

        /// <summary>
        /// Passage active ids use passage_active as their subject; from here on every group has
        /// four capacity levels and no period ones.
        /// </summary>
        public const string PassageActiveU1 = "passage_active_upgrade_c1";
        public const string PassageActiveU2 = "passage_active_upgrade_c2";
        public const string PassageActiveU3 = "passage_active_upgrade_c3";
        public const string PassageActiveU4 = "passage_active_upgrade_c4";

        /// <summary>
        /// Passage ground, four capacity levels.
        /// </summary>
        public const string PassageGroundU1 = "passage_ground_upgrade_c1";
        public const string PassageGroundU2 = "passage_ground_upgrade_c2";
        public const string PassageGroundU3 = "passage_ground_upgrade_c3";
        public const string PassageGroundU4 = "passage_ground_upgrade_c4";

        /// <summary>
        /// Ammo, four capacity levels.
        /// </summary>
        public const string AmmoU1 = "ammo_upgrade_c1";
        public const string AmmoU2 = "ammo_upgrade_c2";
        public const string AmmoU3 = "ammo_upgrade_c3";
        public const string AmmoU4 = "ammo_upgrade_c4";

        /// <summary>
        /// Keys, four capacity levels, closing the list.
        /// </summary>
        public const string KeysU1 = "keys_upgrade_c1";
        public const string KeysU2 = "keys_upgrade_c2";
        public const string KeysU3 = "keys_upgrade_c3";
        public const string KeysU4 = "keys_upgrade_c4";
    }
}
