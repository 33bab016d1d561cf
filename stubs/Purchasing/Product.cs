// Stand-in for Unity IAP (UnityEngine.Purchasing): billing, plain, written from what src/ calls.
// There is no store on this machine and the stand-in has no catalogue of its own: UnityPurchasing.Initialize
// answers OnInitializeFailed(PurchasingUnavailable). Only a test's own call gives it products and makes it pay
// (TestStore); then Initialize answers OnInitialized, and InitiatePurchase answers ProcessPurchase when
// paying, else OnPurchaseFailed.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable }

    public enum InitializationFailureReason { PurchasingUnavailable }

    public enum PurchaseFailureReason { PaymentDeclined }

    public enum PurchaseProcessingResult { Complete }

    public class ProductDefinition
    {
        public string id { get; internal set; }
    }

    public class ProductMetadata
    {
        public string localizedTitle { get; internal set; }

        public string isoCurrencyCode { get; internal set; }

        public decimal localizedPrice { get; internal set; }
    }

    public class Product
    {
        public ProductDefinition definition { get; internal set; }

        public ProductMetadata metadata { get; internal set; }
    }

    public class ProductCollection
    {
        public Product[] all { get; internal set; }

        public Product WithID(string id)
        {
            return all.FirstOrDefault(p => p.definition.id == id);
        }
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct { get; internal set; }
    }

    public interface IStoreController
    {
        ProductCollection products { get; }

        void InitiatePurchase(string productId);
    }

    public interface IExtensionProvider { }

    public interface IStoreListener
    {
        void OnInitializeFailed(InitializationFailureReason error);

        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);

        void OnPurchaseFailed(Product i, PurchaseFailureReason p);

        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
    }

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
        internal readonly List<string> ids = new List<string>();

        public static ConfigurationBuilder Instance(IPurchasingModule first)
        {
            return new ConfigurationBuilder();
        }

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            ids.Add(id);
            return this;
        }
    }

    public static class UnityPurchasing
    {
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            // The listener is called before Initialize returns, whereas Unity IAP initializes
            // asynchronously and calls the listener later.
            if (TestStore.Products.Count == 0)
            {
                listener.OnInitializeFailed(InitializationFailureReason.PurchasingUnavailable);
                return;
            }
            // Ids the test did not stock are dropped, so WithID gives null for them. Unity IAP
            // keeps every defined product in the collection and marks the missing ones as not
            // available to purchase.
            Product[] all = builder.ids.Where(TestStore.Products.ContainsKey).Select(id => TestStore.Products[id]).ToArray();
            listener.OnInitialized(new Controller(listener, new ProductCollection { all = all }), new Extensions());
        }

        private class Extensions : IExtensionProvider { }

        private class Controller : IStoreController
        {
            private readonly IStoreListener listener;

            public ProductCollection products { get; }

            public Controller(IStoreListener InListener, ProductCollection InProducts)
            {
                listener = InListener;
                products = InProducts;
            }

            // Answers at once: paid when the test has made the store pay, else declined.
            public void InitiatePurchase(string productId)
            {
                Product product = products.WithID(productId);
                Debug.Log("[Store] Purchase " + productId + ": " + (TestStore.Pays ? "paid" : "unpaid"));
                // The PurchaseProcessingResult that ProcessPurchase returns is ignored. In Unity
                // IAP, Pending leaves the transaction open until it is confirmed.
                if (TestStore.Pays) listener.ProcessPurchase(new PurchaseEventArgs { purchasedProduct = product });
                else listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
            }
        }
    }

    // For tests only (nothing in stubs/, src/ or example/ calls it): the store's products and whether it pays.
    public static class TestStore
    {
        internal static readonly Dictionary<string, Product> Products = new Dictionary<string, Product>();

        public static bool Pays;

        public static void Stock(string InProductId, decimal InPrice, string InCurrency, string InTitle)
        {
            Products[InProductId] = new Product
            {
                definition = new ProductDefinition { id = InProductId },
                metadata = new ProductMetadata { localizedTitle = InTitle, isoCurrencyCode = InCurrency, localizedPrice = InPrice },
            };
        }

        public static void Clear()
        {
            Products.Clear();
            Pays = false;
        }
    }
}
