/*
 * Keeps the player's coins, gems, lives and experience as integer balances in IStorageManager, one
 * key per currency, and announces every change. All give and take calls go through GiveCurrency or
 * TakeCurrency. These read the stored balance, write the new one, log positive amounts to resource
 * analytics, and raise the event that matches the currency key. Experience is stored as one
 * running total, and GetExperience turns it into a level on each read from the configured
 * first-level capacity and level multiplier. Premium mode changes what the gem and life balances
 * report, but the give and take paths read storage directly.
 */
namespace Passage.Assets.Scripts.GameManagment
{
    using System;


    public class StoreManager : IStoreManager
    {
        #region Event handlers

        public event EventHandler<CurrencyChangedEventArgs<int>> OnCoinsChanged;

        public event EventHandler<CurrencyChangedEventArgs<Experience>> OnExperienceChanged;

        public event EventHandler<CurrencyChangedEventArgs<int>> OnGemsChanged;

        public event EventHandler<System.EventArgs> OnInitialized;

        public event EventHandler<CurrencyChangedEventArgs<int>> OnLivesChanged;

        public event EventHandler<CurrencyChangedEventArgs<Experience>> OnExperienceLevelChanged;

        #endregion

        #region Constants

        /// <summary>
        /// These strings are both the storage keys and the selectors in OnCurrencyBalanceChanged,
        /// so changing one leaves balances saved under the old key unread.
        /// </summary>
        public const string CoinCurrency = "Store_Coins";

        public const string GemCurrency = "Store_Gems";

        public const string LifeCurrency = "Store_Life";

        public const string ExperienceCurrency = "Store_Experience";

        /// <summary>
        /// Written into storage the first time the lives balance is read through GetLivesBalance.
        /// </summary>
        public const int StartLifeCurrency = 10;

        #endregion

        #region Fields

        private readonly IStorageManager _storageManager;

        private readonly IAttributeManager _attributeManager;

        private readonly IVersionManager _versionManager;

        private readonly IConfigManager _configManager;

        private readonly IResourceAnalyticsManager _resourceAnalyticsManager;

        private readonly IEventRaiser _eventRaiser;

        #endregion

        #region Constructors

        public StoreManager(IStorageManager storageManager, IAttributeManager attributeManager, IVersionManager versionManager, IConfigManager configManager, IResourceAnalyticsManager resourceAnalyticsManager, IEventRaiser eventRaiser)
        {
            this._storageManager = storageManager;
            this._attributeManager = attributeManager;
            this._versionManager = versionManager;
            this._configManager = configManager;
            this._resourceAnalyticsManager = resourceAnalyticsManager;
            this._eventRaiser = eventRaiser;
            this.IsNewExperienceLevel = false;
        }

        #endregion

        #region Properties

        /// <summary>
        /// GiveExperience sets this to true when a level is gained; this class never resets it, so
        /// callers clear it through the setter.
        /// </summary>
        public bool IsNewExperienceLevel { get; set; }

        #endregion

        public void Initialize()
        {
            // Only raises OnInitialized; balances are read from storage when asked for, not loaded
            // here.
            this._eventRaiser.RaiseEvent(this.OnInitialized, () => new System.EventArgs());
        }

        #region Balances

        public int GetCoinsBalance()
        {
            return GetCurrencyBalance(StoreManager.CoinCurrency);
        }

        public int GetGemsBalance()
        {
            if (this._versionManager.PremiumMode) return 0;

            return GetCurrencyBalance(StoreManager.GemCurrency);
        }

        public int GetLivesBalance()
        {
            // Premium mode reports one life; otherwise a missing balance is seeded with
            // StartLifeCurrency and saved.
            if (this._versionManager.PremiumMode) return 1;

            return GetCurrencyBalance(StoreManager.LifeCurrency, StoreManager.StartLifeCurrency);
        }

        public Experience GetExperience()
        {
            var experience = GetCurrencyBalance(StoreManager.ExperienceCurrency);
            var level = 1;
            var firstCapacity = this._configManager.ExperienceFirstLevelCapacity;
            var experienceDivider = experience;

            // experienceDivider starts equal to the total and only shrinks, so the loop ends at
            // the break once the remainder no longer exceeds the current level's capacity. Take a
            // capacity of 100, a multiplier of 1.5 and a total of 300. That leaves 200 at level 2
            // with capacity 150, then 50 at level 3 with capacity 225, and 50 minus 225 stops the
            // loop. A remainder equal to the capacity does not level up, so a total of 100 stays
            // at level 1.
            while (experience >= experienceDivider)
            {
                var temp = experienceDivider - firstCapacity;
                if (temp > 0)
                {
                    level++;
                    experienceDivider = temp;
                    // Math.Round uses banker's rounding by default, so a product of 4.5 becomes 4
                    // and 7.5 becomes 8.
                    firstCapacity = (int)Math.Round(firstCapacity * this._configManager.ExperienceLevelMultiplier);
                }
                else
                {
                    break;
                }
            }

            // Passes the level, the experience left within it, that level's capacity and the
            // total, in that order.
            return new Experience(level, experienceDivider, firstCapacity, experience);
        }

        #endregion

        #region Can Take Checks

        public bool CanTakeCoins(int numberOfCoins)
        {
            var balance = GetCoinsBalance();
            return CanTakeCurrency(numberOfCoins, balance);
        }

        /// <summary>
        /// Uses GetGemsBalance, so in premium mode any positive amount fails.
        /// </summary>
        public bool CanTakeGems(int numberOfGems)
        {
            var balance = GetGemsBalance();
            return CanTakeCurrency(numberOfGems, balance);
        }

        #endregion

        #region Exchangers

        public void ExchangeGemsToCoins(int coins)
        {
            // The gem cost is rounded up; with a ratio of 0.1, 25 coins cost 2.5 and so 3 gems.
            // The balance is checked before anything is taken, so a shortfall throws without
            // changing either balance.
            var costInGems = Convert.ToInt32(Math.Ceiling((decimal)coins * this._configManager.StoreExchangeGemsToCoinsRatio));
            if (costInGems > GetGemsBalance()) throw new InvalidOperationException("You don't have enough gems");
            TakeGems(costInGems, ResourceItemType.Exchange, "exchange");
            GiveCoins(coins, ResourceItemType.Exchange, "exchange");
        }

        public int GetCoinsFromGems(int gems)
        {
            // Divides by the same ratio and rounds up, so with a ratio of 0.1, 3 gems give 30
            // coins.
            return Convert.ToInt32(Math.Ceiling((decimal)gems / this._configManager.StoreExchangeGemsToCoinsRatio));
        }

        #endregion

        #region Give \ Take Balance

        public int BonusLivesForRewardedVideo { get; set; }

        public int GiveCoins(int numberOfCoins, ResourceItemType itemType, string itemId)
        {
            return GiveCurrency(StoreManager.CoinCurrency, numberOfCoins, ResourceCurrency.Coin, itemType, itemId);
        }

        public int GiveGems(int numberOfGems, ResourceItemType itemType, string itemId)
        {
            return GiveCurrency(StoreManager.GemCurrency, numberOfGems, ResourceCurrency.Gem, itemType, itemId);
        }

        public int GiveLives(int numberOfLifes, ResourceItemType itemType, string itemId)
        {
            // Reading the balance first also seeds the starting lives. The amount is then cut so
            // the balance does not go past the capacity.
            var maxLifeCapacity = this._attributeManager.GetMaxLifeCapacity();
            var currentCapacity = GetLivesBalance();
            // With a capacity of 5 and 3 lives, a grant of 4 becomes 2. If ForceGiveLives has
            // already pushed the balance past capacity, the grant becomes 0, yet GiveCurrency
            // still writes the balance and raises OnLivesChanged.
            if (currentCapacity + numberOfLifes > maxLifeCapacity) numberOfLifes = Math.Max(0, maxLifeCapacity - currentCapacity);

            return GiveCurrency(StoreManager.LifeCurrency, numberOfLifes, ResourceCurrency.Life, itemType, itemId);
        }

        public int ForceGiveLives(int numberOfLifes, ResourceItemType itemType, string itemId)
        {
            // Skips the capacity check, so the balance can rise above GetMaxLifeCapacity.
            return GiveCurrency(StoreManager.LifeCurrency, numberOfLifes, ResourceCurrency.Life, itemType, itemId);
        }

        public Experience GiveExperience(int numberOfExperience, ResourceItemType itemType, string itemId)
        {
            var previousExperience = GetExperience();
            // GiveCurrency already raises OnExperienceChanged, so subscribers see that event
            // before any level-change event below.
            GiveCurrency(StoreManager.ExperienceCurrency, numberOfExperience, ResourceCurrency.Experience, itemType, itemId);
            var currentExperinece = GetExperience();

            if (currentExperinece.Level > previousExperience.Level)
            {
                // Only the returned object and the level-change event carry IsNewLevel; the
                // Experience sent with OnExperienceChanged was built separately and does not have
                // it set.
                currentExperinece.IsNewLevel = true;
                this.IsNewExperienceLevel = true;
                this._eventRaiser.RaiseEvent(this.OnExperienceLevelChanged, new CurrencyChangedEventArgs<Experience>(currentExperinece, numberOfExperience));
            }

            return currentExperinece;
        }

        public int TakeCoins(int numberOfCoins, ResourceItemType itemType, string itemId)
        {
            return TakeCurrency(StoreManager.CoinCurrency, numberOfCoins, ResourceCurrency.Coin, itemType, itemId);
        }

        public int TakeGems(int numberOfGems, ResourceItemType itemType, string itemId)
        {
            return TakeCurrency(StoreManager.GemCurrency, numberOfGems, ResourceCurrency.Gem, itemType, itemId);
        }

        public int TakeLives(int numberOfLifes, ResourceItemType itemType, string itemId)
        {
            return TakeCurrency(StoreManager.LifeCurrency, numberOfLifes, ResourceCurrency.Life, itemType, itemId);
        }

        #endregion

        #region Utils

        private int GetCurrencyBalance(string currency, int? defaultCurrencyBalance = null)
        {
            // A missing key gives 0 unless a default is passed, and only a default is written
            // back; only GetLivesBalance passes one.
            var balance = this._storageManager.GetStorageInt(currency);
            if (balance == null && defaultCurrencyBalance != null)
            {
                balance = defaultCurrencyBalance;
                SetCurrencyBalance(currency, defaultCurrencyBalance.Value);
            }

            return balance != null ? balance.Value : 0;
        }

        private int GiveCurrency(string currency, int numberOfCurrency, ResourceCurrency resourceCurrency, ResourceItemType itemType, string itemId)
        {
            var balance = GetCurrencyBalance(currency);

            var newBalance = balance + numberOfCurrency;
            SetCurrencyBalance(currency, newBalance);

            // Analytics record only positive amounts, but the balance is written and the event
            // raised for any amount, including 0.
            if (numberOfCurrency > 0)
                this._resourceAnalyticsManager.ChangeResource(ResourceFlowType.Add, resourceCurrency, numberOfCurrency, itemType, itemId);

            this.OnCurrencyBalanceChanged(currency, newBalance, numberOfCurrency);

            return newBalance;
        }

        private int TakeCurrency(string currency, int numberOfCurrency, ResourceCurrency resourceCurrency, ResourceItemType itemType, string itemId)
        {
            // Reads storage directly, without the premium-mode values or the starting lives, so
            // lives that were never seeded count as 0 and any positive TakeLives then throws.
            var balance = GetCurrencyBalance(currency);
            ValidateCanTakeCurrencyOrThorwException(numberOfCurrency, balance);

            var newBalance = balance - numberOfCurrency;
            SetCurrencyBalance(currency, newBalance);

            if (numberOfCurrency > 0)
                this._resourceAnalyticsManager.ChangeResource(ResourceFlowType.Substract, resourceCurrency, numberOfCurrency, itemType, itemId);

            // Takes are reported with a negative amount, so a take of 30 arrives as -30.
            this.OnCurrencyBalanceChanged(currency, newBalance, -1 * numberOfCurrency);

            return newBalance;
        }

        private bool ValidateCanTakeCurrencyOrThorwException(int cost, int balance)
        {
            if (!CanTakeCurrency(cost, balance))
            {
                var diff = cost - balance;

                // The exception carries the shortfall: taking 30 from a balance of 20 reports 10.
                throw new NotEnoughBalanceException(diff);
            }

            return true;
        }

        private void SetCurrencyBalance(string currency, int balance)
        {
            this._storageManager.SetStorageValue(currency, balance);
        }

        private bool CanTakeCurrency(int cost, int balance)
        {
            return cost <= balance;
        }

        private void OnCurrencyBalanceChanged(string currency, int balance, int amountAdded)
        {
            // The currency key picks the event; experience sends a freshly computed level rather
            // than the raw total, and an unknown key raises nothing.
            if (currency == StoreManager.CoinCurrency)
                this._eventRaiser.RaiseEvent(this.OnCoinsChanged, new CurrencyChangedEventArgs<int>(balance, amountAdded));

            else if (currency == StoreManager.GemCurrency)
                this._eventRaiser.RaiseEvent(this.OnGemsChanged, new CurrencyChangedEventArgs<int>(balance, amountAdded));

            else if (currency == StoreManager.LifeCurrency)
                this._eventRaiser.RaiseEvent(this.OnLivesChanged, new CurrencyChangedEventArgs<int>(balance, amountAdded));

            else if (currency == StoreManager.ExperienceCurrency)
                this._eventRaiser.RaiseEvent(this.OnExperienceChanged, new CurrencyChangedEventArgs<Experience>(GetExperience(), amountAdded));
        }

        #endregion
    }
}
