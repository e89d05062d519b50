// Stand-in for Unity IAP (UnityEngine.Purchasing), a billing service that is not rebuilt. The store
// initializes a frame later with the builder's products, all available at price 0. It answers
// unpaid: every purchase ends in OnPurchaseFailed, unless a test's own call to
// TestStore.ApprovePurchases makes it approve, and then ProcessPurchase is called.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Purchasing
{
    public enum ProductType
    {
        Consumable,
        NonConsumable,
        Subscription
    }

    public enum InitializationFailureReason
    {
        PurchasingUnavailable,
        NoProductsAvailable,
        AppNotKnown
    }

    public enum PurchaseFailureReason
    {
        PurchasingUnavailable,
        ProductUnavailable,
        PaymentDeclined,
        UserCancelled,
        Unknown
    }

    public enum PurchaseProcessingResult
    {
        Complete,
        Pending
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
        void InitiatePurchase(Product product);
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

    public class ProductDefinition
    {
        public string id { get; internal set; }

        public string storeSpecificId { get; internal set; }

        public ProductType type { get; internal set; }
    }

    public class ProductMetadata
    {
        public decimal localizedPrice { get; internal set; }
    }

    public class Product
    {
        public ProductDefinition definition { get; internal set; }

        public ProductMetadata metadata { get; internal set; }

        public bool availableToPurchase { get; internal set; }
    }

    public class ProductCollection
    {
        internal List<Product> all = new List<Product>();

        public Product WithID(string id)
        {
            return all.FirstOrDefault(p => p.definition.id == id);
        }
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct { get; internal set; }
    }

    public class IDs : IEnumerable<KeyValuePair<string, string>>
    {
        private readonly Dictionary<string, string> ids = new Dictionary<string, string>();

        public void Add(string id, params string[] stores)
        {
            foreach (string store in stores)
            {
                ids[store] = id;
            }
        }

        public IEnumerator<KeyValuePair<string, string>> GetEnumerator()
        {
            return ids.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public static class AppleAppStore
    {
        public const string Name = "AppleAppStore";
    }

    public class StandardPurchasingModule
    {
        public static StandardPurchasingModule Instance()
        {
            return new StandardPurchasingModule();
        }
    }

    public class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> products = new List<ProductDefinition>();

        public static ConfigurationBuilder Instance(StandardPurchasingModule module)
        {
            return new ConfigurationBuilder();
        }

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            return AddProduct(id, type, null);
        }

        /// <summary>
        /// storeIDs is ignored and storeSpecificId is always the id itself, whereas Unity IAP takes
        /// the store-specific id from the IDs mapping.
        /// </summary>
        public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs)
        {
            products.Add(new ProductDefinition { id = id, storeSpecificId = id, type = type });
            return this;
        }
    }

    public static class UnityPurchasing
    {
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            Store store = new Store { listener = listener };
            foreach (ProductDefinition definition in builder.products)
            {
                store.products.all.Add(new Product
                {
                    definition = definition,
                    metadata = new ProductMetadata { localizedPrice = TestStore.price },
                    availableToPurchase = true
                });
            }
            // OnInitialized gets this Store as both controller and extension provider.
            // OnInitializeFailed is never called here, while Unity IAP reports failures such as no
            // available products.
            ServiceCallbacks.Later(() => listener.OnInitialized(store, store));
        }
    }

    /// <summary>
    /// For tests only: the store stays unpaid and free unless a test says otherwise. A restart of the
    /// game (Host.Start) keeps what the test set.
    /// </summary>
    public static class TestStore
    {
        internal static bool approve;
        internal static decimal price;

        public static void ApprovePurchases(bool approved)
        {
            approve = approved;
        }

        public static void SetPrice(decimal localizedPrice)
        {
            price = localizedPrice;
        }
    }

    internal class Store : IStoreController, IExtensionProvider
    {
        internal IStoreListener listener;

        public ProductCollection products { get; } = new ProductCollection();

        public void InitiatePurchase(Product product)
        {
            ServiceCallbacks.Later(() =>
            {
                if (TestStore.approve)
                {
                    // The returned PurchaseProcessingResult is discarded, so returning Pending has
                    // no effect here, whereas Unity IAP holds the transaction until it is
                    // confirmed.
                    listener.ProcessPurchase(new PurchaseEventArgs { purchasedProduct = product });
                }
                else
                {
                    listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
                }
            });
        }

        public T GetExtension<T>() where T : IStoreExtension
        {
            // Gives null for every extension, IAppleExtensions included, where Unity IAP returns
            // the store's extension object.
            return default(T);
        }
    }
}
