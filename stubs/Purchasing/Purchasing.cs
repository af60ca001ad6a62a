// Stand-in for the engine maker's in-app purchase package (UnityEngine.Purchasing). No store can be
// reached here, so it answers unpaid: the products carry no price and every purchase fails.
using System;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable, NonConsumable }
    public enum PurchaseProcessingResult { Complete }
    public enum InitializationFailureReason { }
    public enum PurchaseFailureReason { PurchasingUnavailable }

    public sealed class ProductDefinition
    {
        public string id { get; }
        public string storeSpecificId { get; }
        internal ProductDefinition(string id) { this.id = id; storeSpecificId = id; }
    }

    public sealed class ProductMetadata
    {
        public decimal localizedPrice => 0;
        public string isoCurrencyCode => "";
    }

    public sealed class Product
    {
        public ProductDefinition definition { get; }
        public ProductMetadata metadata { get; } = new ProductMetadata();
        /// <summary>
        /// Every product reports it can be bought here, while in Unity IAP this flag comes from the
        /// store's catalog and can be false.
        /// </summary>
        public bool availableToPurchase => true;
        internal Product(string id) { definition = new ProductDefinition(id); }
    }

    public sealed class ProductCollection
    {
        internal readonly List<Product> all = new List<Product>();
        public Product WithID(string id) => all.Find(p => p.definition.id == id);
    }

    public sealed class PurchaseEventArgs
    {
        public Product purchasedProduct { get; }
        public PurchaseEventArgs(Product purchasedProduct) { this.purchasedProduct = purchasedProduct; }
    }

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

    public interface IExtensionProvider
    {
        T GetExtension<T>();
    }

    public interface IAppleExtensions
    {
        void RestoreTransactions(Action<bool> callback);
    }

    public sealed class StandardPurchasingModule
    {
        public static StandardPurchasingModule Instance() => new StandardPurchasingModule();
    }

    public sealed class ConfigurationBuilder
    {
        internal readonly List<string> ids = new List<string>();

        public static ConfigurationBuilder Instance(StandardPurchasingModule module) => new ConfigurationBuilder();
        public void AddProduct(string id, ProductType type) => ids.Add(id);
    }

    public static class UnityPurchasing
    {
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            var store = new Store(listener);
            foreach (var id in builder.ids) store.products.all.Add(new Product(id));
            // The listener hears of success at once, inside Initialize, whereas Unity IAP answers
            // later and may call OnInitializeFailed instead.
            listener.OnInitialized(store, store);
        }
    }

    // The store the listener is handed: it knows the products but takes no payment.
    sealed class Store : IStoreController, IExtensionProvider, IAppleExtensions
    {
        readonly IStoreListener listener;
        public ProductCollection products { get; } = new ProductCollection();

        public Store(IStoreListener listener) { this.listener = listener; }

        public void InitiatePurchase(Product product) => listener.OnPurchaseFailed(product, PurchaseFailureReason.PurchasingUnavailable);
        public T GetExtension<T>() => (T)(object)this;
        // Nothing was ever bought, so nothing is restored.
        public void RestoreTransactions(Action<bool> callback) => callback(false);
    }
}
