using System;
using Framework.Tools;
using SQLite3TableDataTmp;
using ThirdParty.Debug;
using UnityEngine.Purchasing;

namespace WordTown.Manager
{
    /// <summary>
    /// The shop's billing, a Unity IAP client: one consumable store product per IapConfig row.
    /// </summary>
    public class IAPManager : Singleton<IAPManager>, IStoreListener
    {
        private const string PRODUCT_ID_PREFIX = "wordtown.pack.";
        private const string CURRENCY = "USD";

        private IStoreController controller;

        private Action<Product> buyCallback;

        /// <summary>
        /// Asks the store for a product for every IapConfig row.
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

            ConfigurationBuilder builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
            foreach (IapConfig config in configs)
            {
                builder.AddProduct(GetProductID(config.id), ProductType.Consumable);
            }
            UnityPurchasing.Initialize(this, builder);
        }

        public bool Initialized
        {
            get { return controller != null; }
        }

        /// <summary>
        /// The currency the store's prices are shown in; IapConfig's until the store answers.
        /// </summary>
        public string CurrencySymbol
        {
            get { return Initialized ? controller.products.all[0].metadata.isoCurrencyCode : CURRENCY; }
        }

        /// <summary>
        /// The store's price of an IapConfig row.
        /// </summary>
        public float GetProductPrice(int InShopItemId)
        {
            return (float)controller.products.WithID(GetProductID(InShopItemId)).metadata.localizedPrice;
        }

        /// <summary>
        /// Calls back with the product when paid, with null when the purchase failed.
        /// </summary>
        public void BuyProduct(int InShopItemId, Action<Product> InCallback)
        {
            if (!Initialized)
            {
                InCallback(null);
                return;
            }

            buyCallback = InCallback;
            controller.InitiatePurchase(GetProductID(InShopItemId));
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

        public void OnInitialized(IStoreController InController, IExtensionProvider InExtensions)
        {
            controller = InController;
        }

        public void OnInitializeFailed(InitializationFailureReason InError)
        {
            Log.Info("IAPManager init failed: " + InError);
        }

        public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs InArgs)
        {
            buyCallback(InArgs.purchasedProduct);
            return PurchaseProcessingResult.Complete;
        }

        public void OnPurchaseFailed(Product InProduct, PurchaseFailureReason InReason)
        {
            buyCallback(null);
        }
    }
}
