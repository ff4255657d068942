// Stand-in for the store (UnityEngine.Purchasing). It answers unpaid: a purchase fails and no product
// has a receipt, unless a test's own call sets TestPays (then the product is paid and gets its receipt)
// or puts a product's id in TestReceipts.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable, NonConsumable, Subscription }
    public enum PurchaseProcessingResult { Complete, Pending }
    public enum PurchaseFailureReason { PurchasingUnavailable, PaymentDeclined, UserCancelled, Unknown }
    public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args);
        void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason);
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product product);
    }

    /// <summary>
    /// Empty here; Unity IAP's extension provider gives store extensions through GetExtension.
    /// </summary>
    public interface IExtensionProvider
    {
    }

    public class ProductDefinition
    {
        public string id, storeSpecificId;
        public ProductType type;
    }

    public class Product
    {
        public ProductDefinition definition;
        public bool availableToPurchase = true;
        public bool hasReceipt => UnityPurchasing.TestReceipts.Contains(definition.id);
    }

    public class ProductCollection
    {
        internal List<Product> all = new List<Product>();
        public Product WithID(string id) => all.FirstOrDefault(p => p.definition.id == id);
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct;
    }

    public class StandardPurchasingModule
    {
        public static StandardPurchasingModule Instance() => new StandardPurchasingModule();
    }

    public class ConfigurationBuilder
    {
        internal readonly ProductCollection products = new ProductCollection();

        public static ConfigurationBuilder Instance(StandardPurchasingModule module) => new ConfigurationBuilder();

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            products.all.Add(new Product { definition = new ProductDefinition { id = id, storeSpecificId = id, type = type } });
            return this;
        }
    }

    public static class UnityPurchasing
    {
        public static bool TestPays;
        public static readonly HashSet<string> TestReceipts = new HashSet<string>();

        /// <summary>
        /// Calls OnInitialized at once with the added products and never calls OnInitializeFailed;
        /// Unity IAP initializes asynchronously and can fail.
        /// </summary>
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            var store = new Store { listener = listener, products = builder.products };
            listener.OnInitialized(store, store);
        }

        class Store : IStoreController, IExtensionProvider
        {
            public IStoreListener listener;
            public ProductCollection products { get; set; }

            public void InitiatePurchase(Product product)
            {
                if (!TestPays)
                {
                    listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
                    return;
                }
                TestReceipts.Add(product.definition.id);
                // The returned result is ignored here; in Unity IAP, Pending keeps the purchase
                // pending until ConfirmPendingPurchase.
                listener.ProcessPurchase(new PurchaseEventArgs { purchasedProduct = product });
            }
        }
    }
}
