// Stand-in for Unity IAP (UnityEngine.Purchasing): ConfigurationBuilder, StandardPurchasingModule,
// UnityPurchasing.Initialize, the store controller, extensions and listener interfaces, Product and
// its definition/metadata, and the result enums. The store initializes on the next frame with every
// product added (priced deterministically by position: $0.99, $1.99, ...) and answers UNPAID:
// InitiatePurchase fails on the next frame unless a test has set UnityPurchasing.StandInPays.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine.Purchasing
{
    public enum ProductType
    {
        Consumable,
        NonConsumable,
        Subscription
    }

    public enum PurchaseProcessingResult
    {
        Complete,
        Pending
    }

    public enum PurchaseFailureReason
    {
        PurchasingUnavailable,
        ExistingPurchasePending,
        ProductUnavailable,
        SignatureInvalid,
        UserCancelled,
        PaymentDeclined,
        DuplicateTransaction,
        Unknown
    }

    public enum InitializationFailureReason
    {
        PurchasingUnavailable,
        NoProductsAvailable,
        AppNotKnown
    }

    public interface IPurchasingModule
    {
    }

    public class StandardPurchasingModule : IPurchasingModule
    {
        private static StandardPurchasingModule _instance;

        private StandardPurchasingModule() { }

        public static StandardPurchasingModule Instance()
        {
            if (_instance == null)
                _instance = new StandardPurchasingModule();
            return _instance;
        }
    }

    public class ProductDefinition
    {
        public ProductDefinition(string id, string storeSpecificId, ProductType type)
        {
            this.id = id;
            this.storeSpecificId = storeSpecificId;
            this.type = type;
        }

        public string id { get; private set; }
        public string storeSpecificId { get; private set; }
        public ProductType type { get; private set; }
    }

    public class ProductMetadata
    {
        public ProductMetadata(string priceString, string title, string description, string currencyCode, decimal localizedPrice)
        {
            localizedPriceString = priceString;
            localizedTitle = title;
            localizedDescription = description;
            isoCurrencyCode = currencyCode;
            this.localizedPrice = localizedPrice;
        }

        public string localizedPriceString { get; private set; }
        public string localizedTitle { get; private set; }
        public string localizedDescription { get; private set; }
        public string isoCurrencyCode { get; private set; }
        public decimal localizedPrice { get; private set; }
    }

    public class Product
    {
        internal Product(ProductDefinition definition, ProductMetadata metadata)
        {
            this.definition = definition;
            this.metadata = metadata;
            availableToPurchase = true;
        }

        public ProductDefinition definition { get; private set; }
        public ProductMetadata metadata { get; internal set; }
        public bool availableToPurchase { get; internal set; }
        /// <summary>Null until the product has been paid for.</summary>
        public string receipt { get; internal set; }
    }

    public class ProductCollection
    {
        private readonly List<Product> _products = new List<Product>();

        internal void Add(Product p)
        {
            _products.Add(p);
        }

        public Product[] all
        {
            get { return _products.ToArray(); }
        }

        public Product WithID(string id)
        {
            foreach (Product p in _products)
            {
                if (p.definition.id == id)
                    return p;
            }
            return null;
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

    public class ConfigurationBuilder
    {
        private readonly HashSet<ProductDefinition> _products = new HashSet<ProductDefinition>();
        internal readonly List<ProductDefinition> ordered = new List<ProductDefinition>();

        private ConfigurationBuilder() { }

        public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest)
        {
            return new ConfigurationBuilder();
        }

        public HashSet<ProductDefinition> products
        {
            get { return _products; }
        }

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            foreach (ProductDefinition d in ordered)
            {
                if (d.id == id)
                    return this;
            }
            ProductDefinition def = new ProductDefinition(id, id, type);
            _products.Add(def);
            ordered.Add(def);
            return this;
        }
    }

    public interface IStoreExtension
    {
    }

    public interface IAppleExtensions : IStoreExtension
    {
        void RestoreTransactions(Action<bool> callback);
    }

    public interface IExtensionProvider
    {
        T GetExtension<T>() where T : IStoreExtension;
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product product);
    }

    public interface IStoreListener
    {
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product i, PurchaseFailureReason p);
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
    }

    public static class UnityPurchasing
    {
        /// <summary>Whether the stand-in store takes the money. Only a test sets it.</summary>
        public static bool StandInPays = false;

        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            if (listener == null || builder == null)
                return;
            ProductCollection collection = new ProductCollection();
            int index = 0;
            foreach (ProductDefinition def in builder.ordered)
            {
                decimal price = 0.99m + index;
                string priceString = "$" + price.ToString("0.00", CultureInfo.InvariantCulture);
                collection.Add(new Product(def, new ProductMetadata(priceString, def.id, def.id, "USD", price)));
                index++;
            }
            StandInStore store = new StandInStore(listener, collection);
            EngineLoop.After(1, delegate
            {
                listener.OnInitialized(store, store);
            });
        }
    }

    /// <summary>The store behind the controller: answers purchases on the next frame.</summary>
    internal class StandInStore : IStoreController, IExtensionProvider, IAppleExtensions
    {
        private readonly IStoreListener _listener;
        private readonly ProductCollection _products;
        private int _transactions;

        internal StandInStore(IStoreListener listener, ProductCollection products)
        {
            _listener = listener;
            _products = products;
        }

        public ProductCollection products
        {
            get { return _products; }
        }

        public void InitiatePurchase(Product product)
        {
            if (product == null)
                return;
            EngineLoop.After(1, delegate
            {
                string id = product.definition.id;
                if (UnityPurchasing.StandInPays && product.availableToPurchase)
                {
                    _transactions++;
                    product.receipt = "{\"Store\":\"StandInStore\",\"TransactionID\":\"standin-" + _transactions
                        + "\",\"Payload\":\"" + id + "\"}";
                    Console.WriteLine("Store " + id + " paid");
                    _listener.ProcessPurchase(new PurchaseEventArgs(product));
                }
                else
                {
                    Console.WriteLine("Store " + id + " failed");
                    _listener.OnPurchaseFailed(product, PurchaseFailureReason.Unknown);
                }
            });
        }

        public T GetExtension<T>() where T : IStoreExtension
        {
            if (this is T)
                return (T)(object)this;
            return default(T);
        }

        public void RestoreTransactions(Action<bool> callback)
        {
            if (callback == null)
                return;
            EngineLoop.After(1, delegate { callback(false); });
        }
    }
}
