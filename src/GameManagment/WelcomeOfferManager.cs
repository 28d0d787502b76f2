/*
 * Builds the welcome offer from the promotion product and keeps its state in storage: the product,
 * the server time it first became known, the last time it was shown and whether it was bought.
 * IsEnabled combines the bought flag with the remaining time from GetSecondsToEnd. CanShow adds a
 * limit of one showing per server-time day, which SetShowed records. Buy listens to the IAP
 * manager's events until a result arrives. A matching success marks the offer bought and hands out
 * its coins, gems, lives and ghost boosters.
 */
using System;
using System.Linq;
using Passage.Assets.Scripts.GameManagment.Server;
using UnityEngine.Purchasing;

namespace Passage.Assets.Scripts.GameManagment
{
    /// <summary>
    /// The one-off starter pack: the server's promotion product. It runs for its number of hours
    /// from the first start that knew it (no end when hours is 0), is offered at most once a day,
    /// and can be bought once.
    /// </summary>
    public class WelcomeOfferManager : IWelcomeOfferManager
    {
        private const string ProductKey = "WelcomeOffer_Product";
        /// <summary>
        /// Written once, when an offer first exists; later starts keep it, so the offer's time runs
        /// from that first start.
        /// </summary>
        private const string StartTimeKey = "WelcomeOffer_StartTime";
        private const string LastShowedKey = "WelcomeOffer_LastShowed";
        private const string IsBoughtKey = "WelcomeOffer_IsBought";

        private readonly IIAPManager _iapManager;
        private readonly IStoreManager _storeManager;
        private readonly ILevelBoosterManager _levelBoosterManager;
        private readonly IStorageManager _storageManager;
        private readonly ITimeManager _timeManager;
        private readonly ISerializer _serializer;
        private readonly IEventRaiser _eventRaiser;

        private WelcomeOfferItemData _offer;

        public WelcomeOfferManager(IIAPManager iapManager, IStoreManager storeManager, ILevelBoosterManager levelBoosterManager,
                                   IStorageManager storageManager, ITimeManager timeManager, ISerializer serializer, IEventRaiser eventRaiser)
        {
            _serializer = serializer;
            _iapManager = iapManager;
            _storeManager = storeManager;
            _levelBoosterManager = levelBoosterManager;
            _storageManager = storageManager;
            _timeManager = timeManager;
            _eventRaiser = eventRaiser;
        }

        public event EventHandler<System.EventArgs> OnBoughtSuccess;
        public event EventHandler<System.EventArgs> OnBoughtFailure;

        /// <summary>
        /// Kept in memory only and set by every Initialize call, including one that finds no offer.
        /// </summary>
        public bool IsProductsLoaded { get; private set; }

        /// <summary>
        /// A null or empty list keeps the offer saved by an earlier start.
        /// </summary>
        public void Initialize(ProductItem[] products)
        {
            ProductItem product;
            if (products == null || !products.Any())
            {
                // Falls back to the offer saved by an earlier start.
                product = _serializer.Deserialize<ProductItem>(_storageManager.GetStorageString(ProductKey));
            }
            else
            {
                // A non-empty list without a promotion gives null, and that null is saved,
                // replacing any earlier offer.
                product = products.FirstOrDefault(x => x.IsPromotion);
                _storageManager.SetStorageValue(ProductKey, _serializer.Serialize(product));
            }
            // Life, Ghost and Hours arrive as strings and go through ToInt, so missing or
            // malformed values become 0; Hours of 0 makes GetSecondsToEnd return null, so the
            // offer has no end.
            _offer = product == null ? null : new WelcomeOfferItemData(product.ItemId, product.ProductId, product.Title,
                product.Price, string.Empty, product.Coin, product.Gem, ToInt(product.Life), ToInt(product.Ghost), ToInt(product.Hours));
            if (_offer != null && !_storageManager.GetStorageTimeStamp(StartTimeKey).HasValue)
            {
                _storageManager.SetStorageValue(StartTimeKey, _timeManager.GetServerTime());
            }
            IsProductsLoaded = true;
        }

        public WelcomeOfferItemData Get()
        {
            return _offer;
        }

        public void Buy()
        {
            // With no offer the failure event is raised at once and the IAP manager is not asked.
            if (_offer == null)
            {
                _eventRaiser.RaiseEvent(OnBoughtFailure, () => new System.EventArgs());
                return;
            }
            _iapManager.OnIapPurchaseSuccessed += IapManager_OnIapPurchaseSuccessed;
            _iapManager.OnIapPurchaseFailed += IapManager_OnIapPurchaseFailed;
            _iapManager.Purchase(_offer.ProductId);
        }

        public bool CanShow()
        {
            if (!IsEnabled())
            {
                return false;
            }
            var lastShowed = _storageManager.GetStorageTimeStamp(LastShowedKey);
            // Compares calendar dates of server time: a showing at 23:50 one day allows another at
            // 00:10 the next.
            return !lastShowed.HasValue || lastShowed.Value.Date != _timeManager.GetServerTime().Date;
        }

        public bool IsEnabled()
        {
            if (_offer == null || _storageManager.GetStorageBoolean(IsBoughtKey) == true)
            {
                return false;
            }
            var secondsToEnd = GetSecondsToEnd();
            // Having no end time (Hours of 0 or no start time) keeps the offer enabled until it is
            // bought.
            return !secondsToEnd.HasValue || secondsToEnd.Value > 0;
        }

        public int? GetSecondsToEnd()
        {
            var startTime = _storageManager.GetStorageTimeStamp(StartTimeKey);
            if (_offer == null || _offer.Hours <= 0 || !startTime.HasValue)
            {
                return null;
            }
            // Example: a start at 10:00 with Hours 24 and a server time of 09:00 the next day
            // gives 3600; once past the end the value is clamped to 0, and the cast drops
            // fractions of a second.
            var left = startTime.Value.AddHours(_offer.Hours) - _timeManager.GetServerTime();
            return Math.Max(0, (int)left.TotalSeconds);
        }

        public void SetShowed()
        {
            // Until a showing is recorded here, CanShow keeps returning true for that day.
            _storageManager.SetStorageValue(LastShowedKey, _timeManager.GetServerTime());
        }

        private void IapManager_OnIapPurchaseSuccessed(object sender, EventArgs<Product> e)
        {
            // A success for another product is ignored and the handlers stay attached.
            if (e.Data == null || e.Data.definition.id != _offer.ProductId)
            {
                return;
            }
            Detach();

            // Marked bought first, which turns IsEnabled false; each reward is given even when its
            // amount is 0.
            _storageManager.SetStorageValue(IsBoughtKey, true);
            _storeManager.GiveCoins(_offer.Coins, ResourceItemType.Shop, _offer.ProductId);
            _storeManager.GiveGems(_offer.Gems, ResourceItemType.Shop, _offer.ProductId);
            _storeManager.GiveLives(_offer.Lifes, ResourceItemType.Shop, _offer.ProductId);
            _levelBoosterManager.AddGhostBooster(_offer.Ghosts);
            _eventRaiser.RaiseEvent(OnBoughtSuccess, () => new System.EventArgs());
        }

        private void IapManager_OnIapPurchaseFailed(object sender, EventArgs<Product> e)
        {
            // Any failure ends the purchase, whatever its product.
            Detach();
            _eventRaiser.RaiseEvent(OnBoughtFailure, () => new System.EventArgs());
        }

        private void Detach()
        {
            _iapManager.OnIapPurchaseSuccessed -= IapManager_OnIapPurchaseSuccessed;
            _iapManager.OnIapPurchaseFailed -= IapManager_OnIapPurchaseFailed;
        }

        private static int ToInt(string value)
        {
            int result;
            // Example: "3" gives 3, while null, "" or "three" give 0.
            return int.TryParse(value, out result) ? result : 0;
        }
    }
}
