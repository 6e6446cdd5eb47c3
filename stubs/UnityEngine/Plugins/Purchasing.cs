// Stand-in of the Unity IAP billing plugin (UnityEngine.Purchasing). No store is reachable here: every
// purchase ends in failure (unpaid). PaymentOverride is left null by the program; only a test may set it.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable, NonConsumable, Subscription }
    public enum PurchaseProcessingResult { Complete, Pending }
    public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }
    public enum PurchaseFailureReason { PurchasingUnavailable, ExistingPurchasePending, ProductUnavailable, SignatureInvalid, UserCancelled, PaymentDeclined, DuplicateTransaction, Unknown }

    public class ProductDefinition
    {
        public string id { get; internal set; }
        public ProductType type { get; internal set; }
    }

    public class Product
    {
        public ProductDefinition definition { get; internal set; }
        public string transactionID { get; internal set; }
    }

    public class ProductCollection
    {
        internal readonly List<Product> products = new List<Product>();
        public Product WithID(string id) { return products.FirstOrDefault(p => p.definition.id == id); }
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct { get; internal set; }
    }

    public interface IPurchasingModule { }
    public class StandardPurchasingModule : IPurchasingModule
    {
        public static StandardPurchasingModule Instance() { return new StandardPurchasingModule(); }
    }

    public class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> definitions = new List<ProductDefinition>();
        /// <summary>
        /// The modules are ignored.
        /// </summary>
        public static ConfigurationBuilder Instance(IPurchasingModule module, params IPurchasingModule[] more) { return new ConfigurationBuilder(); }
        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            definitions.Add(new ProductDefinition { id = id, type = type });
            return this;
        }
    }

    public interface IExtensionProvider { }
    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product product);
        void InitiatePurchase(string productId);
    }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason);
    }

    public static class UnityPurchasing
    {
        // Decides a purchase; null (as the program leaves it) answers unpaid.
        public static Func<Product, bool> PaymentOverride;

        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            // OnInitialized is called at once inside Initialize, while Unity IAP calls it later,
            // after the store answers.
            listener.OnInitialized(new StoreController(listener, builder), new ExtensionProvider());
        }

        private class ExtensionProvider : IExtensionProvider { }

        private class StoreController : IStoreController
        {
            private readonly IStoreListener listener;
            private readonly ProductCollection collection = new ProductCollection();
            private int transactions;

            public StoreController(IStoreListener listener, ConfigurationBuilder builder)
            {
                this.listener = listener;
                foreach (ProductDefinition d in builder.definitions) collection.products.Add(new Product { definition = d });
            }

            public ProductCollection products { get { return collection; } }
            public void InitiatePurchase(string productId) { InitiatePurchase(collection.WithID(productId)); }
            public void InitiatePurchase(Product product)
            {
                if (product == null) { listener.OnPurchaseFailed(null, PurchaseFailureReason.ProductUnavailable); return; }
                if (PaymentOverride == null || !PaymentOverride(product))
                {
                    listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
                    return;
                }
                product.transactionID = "T" + (++transactions);
                // The returned result is ignored, so Pending keeps no transaction open, unlike
                // Unity IAP, which waits for ConfirmPendingPurchase.
                listener.ProcessPurchase(new PurchaseEventArgs { purchasedProduct = product });
            }
        }
    }
}
