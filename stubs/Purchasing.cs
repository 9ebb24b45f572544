// Stand-in for the store package (UnityEngine.Purchasing): a billing stand-in, not a store. There
// is no payment here: every purchase is answered unpaid (declined). Only a test's own call to
// BillingStandIn.PayNextPurchase makes the next one paid.
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable }
    public enum InitializationFailureReason { }
    public enum PurchaseFailureReason { PaymentDeclined, ProductUnavailable }
    public enum PurchaseProcessingResult { Complete }

    public interface IPurchasingModule { }
    public interface IExtensionProvider { }

    public interface IStoreController
    {
        void InitiatePurchase(string productId);
    }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product product, PurchaseFailureReason reason);
    }

    public sealed class ProductDefinition
    {
        public string id { get; internal set; }
    }

    public sealed class Product
    {
        public ProductDefinition definition { get; internal set; }
    }

    public sealed class PurchaseEventArgs
    {
        public Product purchasedProduct { get; internal set; }
    }

    public sealed class StandardPurchasingModule : IPurchasingModule
    {
        public static StandardPurchasingModule Instance() => new StandardPurchasingModule();
    }

    public sealed class ConfigurationBuilder
    {
        internal readonly HashSet<string> products = new HashSet<string>();

        public static ConfigurationBuilder Instance(IPurchasingModule module) => new ConfigurationBuilder();

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            products.Add(id);
            return this;
        }
    }

    public static class UnityPurchasing
    {
        /// <summary>
        /// The listener gets OnInitialized at once, inside this call, with null extensions, whereas
        /// Unity answers later, asynchronously, and passes a real extension provider.
        /// </summary>
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder) =>
            listener.OnInitialized(new BillingStandIn(listener, builder.products), null);
    }

    /// <summary>The store's answer to every purchase: declined, unless a test has asked for one paid purchase.</summary>
    public sealed class BillingStandIn : IStoreController
    {
        static bool payNext;
        readonly IStoreListener listener;
        readonly HashSet<string> products;

        internal BillingStandIn(IStoreListener listener, HashSet<string> products)
        {
            this.listener = listener;
            this.products = products;
        }

        /// <summary>For tests only: the next purchase of a known product is paid.</summary>
        public static void PayNextPurchase() => payNext = true;

        internal static void Clear() => payNext = false;

        public void InitiatePurchase(string productId)
        {
            var product = new Product { definition = new ProductDefinition { id = productId } };
            Debug.Log("Store: " + productId);
            if (!products.Contains(productId))
            {
                listener.OnPurchaseFailed(product, PurchaseFailureReason.ProductUnavailable);
                return;
            }
            bool paid = payNext;
            payNext = false;
            if (paid) listener.ProcessPurchase(new PurchaseEventArgs { purchasedProduct = product });
            else listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
        }
    }
}
