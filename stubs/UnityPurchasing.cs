// Stand-in for Unity IAP (namespace UnityEngine.Purchasing): no billing here, so the store answers
// unpaid. Initialize reports the configured products at once; InitiatePurchase fails unless a
// test has set StoreStandIn.StorePays; Apple's RestoreTransactions calls back false.
using System;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    /// <summary>Switch of this stand-in store. Only a test's own call may set it; nothing in the game, stubs or example does.</summary>
    public static class StoreStandIn
    {
        /// <summary>When true, InitiatePurchase completes the purchase (ProcessPurchase) instead of failing.</summary>
        public static bool StorePays;
    }

    public enum ProductType { Consumable }

    public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }

    public enum PurchaseFailureReason { PurchasingUnavailable, ProductUnavailable }

    public enum PurchaseProcessingResult { Complete }

    public interface IPurchasingModule { }

    public class StandardPurchasingModule : IPurchasingModule
    {
        public static StandardPurchasingModule Instance()
        {
            return new StandardPurchasingModule();
        }
    }

    public class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> products = new List<ProductDefinition>();

        /// <summary>
        /// Both module arguments are ignored, while Unity IAP's builder takes its store from the
        /// module it is given.
        /// </summary>
        public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest)
        {
            return new ConfigurationBuilder();
        }

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            products.Add(new ProductDefinition(id, type));
            return this;
        }
    }

    public class ProductDefinition
    {
        public string id { get; private set; }

        public ProductDefinition(string id, ProductType type)
        {
            // The product type is dropped here, unlike Unity IAP, whose ProductDefinition keeps it
            // in its type property.
            this.id = id;
        }
    }

    public class ProductMetadata
    {
        public string localizedTitle { get; internal set; }
        public string localizedDescription { get; internal set; }
        public string isoCurrencyCode { get; internal set; }
        public decimal localizedPrice { get; internal set; }
        public string localizedPriceString { get; internal set; }
    }

    public class Product
    {
        public ProductDefinition definition { get; private set; }
        public ProductMetadata metadata { get; private set; }
        public bool availableToPurchase { get; private set; }

        internal Product(ProductDefinition definition, bool available)
        {
            this.definition = definition;
            availableToPurchase = available;
            // The stand-in store knows no titles or prices.
            metadata = new ProductMetadata
            {
                localizedTitle = definition.id,
                localizedDescription = string.Empty,
                isoCurrencyCode = string.Empty,
                localizedPrice = 0m,
                localizedPriceString = string.Empty
            };
        }
    }

    public class ProductCollection
    {
        public Product[] all { get; private set; }

        internal ProductCollection(Product[] products)
        {
            all = products;
        }

        public Product WithID(string id)
        {
            foreach (Product p in all)
            {
                if (p.definition.id == id) return p;
            }
            return null;
        }
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct { get; private set; }

        internal PurchaseEventArgs(Product product)
        {
            purchasedProduct = product;
        }
    }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        void OnPurchaseFailed(Product i, PurchaseFailureReason p);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(string productId);
    }

    public interface IStoreExtension { }

    public interface IAppleExtensions : IStoreExtension
    {
        void RestoreTransactions(Action<bool> callback);
    }

    public interface IExtensionProvider
    {
        T GetExtension<T>() where T : IStoreExtension;
    }

    public static class UnityPurchasing
    {
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            if (builder.products.Count == 0)
            {
                listener.OnInitializeFailed(InitializationFailureReason.NoProductsAvailable);
                return;
            }
            List<Product> products = new List<Product>();
            foreach (ProductDefinition d in builder.products)
            {
                products.Add(new Product(d, true));
            }
            StandInStore store = new StandInStore(listener, new ProductCollection(products.ToArray()));
            listener.OnInitialized(store, store);
        }
    }

    class StandInStore : IStoreController, IExtensionProvider, IAppleExtensions
    {
        readonly IStoreListener listener;

        public ProductCollection products { get; private set; }

        public StandInStore(IStoreListener listener, ProductCollection products)
        {
            this.listener = listener;
            this.products = products;
        }

        public void InitiatePurchase(string productId)
        {
            Product product = products.WithID(productId);
            if (product == null)
            {
                Debug.Log("Store: no product " + productId);
                listener.OnPurchaseFailed(new Product(new ProductDefinition(productId, ProductType.Consumable), false), PurchaseFailureReason.ProductUnavailable);
                return;
            }
            if (StoreStandIn.StorePays)
            {
                Debug.Log("Store: purchase of " + productId + " paid");
                listener.ProcessPurchase(new PurchaseEventArgs(product));
            }
            else
            {
                Debug.Log("Store: purchase of " + productId + " not paid (no billing here)");
                listener.OnPurchaseFailed(product, PurchaseFailureReason.PurchasingUnavailable);
            }
        }

        public T GetExtension<T>() where T : IStoreExtension
        {
            return this is T ? (T)(object)this : default(T);
        }

        public void RestoreTransactions(Action<bool> callback)
        {
            Debug.Log("Store: restore transactions refused (no billing here)");
            if (callback != null) callback(false);
        }
    }
}
