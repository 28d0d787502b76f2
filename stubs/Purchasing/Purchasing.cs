// Stand-in for Unity IAP (UnityEngine.Purchasing): no store is reached and nothing is paid.
// Initialization succeeds with the products added to the builder (and fails with
// NoProductsAvailable when there are none). A purchase fails with PaymentDeclined, unless a test
// has first called StandardPurchasingModule.SetNextPurchasePaid(productId): that product's next
// purchase is then delivered to ProcessPurchase with a receipt. Nothing in the game calls it.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Purchasing
{
    /// <summary>
    /// A ConfigurationBuilder collects product definitions. Initialize turns them into Products,
    /// keeping the first definition of a repeated id, and places them in one
    /// StandInStoreController, which serves as controller, extension provider and Apple extensions.
    /// SetNextPurchasePaid and InitiatePurchase share the static PaidProductIds list, and each
    /// purchase that goes through removes one matching entry. Each receipt that is made raises a
    /// shared transaction counter.
    /// </summary>
    public enum ProductType
    {
        Consumable,
    }

    public enum PurchaseProcessingResult
    {
        Complete,
    }

    public enum PurchaseFailureReason
    {
        PaymentDeclined,
        ProductUnavailable,
    }

    public enum InitializationFailureReason
    {
        PurchasingUnavailable,
        NoProductsAvailable,
        AppNotKnown,
    }

    public class ProductDefinition
    {
        public ProductDefinition(string id, ProductType type)
        {
            this.id = id;
            this.type = type;
        }

        public string id { get; private set; }

        public ProductType type { get; private set; }
    }

    /// <summary>No store answers here, so there is no price: 0 in "USD".</summary>
    public class ProductMetadata
    {
        public ProductMetadata(decimal localizedPrice, string isoCurrencyCode)
        {
            this.localizedPrice = localizedPrice;
            this.isoCurrencyCode = isoCurrencyCode;
        }

        public decimal localizedPrice { get; private set; }

        public string isoCurrencyCode { get; private set; }
    }

    public class Product
    {
        internal Product(ProductDefinition definition, ProductMetadata metadata)
        {
            this.definition = definition;
            this.metadata = metadata;
        }

        public ProductDefinition definition { get; private set; }

        public ProductMetadata metadata { get; private set; }

        /// <summary>Null until the product is bought; then the receipt of that purchase.</summary>
        public string receipt { get; internal set; }
    }

    public class ProductCollection
    {
        internal ProductCollection(Product[] products)
        {
            all = products;
        }

        public Product[] all { get; private set; }

        public Product WithID(string id)
        {
            return all.FirstOrDefault(p => p.definition.id == id);
        }
    }

    public class PurchaseEventArgs
    {
        internal PurchaseEventArgs(Product purchasedProduct)
        {
            this.purchasedProduct = purchasedProduct;
        }

        public Product purchasedProduct { get; private set; }
    }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);

        void OnInitializeFailed(InitializationFailureReason error);

        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);

        void OnPurchaseFailed(Product i, PurchaseFailureReason p);
    }

    public interface IStoreController
    {
        ProductCollection products { get; }

        void InitiatePurchase(string productId);
    }

    public interface IStoreExtension
    {
    }

    public interface IExtensionProvider
    {
        T GetExtension<T>() where T : IStoreExtension;
    }

    public interface IAppleExtensions : IStoreExtension
    {
        void RestoreTransactions(Action<bool> callback);
    }

    public class StandardPurchasingModule
    {
        private static readonly StandardPurchasingModule Module = new StandardPurchasingModule();

        private static readonly List<string> PaidProductIds = new List<string>();

        private static int _lastTransaction;

        private StandardPurchasingModule()
        {
        }

        public static StandardPurchasingModule Instance()
        {
            return Module;
        }

        /// <summary>
        /// For tests only: the next purchase of productId is paid. Each call pays for one purchase.
        /// </summary>
        public static void SetNextPurchasePaid(string productId)
        {
            lock (PaidProductIds)
            {
                PaidProductIds.Add(productId);
            }
        }

        /// <summary>True once for each SetNextPurchasePaid(productId) call.</summary>
        internal static bool TakePaidPurchase(string productId)
        {
            lock (PaidProductIds)
            {
                return PaidProductIds.Remove(productId);
            }
        }

        /// <summary>
        /// A receipt in the shape of Unity IAP's: Store, TransactionID and Payload. The payload is
        /// empty, as no store signed anything.
        /// </summary>
        internal static string MakeReceipt(string productId)
        {
            // The static counter starts at zero, so the first receipt made in a run carries the
            // transaction id standin-1-gems for a product "gems". The id is also passed to
            // BrainCloud.BrainCloudServer.Instance.MarkReceiptPaid, whereas a real store issues
            // its own transaction ids.
            var transactionId = "standin-" + (++_lastTransaction) + "-" + productId;
            BrainCloud.BrainCloudServer.Instance.MarkReceiptPaid(transactionId);
            return "{\"Store\":\"StandIn\",\"TransactionID\":\"" + transactionId + "\",\"Payload\":\"\"}";
        }
    }

    public class ConfigurationBuilder
    {
        private readonly List<ProductDefinition> _products = new List<ProductDefinition>();

        private ConfigurationBuilder()
        {
        }

        /// <summary>
        /// Unlike Unity IAP, the module argument is ignored here and plays no part in the store's
        /// behaviour.
        /// </summary>
        public static ConfigurationBuilder Instance(StandardPurchasingModule module)
        {
            return new ConfigurationBuilder();
        }

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            _products.Add(new ProductDefinition(id, type));
            return this;
        }

        internal IEnumerable<ProductDefinition> Products
        {
            get { return _products; }
        }
    }

    public static class UnityPurchasing
    {
        /// <summary>Answers the listener before returning.</summary>
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            var products = builder.Products
                .GroupBy(d => d.id)
                .Select(g => new Product(g.First(), new ProductMetadata(0m, "USD")))
                .ToArray();
            if (products.Length == 0)
            {
                listener.OnInitializeFailed(InitializationFailureReason.NoProductsAvailable);
                return;
            }

            var controller = new StandInStoreController(listener, new ProductCollection(products));
            listener.OnInitialized(controller, controller);
        }
    }

    internal class StandInStoreController : IStoreController, IExtensionProvider, IAppleExtensions
    {
        private readonly IStoreListener _listener;

        public StandInStoreController(IStoreListener listener, ProductCollection products)
        {
            _listener = listener;
            this.products = products;
        }

        public ProductCollection products { get; private set; }

        public void InitiatePurchase(string productId)
        {
            var product = products.WithID(productId);
            if (product == null)
            {
                _listener.OnPurchaseFailed(null, PurchaseFailureReason.ProductUnavailable);
                return;
            }

            if (!StandardPurchasingModule.TakePaidPurchase(productId))
            {
                _listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
                return;
            }

            product.receipt = StandardPurchasingModule.MakeReceipt(productId);
            _listener.ProcessPurchase(new PurchaseEventArgs(product));
        }

        public T GetExtension<T>() where T : IStoreExtension
        {
            if (this is T)
            {
                return (T)(object)this;
            }

            return default(T);
        }

        /// <summary>There is nothing to restore: answers true with no purchase delivered.</summary>
        public void RestoreTransactions(Action<bool> callback)
        {
            if (callback != null)
            {
                callback(true);
            }
        }
    }
}
