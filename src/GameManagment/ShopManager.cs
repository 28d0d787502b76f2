/*
 * Keeps the shop's list of currency packs, built from product data that is saved in storage so a
 * later start can show packs before the server answers. Initialize saves new products and rebuilds
 * the list. When the IAP manager reports that its store is ready, the store's local prices are
 * copied onto the matching items. Buy remembers the pack in _itemInPurchase and listens to the IAP
 * manager's purchase events until a result arrives. A matching success credits the gems or coins
 * through the store manager and raises OnBoughtSuccess, and a failure raises OnBoughtFailure.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Passage.Assets.Scripts.GameManagment.Model;
using Passage.Assets.Scripts.GameManagment.Server;
using UnityEngine.Purchasing;

namespace Passage.Assets.Scripts.GameManagment
{
    /// <summary>
    /// The gem and coin packs of the shop, made from the server's products (all but the welcome
    /// offer's promotion). A pack is bought through the in-app purchase manager and credited once
    /// the purchase has been confirmed.
    /// </summary>
    public class ShopManager : IShopManager
    {
        /// <summary>
        /// Storage key of the serialized product array, promotion included; SetItems drops the
        /// promotion when it builds packs.
        /// </summary>
        private const string ProductsKey = "Shop_Products";
        /// <summary>
        /// Storage key of the flag Initialize sets once it has saved a non-empty product list; the
        /// flag stays set across starts.
        /// </summary>
        private const string IsProductsLoadedKey = "Shop_IsProductsLoaded";

        private readonly IIAPManager _iapManager;
        private readonly IStoreManager _storeManager;
        private readonly IStorageManager _storageManager;
        private readonly ISerializer _serializer;
        private readonly IEventRaiser _eventRaiser;

        private List<ShopItemData> _shopItems = new List<ShopItemData>();
        /// <summary>
        /// The pack whose purchase is pending; Buy sets it and Detach clears it, so it is null
        /// between purchases.
        /// </summary>
        private ShopItemData _itemInPurchase;

        public ShopManager(IIAPManager iapManager, IStoreManager storeManager, IStorageManager storageManager, ISerializer serializer, IEventRaiser eventRaiser)
        {
            _iapManager = iapManager;
            _storeManager = storeManager;
            _storageManager = storageManager;
            _serializer = serializer;
            _eventRaiser = eventRaiser;
            // Subscribed before the saved products are loaded; the saved products give a shop list
            // at once, before the server sends new ones, and SetItems treats a null array as no
            // products.
            _iapManager.OnInitializedSuccessed += IapManager_OnInitializedSuccessed;
            SetItems(_serializer.Deserialize<ProductItem[]>(_storageManager.GetStorageString(ProductsKey)));
        }

        public event EventHandler<EventArgs<ShopItemData>> OnBoughtSuccess;
        public event EventHandler<EventArgs<ShopItemData>> OnBoughtFailure;

        public bool IsProductsLoaded
        {
            // Read from storage, so products saved by an earlier start count as loaded before
            // Initialize is called in this start.
            get { return _storageManager.GetStorageBoolean(IsProductsLoadedKey) == true; }
        }

        /// <summary>
        /// A null or empty list keeps the products saved by an earlier start.
        /// </summary>
        public void Initialize(ProductItem[] products)
        {
            // Products are saved before the list is rebuilt, so the next start's constructor
            // builds the same packs.
            if (products == null || !products.Any())
            {
                return;
            }
            _storageManager.SetStorageValue(ProductsKey, _serializer.Serialize(products));
            _storageManager.SetStorageValue(IsProductsLoadedKey, true);
            SetItems(products);
        }

        private void SetItems(ProductItem[] products)
        {
            // Replaces the list rather than changing it, so a list already returned by
            // GetShopItems keeps the old packs.
            _shopItems = (products ?? new ProductItem[0])
                .Where(x => !x.IsPromotion)
                .Select(CreateShopItem)
                .ToList();
        }

        public List<ShopItemData> GetShopItems()
        {
            return _shopItems;
        }

        /// <summary>
        /// The smallest pack of the currency that covers the amount, or else the largest one.
        /// </summary>
        public ShopItemData GetClosestShopItem(string currencyId, int currencyAmount)
        {
            // Example: coin packs of 100, 500 and 1200 with a need of 300 give the 500 pack; a
            // need of 2000 gives the 1200 pack; a currency with no packs gives null.
            var items = _shopItems.Where(x => x.CurrencyId == currencyId).OrderBy(x => x.CurrencyAmount).ToList();
            return items.FirstOrDefault(x => x.CurrencyAmount >= currencyAmount) ?? items.LastOrDefault();
        }

        public void Buy(ShopItemData shopItem)
        {
            _itemInPurchase = shopItem;
            // Handlers are attached before Purchase so a result reported during the call is still
            // caught; they stay attached until a matching success or any failure calls Detach.
            _iapManager.OnIapPurchaseSuccessed += IapManager_OnIapPurchaseSuccessed;
            _iapManager.OnIapPurchaseFailed += IapManager_OnIapPurchaseFailed;
            _iapManager.Purchase(shopItem.ProductId);
        }

        private void IapManager_OnIapPurchaseSuccessed(object sender, EventArgs<Product> e)
        {
            var item = _itemInPurchase;
            // A success for another product, or one with no purchase pending, is ignored and the
            // handlers stay attached.
            if (item == null || e.Data == null || e.Data.definition.id != item.ProductId)
            {
                return;
            }
            // The pack was copied to a local because Detach clears _itemInPurchase, and the pack
            // is still needed for the credit and the event.
            Detach();

            // Any currency other than gems is credited as coins.
            if (item.CurrencyId == StoreCurrencyIds.Gem)
            {
                _storeManager.GiveGems(item.CurrencyAmount, ResourceItemType.Shop, item.ProductId);
            }
            else
            {
                _storeManager.GiveCoins(item.CurrencyAmount, ResourceItemType.Shop, item.ProductId);
            }
            _eventRaiser.RaiseEvent(OnBoughtSuccess, () => new EventArgs<ShopItemData>(item));
        }

        private void IapManager_OnIapPurchaseFailed(object sender, EventArgs<Product> e)
        {
            // Read before Detach clears it; failures are not matched by product, so any reported
            // failure ends the pending purchase.
            var item = _itemInPurchase;
            Detach();
            _eventRaiser.RaiseEvent(OnBoughtFailure, () => new EventArgs<ShopItemData>(item));
        }

        private void Detach()
        {
            _iapManager.OnIapPurchaseSuccessed -= IapManager_OnIapPurchaseSuccessed;
            _iapManager.OnIapPurchaseFailed -= IapManager_OnIapPurchaseFailed;
            _itemInPurchase = null;
        }

        /// <summary>
        /// The store's prices replace the server's once the store is ready; a product the store
        /// gives no price for keeps the server's.
        /// </summary>
        private void IapManager_OnInitializedSuccessed(object sender, EventArgs<Product[]> e)
        {
            if (e.Data == null)
            {
                return;
            }
            // Products without a positive localized price keep the server's price; every shop item
            // with the product's id is updated.
            foreach (var product in e.Data.Where(x => x.metadata.localizedPrice > 0))
            {
                foreach (var item in _shopItems.Where(x => x.ProductId == product.definition.id))
                {
                    // Invariant culture keeps a dot as the decimal separator whatever the device's
                    // locale, so 0.99 is passed rather than 0,99.
                    item.UpdatePriceAndCurrencyFromMarket(product.metadata.localizedPrice.ToString(CultureInfo.InvariantCulture), product.metadata.isoCurrencyCode);
                }
            }
        }

        private static ShopItemData CreateShopItem(ProductItem product)
        {
            // A product with Gem above zero becomes a gem pack of Gem gems; otherwise it becomes a
            // coin pack of Coin coins.
            var isGems = product.Gem > 0;
            bool isBestOffer;
            // BestOffer arrives as a string; bool.TryParse accepts "true" in any letter case, and
            // null or any other text leaves isBestOffer false.
            bool.TryParse(product.BestOffer, out isBestOffer);
            return new ShopItemData(product.ItemId, product.ProductId,
                isGems ? StoreCurrencyIds.Gem : StoreCurrencyIds.Coin,
                product.Title,
                isGems ? product.Gem : product.Coin,
                product.Price, string.Empty, isBestOffer, product.Discount);
        }
    }
}
