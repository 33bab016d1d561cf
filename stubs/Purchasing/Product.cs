// Stand-in for Unity IAP (UnityEngine.Purchasing): billing, plain, written from what src/ calls.
// StoreStandIn is the store the game's IAPManager talks to; it answers unpaid (every purchase fails)
// unless a test's own call has set StoreStandIn.PaysForTests.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable, NonConsumable }

    public class ProductDefinition
    {
        public string id { get; private set; }

        public ProductType type { get; private set; }

        public ProductDefinition(string id, ProductType type)
        {
            this.id = id;
            this.type = type;
        }
    }

    public class ProductMetadata
    {
        public string localizedPriceString { get; private set; }

        public string localizedTitle { get; private set; }

        public string isoCurrencyCode { get; private set; }

        public decimal localizedPrice { get; private set; }

        public ProductMetadata(string priceString, string title, string currencyCode, decimal price)
        {
            localizedPriceString = priceString;
            localizedTitle = title;
            isoCurrencyCode = currencyCode;
            localizedPrice = price;
        }
    }

    public class Product
    {
        public ProductDefinition definition { get; private set; }

        public ProductMetadata metadata { get; private set; }

        // Set when a purchase succeeds.
        public string transactionID { get; internal set; }

        internal Product(ProductDefinition InDefinition, ProductMetadata InMetadata)
        {
            definition = InDefinition;
            metadata = InMetadata;
        }
    }

    public static class StoreStandIn
    {
        // Only a test sets this; nothing in stubs/, src/ or example/ does.
        public static bool PaysForTests = false;

        private static readonly Dictionary<string, Product> products = new Dictionary<string, Product>();

        public static bool Initialized { get { return products.Count > 0; } }

        public static Product Register(string InProductId, ProductType InType, decimal InPrice, string InCurrency, string InTitle)
        {
            string priceString = InPrice.ToString("0.00", CultureInfo.InvariantCulture) + " " + InCurrency;
            Product product = new Product(new ProductDefinition(InProductId, InType), new ProductMetadata(priceString, InTitle, InCurrency, InPrice));
            products[InProductId] = product;
            return product;
        }

        public static Product Find(string id)
        {
            Product product;
            return products.TryGetValue(id, out product) ? product : null;
        }

        // Answers at once: InOnFailed(product, "unpaid") unless PaysForTests, then InOnSucceeded with a transaction id.
        public static void Purchase(string InProductId, Action<Product> InOnSucceeded, Action<Product, string> InOnFailed)
        {
            Product product = Find(InProductId);
            if (product == null)
            {
                Debug.Log("[Store] Purchase " + InProductId + ": unavailable");
                InOnFailed(null, "unavailable");
                return;
            }
            if (!PaysForTests)
            {
                Debug.Log("[Store] Purchase " + InProductId + " (" + product.metadata.localizedPriceString + "): unpaid");
                InOnFailed(product, "unpaid");
                return;
            }
            product.transactionID = "GPA." + Guid.NewGuid().ToString("N");
            Debug.Log("[Store] Purchase " + InProductId + " (" + product.metadata.localizedPriceString + "): paid, " + product.transactionID);
            InOnSucceeded(product);
        }
    }
}
