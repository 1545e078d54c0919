// Stands in for Unity IAP (UnityEngine.Purchasing), the app store's billing: a catalog of products,
// purchases answered through a callback, restore answering the products the store holds a receipt
// for, and each product's localized price string (none is known here). It answers unpaid: every
// purchase fails and a restore finds nothing, unless a test's own call to SetPaying(true) lets
// purchases through. Nothing in the game or the host calls SetPaying. Engine.Reset forgets
// receipts and prices and sets it back to unpaid.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.StandIn;

namespace UnityEngine.Purchasing
{
    public enum ProductType
    {
        Consumable,
        NonConsumable,
        Subscription
    }

    public class ProductMetadata
    {
        public string localizedPriceString;
    }

    public class Product
    {
        public string id;
        public ProductType type;
        /// True once a non-consumable or subscription has been paid for.
        public bool hasReceipt;
        public ProductMetadata metadata = new ProductMetadata();
    }

    public static class StoreController
    {
        static readonly Dictionary<string, Product> products = new Dictionary<string, Product>();
        static bool paying = false;

        static StoreController()
        {
            Engine.Resetting += () =>
            {
                products.Clear();
                paying = false;
            };
        }

        /// Adds the products not yet in the catalog; those already there keep their receipts.
        public static void Initialize(IDictionary<string, ProductType> catalog)
        {
            foreach (KeyValuePair<string, ProductType> entry in catalog)
            {
                if (!products.ContainsKey(entry.Key))
                {
                    products.Add(entry.Key, new Product { id = entry.Key, type = entry.Value });
                }
            }
        }

        /// The product with that id, or null when the catalog has none.
        public static Product WithID(string id)
        {
            Product product;
            products.TryGetValue(id, out product);
            return product;
        }

        /// Answers true when the purchase went through: only while paying, and only for a product
        /// in the catalog. A consumable leaves no receipt.
        public static void InitiatePurchase(string id, Action<bool> onResult)
        {
            Product product = WithID(id);
            if (!paying || product == null)
            {
                Debug.Log("Store: purchase of " + id + " failed");
                onResult(false);
                return;
            }
            if (product.type != ProductType.Consumable)
            {
                product.hasReceipt = true;
            }
            Debug.Log("Store: purchased " + id);
            onResult(true);
        }

        /// Answers the ids of the products that have a receipt.
        public static void RestoreTransactions(Action<string[]> onRestored)
        {
            onRestored(products.Values.Where(product => product.hasReceipt).Select(product => product.id).ToArray());
        }

        /// For tests only: lets purchases through (true) or makes them fail again (false).
        public static void SetPaying(bool pay)
        {
            paying = pay;
        }
    }
}
