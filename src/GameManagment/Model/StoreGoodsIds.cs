/*
 * String IDs for store goods, kept as constants so every store lookup uses the same spelling. The
 * struct holds only const members, so it never needs an instance.
 */
namespace Passage.Assets.Scripts.GameManagment.Model
{
    public struct StoreGoodsIds
    {
        public const string NoAds = "no_ads";
        public const string LifeCapacity = "life_capacity";
        public const string LifePeriod = "life_period";
        public const string VaultCapacity = "vault_capacity";
        public const string VaultPeriod = "vault_period";
        public const string PassageGround = "passage_ground";
        public const string PassageActive = "passage_active";
        public const string Ammo = "ammo";
        public const string Keys = "keys";
    }
}
