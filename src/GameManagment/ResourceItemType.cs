/*
 * Tags the source or sink of a resource change, with Unknown at zero as the default value.
 * IStoreManager, IStoreTakerManager and IResourceAnalyticsManager take one alongside an item id.
 */
namespace Passage.Assets.Scripts.GameManagment
{
    public enum ResourceItemType
    {
        Unknown = 0,
        Level = 1,
        Challange = 2,
        Wardrobe = 3,
        Castle = 4,
        RewardedVideo = 5,
        DailyReward = 6,
        Vault = 7,
        Experience = 8,
        Editor = 9,
        Princess = 10,
        Time = 11,
        Boost = 12,
        Shop = 13,
        Exchange = 14,
        Fb = 15
    }
}
