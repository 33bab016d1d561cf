// Stand-in for Unity IAP (UnityEngine.Purchasing): billing, plain, written from what src/ calls.
// StoreStandIn is the store the game's IAPManager talks to; it answers unpaid (every purchase fails)
// unless a test's own call has set StoreStandIn.PaysForTests.
using System;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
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

    public static class StoreStandIn
    {
        // Only a test sets this; nothing in stubs/, src/ or example/ does.
        public static bool PaysForTests = false;

        private static readonly Dictionary<string, Product> products = new Dictionary<string, Product>();

        public static bool Initialized { get { return products.Count > 0; } }

        public static Product Register(string InProductId, decimal InPrice, string InCurrency, string InTitle)
        {
            Product product = new Product
            {
                definition = new ProductDefinition { id = InProductId },
                metadata = new ProductMetadata { localizedTitle = InTitle, isoCurrencyCode = InCurrency, localizedPrice = InPrice },
            };
            products[InProductId] = product;
            return product;
        }

        public static Product Find(string id)
        {
            return products[id];
        }

        // Answers at once: the product when paid, null when not.
        public static void Purchase(string InProductId, Action<Product> InCallback)
        {
            Debug.Log("[Store] Purchase " + InProductId + ": " + (PaysForTests ? "paid" : "unpaid"));
            InCallback(PaysForTests ? products[InProductId] : null);
        }
    }
}
