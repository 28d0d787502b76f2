/*
 * Declares fourteen analytics category names as string constants on a struct with no instance
 * data. Each value equals its field name, so Store holds "Store".
 */
namespace Passage.Assets.Scripts.GameManagment
{
    public struct AnalyticsCategoryName
    {
        public const string Store = "Store";
        public const string Level = "Level";
        public const string Story = "Story";
        public const string Gameplay = "Gameplay";
        public const string Challenge = "Challenge";
        public const string Editor = "Editor";
        public const string Options = "Options";
        public const string Castle = "Castle";
        /// <summary>
        /// The three rewarded-video categories are kept as separate values.
        /// </summary>
        public const string LifeRewardingVideo = "LifeRewardingVideo";
        public const string LevelRewardingVideo = "LevelRewardingVideo";
        public const string PrincessSkipRewardingVideo = "PrincessSkipRewardingVideo";
        public const string Purchase = "Purchase";
        public const string Boost = "Boost";
        public const string Advertisement = "Advertisement";
    }
}
