/*
 * Player currencies and experience: balances for coins, gems and lives, experience as its own
 * Experience type, and give and take methods for each. Every give and take tags the change with a
 * ResourceItemType and an item id, as IResourceAnalyticsManager.ChangeResource expects. Gems can
 * be exchanged to coins, and each balance raises a change event.
 */
using System;

namespace Passage.Assets.Scripts.GameManagment
{
    public interface IStoreManager
    {
        void Initialize();
        int GetCoinsBalance();
        int GetGemsBalance();
        int GetLivesBalance();

        bool IsNewExperienceLevel { get; set; }

        Experience GetExperience();

        /// <summary>
        /// Give methods return int, except experience, which returns an Experience.
        /// </summary>
        int GiveCoins(int numberOfCoins, ResourceItemType itemType, string itemId);
        int GiveGems(int numberOfGems, ResourceItemType itemType, string itemId);
        int GiveLives(int numberOfLifes, ResourceItemType itemType, string itemId);
        /// <summary>
        /// Forced variant next to GiveLives, with the same arguments.
        /// </summary>
        int ForceGiveLives(int numberOfLifes, ResourceItemType itemType, string itemId);
        Experience GiveExperience(int numberOfExperience, ResourceItemType itemType, string itemId);

        int TakeCoins(int numberOfCoins, ResourceItemType itemType, string itemId);
        int TakeGems(int numberOfGems, ResourceItemType itemType, string itemId);
        int TakeLives(int numberOfLifes, ResourceItemType itemType, string itemId);
        /// <summary>
        /// The CanTake checks return bool and take only an amount, no item type or id.
        /// </summary>
        bool CanTakeCoins(int numberOfCoins);
        bool CanTakeGems(int numberOfCoins);
        
        /// <summary>
        /// Takes a coin amount, while GetCoinsFromGems converts a gem amount to coins.
        /// </summary>
        void ExchangeGemsToCoins(int coins);
        int GetCoinsFromGems(int gems);

        int BonusLivesForRewardedVideo { get; set; }

        event EventHandler<System.EventArgs> OnInitialized;

        /// <summary>
        /// Change events use CurrencyChangedEventArgs of Int32, except experience, which carries
        /// Experience.
        /// </summary>
        event EventHandler<CurrencyChangedEventArgs<Int32>> OnCoinsChanged;
        event EventHandler<CurrencyChangedEventArgs<Int32>> OnGemsChanged;
        event EventHandler<CurrencyChangedEventArgs<Int32>> OnLivesChanged;

        event EventHandler<CurrencyChangedEventArgs<Experience>> OnExperienceChanged;
    }
}
