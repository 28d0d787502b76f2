/*
 * Connects the game to Unity IAP and confirms each purchase with the game server before rewarding
 * it. Initialize takes a product list, or falls back to the list cached in storage, and registers
 * every product as consumable. It then starts UnityPurchasing, which reports back through
 * OnInitialized or OnInitializeFailed. Purchase starts a store purchase. ProcessPurchase validates
 * the receipt locally and sends it to the server. The server reply handler raises the success or
 * failure event. The product being confirmed is held in _purchasedProduct between the request and
 * its one-shot server callback.
 */
using System;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Security;
using Passage.Assets.Scripts;
using Passage.Assets.Scripts.GameManagment;
using Passage.Assets.Scripts.GameManagment.Server;


namespace Passage.Assets.Scripts.GameManagment
{
    public class UnityIAPManager : IIAPManager, IStoreListener
    {
        /// <summary>
        /// Storage keys for the cached "products loaded" flag and the serialized product list, so a
        /// later run can initialize without a fresh list.
        /// </summary>
        private const string IsProductsLoadedKey = "IAPManager_IsProductsLoaded";
        private const string ProductsKey = "IAPManager_Products";
        private readonly IAnalyticsManager _analyticsManager;
        private readonly IStorageManager _storageManager;
        private readonly IServerManager _serverManager;
        private readonly ISerializer _serializer;
        private readonly IEventRaiser _eventRaiser;

        private ConfigurationBuilder _builder;
        private IStoreController _storeController;
        private IExtensionProvider _extensionProvider;
        private ProductItem[] _products;
        private WelcomeOfferItemData _welcomeOfferItem;
        private bool _purchaseInProgress;
        /// <summary>
        /// Null means storage has not been read yet. After the first read or after Initialize, the
        /// cached value is used.
        /// </summary>
        private bool? _isProductsLoaded;
        /// <summary>
        /// Holds the product whose confirmation request is waiting for a server reply. It is set by
        /// both Confirm methods and cleared at the end of both reply handlers.
        /// </summary>
        private Product _purchasedProduct; 

        public UnityIAPManager(IAnalyticsManager analyticsManager, IStorageManager storageManager, IServerManager serverManager, ISerializer serializer, IEventRaiser eventRaiser)
        {
            _analyticsManager = analyticsManager;
            _storageManager = storageManager;
            _serverManager = serverManager;
            _serializer = serializer;
            _eventRaiser = eventRaiser;
        }


        public event EventHandler<EventArgs<Product[]>> OnInitializedSuccessed;
        public event EventHandler<EventArgs<string>> OnInitializedFailed;
        public event EventHandler<EventArgs<Product>> OnIapPurchaseSuccessed;
        public event EventHandler<EventArgs<Product>> OnIapPurchaseFailed;

        public bool IsProductsLoaded
        {
            get
            {
                if (_isProductsLoaded == null)
                {
                    // Comparing with true turns a missing stored value into false.
                    _isProductsLoaded = _storageManager.GetStorageBoolean(IsProductsLoadedKey) == true;
                }

                return _isProductsLoaded == true;
            }
        }

        /// <summary>
        /// A non-empty list replaces the cache and marks products as loaded. A null or empty list
        /// falls back to GetLocalProducts, which may return null. In that case InitializeBuilder
        /// registers nothing.
        /// </summary>
        public void Initialize(ProductItem[] products)
        {
            if ((products != null) && products.Any())
            {
                _products = products;
                SaveLocalProducts(products);

                _isProductsLoaded = true;
                _storageManager.SetStorageValue(IsProductsLoadedKey, _isProductsLoaded == true);
            }
            else
            {
                _products = GetLocalProducts();
            }


            var module = StandardPurchasingModule.Instance();
            _builder = ConfigurationBuilder.Instance(module);


            InitializeBuilder(_builder, _products);
            // Initialization is asynchronous. Unity calls OnInitialized or OnInitializeFailed on
            // this instance when it finishes.
            UnityPurchasing.Initialize(this, _builder);
        }

        // Метод покупки
        public void Purchase(string productId)
        {
            // _storeController stays null until OnInitialized runs, so purchases made before then
            // fail at once with a null product in the event args.
            if (_storeController != null)
            {
                _purchaseInProgress = true;
                _analyticsManager.PurchaseClickedEvent(productId);
                _storeController.InitiatePurchase(productId);
            }
            else
            {
                _analyticsManager.LogException(string.Format("IAP Manager: Player try buy {0}, but store has not initialized", productId));
                _eventRaiser.RaiseEvent(OnIapPurchaseFailed, () => new EventArgs<Product>(null));
            }
        }

        // Инициализация покупок сделана успешно
        public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
        {
            _storeController = controller;
            _extensionProvider = extensions;
            // Subscribers receive every product the store controller knows about, not just the
            // configured list.
            _eventRaiser.RaiseEvent(OnInitializedSuccessed, () => new EventArgs<Product[]>(_storeController.products.all));
        }

        // Ошибка при инициализации
        public void OnInitializeFailed(InitializationFailureReason error)
        {
            var sb = new StringBuilder();

            // Refer to the guide for more detailed information about each error
            // here https://docs.unity3d.com/ScriptReference/Purchasing.InitializationFailureReason.html

            sb.AppendLine("Billing failed to initialize!");

            // Any other failure reason leaves only the header line in the message.
            switch (error)
            {
                case InitializationFailureReason.AppNotKnown:
                    sb.AppendLine("Is your App correctly uploaded on the relevant publisher console?");
                    break;
                case InitializationFailureReason.PurchasingUnavailable:
                    sb.AppendLine("Billing disabled!");
                    break;
                case InitializationFailureReason.NoProductsAvailable:
                    sb.AppendLine("No products available for purchase!");
                    break;
            }

            _eventRaiser.RaiseEvent(OnInitializedFailed, () => new EventArgs<string>(sb.ToString()));
        }

        // Процесс покупки
        public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
        {
            // The store has delivered the purchase, so the in-progress flag is cleared before
            // validation, whatever its outcome.
            _purchaseInProgress = false;

            try
            {
                // The validator checks the receipt signature with the embedded store data and the
                // app bundle identifier. It throws IAPSecurityException if the receipt does not
                // pass.
                var validatorPool = new CrossPlatformValidator(GooglePlayTangle.Data(), AppleTangle.Data(), Application.bundleIdentifier);

                var result = validatorPool.Validate(e.purchasedProduct.receipt);

                // A Google Play receipt is confirmed with its transaction id, product id and
                // purchase token. An Apple receipt is confirmed by sending the Payload field of
                // Unity's receipt JSON.
                foreach (var validator in result)
                {
                    var googlePlayReceipt = validator as GooglePlayReceipt;
                    var appleReceipt = validator as AppleInAppPurchaseReceipt;

                    if (googlePlayReceipt != null)
                    {
                        ConfirmGooglePlayPayment(googlePlayReceipt.transactionID, googlePlayReceipt.productID, googlePlayReceipt.purchaseToken, e.purchasedProduct);
                    }
                    else if (appleReceipt != null)
                    {
                        var receipt = _serializer.Deserialize<ProductReceipt>(e.purchasedProduct.receipt);
                        if (receipt != null)
                        {
                            ConfirmApplePayment(receipt.Payload, e.purchasedProduct);
                        }
                    }
                }
            }
            catch (IAPSecurityException)
            {
                _eventRaiser.RaiseEvent(OnIapPurchaseFailed, () => new EventArgs<Product>(e.purchasedProduct));
                // Complete is returned on every path. Rewarding happens later, in the server
                // callbacks, not through a pending transaction.
                return PurchaseProcessingResult.Complete;
            }

            return PurchaseProcessingResult.Complete;
        }

        private void ConfirmGooglePlayPayment(string transactionId, string productId, string purchaseToken, Product purchasedProduct)
        {
            _purchasedProduct = purchasedProduct;

            // The handler is attached before the request is sent and detaches itself on the first
            // reply, so each request is handled once.
            _serverManager.OnConfirmGooglePlayPayment += OnConfirmGooglePlayPayment;
            _serverManager.ConfirmGooglePlayPayment(new ConfirmGooglePlayPaymentRequest(transactionId, productId, purchaseToken));
        }

        private void OnConfirmGooglePlayPayment(object sender, ServerResponse<ConfirmGooglePlayPaymentResponse> e)
        {
            _serverManager.OnConfirmGooglePlayPayment -= OnConfirmGooglePlayPayment;

            // Both the transport result and the server's own verdict must succeed before the
            // purchase is rewarded.
            if (e.IsSuccess && e.Data.IsSuccess)
            {
                string receipt = null;
                string signature = null;

                // The Google receipt is unwrapped twice: the outer JSON holds Payload, and Payload
                // holds json and signature. If either step yields null, both stay null and
                // RealizePurchase falls back to the raw receipt.
                var productReceipt = _serializer.Deserialize<ProductReceipt>(_purchasedProduct.receipt);
                if (productReceipt != null)
                {
                    var payload = _serializer.Deserialize<Payload>(productReceipt.Payload);
                    if (payload != null)                   
                    {
                        receipt = payload.json;
                        signature = payload.signature;
                    }
                }

                RealizePurchase(_purchasedProduct, receipt, signature);
            }
            else
            {
                _eventRaiser.RaiseEvent(OnIapPurchaseFailed, () => new EventArgs<Product>(_purchasedProduct));
            }

            _purchasedProduct = null;
        }

        private void ConfirmApplePayment(string recepeitData, Product purchasedProduct)
        {
            _purchasedProduct = purchasedProduct;

            _serverManager.OnConfirmApplePayment += OnConfirmApplePayment;
            _serverManager.ConfirmApplePayment(new ConfirmApplePaymentRequest(recepeitData));
        }

        private void OnConfirmApplePayment(object sender, ServerResponse<ConfirmApplePaymentResponse> e)
        {
            _serverManager.OnConfirmApplePayment -= OnConfirmApplePayment;

            if (e.IsSuccess && e.Data.IsSuccess)
            {
                // Apple purchases are reported with the full Unity receipt and no signature.
                RealizePurchase(_purchasedProduct, _purchasedProduct.receipt, null);
            }
            else
            {
                _eventRaiser.RaiseEvent(OnIapPurchaseFailed, () => new EventArgs<Product>(_purchasedProduct));
            }

            _purchasedProduct = null;
        }

        // Ошибка покупки
        public void OnPurchaseFailed(Product i, PurchaseFailureReason p)
        {
            _eventRaiser.RaiseEvent(OnIapPurchaseFailed, () => new EventArgs<Product>(i));
            _purchaseInProgress = false;
        }

        // Restore purchases previously made by this customer. Some platforms automatically restore purchases, like Google. 
        // Apple currently requires explicit purchase restoration for IAP.
        public void RestorePurchases()
        {
            // Before OnInitialized has run, the call does nothing.
            if (!IsInitialized())
            {
                return;
            }

            // Explicit restore runs only on iPhone and macOS players. The callback ignores its
            // result.
            if (Application.platform == RuntimePlatform.IPhonePlayer ||
                Application.platform == RuntimePlatform.OSXPlayer)
            {
                var apple = _extensionProvider.GetExtension<IAppleExtensions>();

                apple.RestoreTransactions((result) => { });
            }
            else
            {
                // Purchases are automatically restored
            } 
        }

        private bool IsInitialized()
        {
            return (_storeController != null && _extensionProvider != null);
        }

        /// <summary>
        /// Every item is registered as Consumable, whatever its own data says.
        /// </summary>
        private void InitializeBuilder(ConfigurationBuilder builder, ProductItem[] items)
        {
            if (items == null || !items.Any())
            {
                return;
            }   
            
            foreach (var item in items)
            {
                builder.AddProduct(item.ProductId, ProductType.Consumable);
            }
        }

        /// <summary>
        /// Reports the transaction with price and currency to analytics, then the completed
        /// purchase, and only then raises the success event.
        /// </summary>
        private void RealizePurchase(Product product, string receipt, string signature)
        {
            var id = product.definition.id;
            var localizedPrice = product.metadata.localizedPrice;
            var isoCurrencyCode = product.metadata.isoCurrencyCode;
            if (receipt == null)
            {
                receipt = product.receipt;
            }

            _analyticsManager.TransactionEvent(id,
                localizedPrice,
                isoCurrencyCode, receipt, signature);

            _analyticsManager.PurchaseCompletedEvent(id);

            _eventRaiser.RaiseEvent(OnIapPurchaseSuccessed, () => new EventArgs<Product>(product));
        }

        private void SaveLocalProducts(ProductItem[] products)
        {
            // A null or empty list is stored as null, which makes GetLocalProducts return null
            // next time.
            var productsData = products != null && products.Any() ? _serializer.Serialize(products) : null;
            _storageManager.SetStorageValue(ProductsKey, productsData);
        }

        private ProductItem[] GetLocalProducts()
        {
            var productsData = _storageManager.GetStorageString(ProductsKey);
            if (productsData == null)
            {
                return null;
            }

            return _serializer.Deserialize<ProductItem[]>(productsData);
        }

        #region Shit code

        /// <summary>
        /// Mirrors the Store and Payload fields of Unity's receipt JSON.
        /// </summary>
        private class ProductReceipt
        {
            public string Store { get; set; }
            public string Payload { get; set; }
        }

        /// <summary>
        /// Lowercase property names match the json and signature keys inside a Google payload.
        /// </summary>
        private class Payload
        {
            public string json { get; set; }
            public string signature { get; set; }
        }

        #endregion
    }
}
