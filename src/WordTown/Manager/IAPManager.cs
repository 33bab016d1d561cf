using System;
using Framework.Tools;
using SQLite3TableDataTmp;
using ThirdParty.Debug;
using UnityEngine.Purchasing;

namespace WordTown.Manager
{
    /// <summary>
    /// The shop's billing: one store product per IapConfig row.
    /// </summary>
    public class IAPManager : Singleton<IAPManager>
    {
        private const string PRODUCT_ID_PREFIX = "wordtown.pack.";
        private const string CURRENCY = "USD";

        /// <summary>
        /// Registers a product for every IapConfig row.
        /// </summary>
        public void Init()
        {
            Log.Info("IAPManager init.");
            IapConfig[] configs = DataManager.Instance.SelectConfigArrayT<IapConfig>(
                new string[] { "id" }, new string[] { ">" }, new object[] { 0 });
            if (configs == null)
            {
                Log.Error("Load IapConfig config data fail!");
                return;
            }

            foreach (IapConfig config in configs)
            {
                CurrencySymbol = StoreStandIn.Register(GetProductID(config.id), (decimal)config.price, CURRENCY,
                    DataManager.Instance.SelectDescribeById(config.DescribeID)).metadata.isoCurrencyCode;
            }
        }

        public bool Initialized
        {
            get { return StoreStandIn.Initialized; }
        }

        /// <summary>
        /// The currency the store's prices are shown in.
        /// </summary>
        public string CurrencySymbol { get; private set; }

        /// <summary>
        /// The store's price of an IapConfig row.
        /// </summary>
        public float GetProductPrice(int InShopItemId)
        {
            return (float)StoreStandIn.Find(GetProductID(InShopItemId)).metadata.localizedPrice;
        }

        /// <summary>
        /// Calls back with the product when paid, with null when the purchase failed.
        /// </summary>
        public void BuyProduct(int InShopItemId, Action<Product> InCallback)
        {
            StoreStandIn.Purchase(GetProductID(InShopItemId), InCallback);
        }

        /// <summary>
        /// The IapConfig id of a store product id.
        /// </summary>
        public static int GetShopItemID(string InProductId)
        {
            return int.Parse(InProductId.Substring(PRODUCT_ID_PREFIX.Length));
        }

        private static string GetProductID(int InShopItemId)
        {
            return PRODUCT_ID_PREFIX + InShopItemId;
        }
    }
}
