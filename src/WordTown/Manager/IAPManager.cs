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
        /// Registers a product for every IapConfig row; the ad-removal pack is non-consumable.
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
                bool isRemoveAds = CommonMethod.ParsePropString(config.porpid, config.number).Exists(InProp => InProp.Id == ConfigData.REMOVE_AD_ID);
                Product product = StoreStandIn.Register(GetProductID(config.id), isRemoveAds ? ProductType.NonConsumable : ProductType.Consumable,
                    (decimal)config.price, CURRENCY, DataManager.Instance.SelectDescribeById(config.DescribeID));
                if (CurrencySymbol == null)
                {
                    string symbol = product.metadata.localizedPriceString.Trim(' ', '0', '1', '2', '3', '4', '5', '6', '7', '8', '9', '.', ',');
                    CurrencySymbol = symbol.Length > 0 ? symbol : product.metadata.isoCurrencyCode;
                }
            }
        }

        public bool Initialized
        {
            get { return StoreStandIn.Initialized; }
        }

        /// <summary>
        /// The symbol of the store's price texts, e.g. "$" of "$4.99".
        /// </summary>
        public string CurrencySymbol { get; private set; }

        /// <summary>
        /// The store's price of an IapConfig row, or the row's own price before the store knows it.
        /// </summary>
        public float GetProductPrice(int InShopItemId)
        {
            Product product = StoreStandIn.Find(GetProductID(InShopItemId));
            return product != null
                ? (float)product.metadata.localizedPrice
                : DataManager.Instance.SelectConfigById<IapConfig>(InShopItemId).price;
        }

        /// <summary>
        /// Calls back with the product when paid, with null when the purchase failed.
        /// </summary>
        public void BuyProduct(int InShopItemId, Action<Product> InCallback)
        {
            StoreStandIn.Purchase(GetProductID(InShopItemId), InCallback, (InProduct, InReason) =>
            {
                Log.Info("Purchase of " + GetProductID(InShopItemId) + " failed: " + InReason);
                InCallback(null);
            });
        }

        /// <summary>
        /// The IapConfig id of a store product id, -1 for a product that is not a shop pack.
        /// </summary>
        public static int GetShopItemID(string InProductId)
        {
            int id;
            if (InProductId != null && InProductId.StartsWith(PRODUCT_ID_PREFIX)
                && int.TryParse(InProductId.Substring(PRODUCT_ID_PREFIX.Length), out id))
            {
                return id;
            }
            return -1;
        }

        private static string GetProductID(int InShopItemId)
        {
            return PRODUCT_ID_PREFIX + InShopItemId;
        }
    }
}
