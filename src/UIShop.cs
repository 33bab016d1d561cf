/*
 * Builds and runs the in-app store. UIShopData loads the purchasable rows from the config table,
 * turns each row into a UIShopItemData and sorts them. Each time the view opens, UIShop
 * instantiates one UIShopItem prefab per entry. A buy tap on an item calls back into UIShop with
 * the item's id. UIShop then locks further purchases until the store callback returns, grants the
 * gold, the remove-ads prop and any other props, and reports the payment. On close it may open the
 * watch-ads view, limited to ten times a day by a counter kept in DataManager.
 */
using Framework.Tools;
using System;
using System.Collections.Generic;
using Framework;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using ThirdParty.Debug;
using ThirdParty.FbAPI;
using WordTown.Manager;
using WordTown.Data;
using WordTown.UIController;
using WordTown.UI;
using WordTown.Sdk;
using WordTown.ResourcesAPI;
using static CommonMethod;

public class UIShop : UiBase
{
    /// <summary>
    /// Public, together with the static AddWatchAdRecordedTimes, so the daily counter can be read
    /// and increased without a UIShop instance.
    /// </summary>
    public const string SHOP_WATCH_AD_TIMES_KEY = "ShopWatchAdKey";
    private const int SHOP_WATCH_AD_MAX_TIMES_DAY = 10;

    public GameObject lockPanel;
    public RectTransform scrollViewContent;
    public UIShopItem noPropItemAsset;
    public UIShopItem twoPropItemAsset;
    public UIShopItem fourPropItemAsset;
    public UIShopItem removeAdsItemAsset;

    private UIShopData mData;

    /// <summary>
    /// The lock panel's visibility is itself the purchase-in-progress flag. Showing or hiding the
    /// panel and setting the flag are the same action.
    /// </summary>
    private bool mPurchaseInProgress
    {
        get
        {
            return lockPanel.activeSelf;
        }
        set
        {
            lockPanel.gameObject.SetActive(value);
        }
    }

    protected override void OnInitUI()
    {
		
    }

    protected override void OnWillOpenUI()
    {
        Refresh();
    }

    protected override void OnUiOpened()
    {
        WordTown.Data.LevelData.AnalyzeData.OpenShop();
        UserType.instance.UserBehaviour((int)UserType.ActionType.Store_Open, 0, 1);
    }

    protected override void OnUiClosed()
    {
        // The watch-ads view opens only when a rewarded video is ready and today's count is still
        // under the daily limit.
        if (CanShowShopAd())
        {
            UiController.Instance.OpenUI(UiName.UI_WATCH_ADS_S);
        }
    }

    /// <summary>
    /// Returns true when a rewarded video is ready and fewer than ten ads have been counted today.
    /// When a new day begins, the stored value is rewritten to the new day with a count of zero.
    /// </summary>
    private bool CanShowShopAd()
    {
        // 不允许看广告, 则不显示
        if (!ADManager.Instance.IsRewardedVideoReady())
        {
            return false;
        }

        // Stored as day*100 + count, the day counted from year 1 so that every date differs; the
        // count must stay below 100.
        int showTimes = DataManager.Instance.GetInt(SHOP_WATCH_AD_TIMES_KEY, 0);
        int recordedDay = showTimes / 100;
        int times = showTimes % 100;
        // Example: on day 739000 a stored 73900003 splits into recordedDay 739000 and times 3, so
        // the ad may still show. A stored 0 never matches the current day and is reset.
        int curDay = (int)(DateTime.Today.Ticks / TimeSpan.TicksPerDay);
        if (curDay != recordedDay)
        {
            recordedDay = curDay;
            times = 0;
            DataManager.Instance.SetInt(SHOP_WATCH_AD_TIMES_KEY, (recordedDay * 100) + times);
        }

        return times < SHOP_WATCH_AD_MAX_TIMES_DAY;
    }

    /// <summary>
    /// Adds one to the low two digits of the stored value without checking the day. CanShowShopAd
    /// resets the count once the day part no longer matches today.
    /// </summary>
    public static void AddWatchAdRecordedTimes()
    {
        int showTimes = DataManager.Instance.GetInt(SHOP_WATCH_AD_TIMES_KEY, 0);
        showTimes++;
        DataManager.Instance.SetInt(SHOP_WATCH_AD_TIMES_KEY, showTimes);
    }

    public void Close()
    {
        UiController.Instance.CloseUI(UiName.UI_SHOP_S, true);
    }

    /// <summary>
    /// Rebuilds the whole list from fresh config data on every opening. mData is replaced, so later
    /// purchase lookups search the items built by this opening.
    /// </summary>
    private void Refresh()
    {
        // The transparent shadow stays on while the list is rebuilt and is switched off when the
        // rebuild ends.
        UiController.Instance.SetTransparentShadowActive(true);
            
        InitUIShow();

        mData = new UIShopData();
        for (int i = 0; i < mData.shopItemDatas.Count; i++)
        {
            UIShopItem shopItem = GetUIShopItem(mData.shopItemDatas[i]);
            shopItem.SetItem(mData.shopItemDatas[i], BuyShopItem);

            // 这个强刷布局是必须的，有Auto Grid的组件也必须如此做！否则在iOS设备上会显示错乱
            RebuildLayout();

            // Each new item starts with its enter animation disabled.
            shopItem.StopAnimation();
        }

        UiController.Instance.SetTransparentShadowActive(false);
    }

    private void InitUIShow()
    {
        // Clearing the flag also hides any lock panel left over from an earlier opening.
        mPurchaseInProgress = false;
        scrollViewContent.localPosition = Vector3.zero;
        UGUIUtility.ClearChild(scrollViewContent);
    }

    /// <summary>
    /// Picks the prefab by item content. More than two props uses the four-slot layout; one or two
    /// props uses the two-slot layout; no props but some gold uses the plain layout. An item with
    /// neither, such as the remove-ads row once GetPropDatas strips its id, uses the remove-ads
    /// layout.
    /// </summary>
    private UIShopItem GetUIShopItem(UIShopItemData InItemData)
    {
        if (InItemData.propDatas.Count > 2)
        {
            return InstantiateUIShopItem(fourPropItemAsset, scrollViewContent);
        }
        if (InItemData.propDatas.Count > 0)
        {
            return InstantiateUIShopItem(twoPropItemAsset, scrollViewContent);
        }
        if (InItemData.goldCount > 0)
        {
            return InstantiateUIShopItem(noPropItemAsset, scrollViewContent);
        }
        return InstantiateUIShopItem(removeAdsItemAsset, scrollViewContent);
    }

    private UIShopItem InstantiateUIShopItem(UIShopItem InAsset, Transform InParent)
    {
        // The copy is activated explicitly so that it shows even when the template object is
        // inactive.
        GameObject gObj = UnityEngine.Object.Instantiate(InAsset.gameObject, InParent);
        gObj.SetActive(true);
        return gObj.GetComponent<UIShopItem>();
    }

    private void RebuildLayout()
    {
        LayoutRebuilder.ForceRebuildLayoutImmediate(scrollViewContent);
    }

    /// <summary>
    /// Taps are ignored while the lock panel is shown. Only BuyItemCallback clears the lock.
    /// </summary>
    private void BuyShopItem(int pItemID)
    {
        if (mPurchaseInProgress)
        {
            Log.Info("Purchase in progress!");
            return;
        }

        mPurchaseInProgress = true;
        IAPManager.Instance.BuyProduct(pItemID, BuyItemCallback);
    }

    /// <summary>
    /// Runs when the store reports back. The lock is lifted first, so every return path, including
    /// a null product, frees the shop for the next purchase.
    /// </summary>
    private void BuyItemCallback(Product pProduct)
    {
        mPurchaseInProgress = false;

        if (pProduct == null)
        {
            return;
        }

        // The store product id is mapped back to the config id, which is then looked up among the
        // items built by the last Refresh.
        int productID = IAPManager.GetShopItemID(pProduct.definition.id);
        UIShopItemData itemData = GetItemDataByProductID(productID);
        if (itemData == null)
        {
            Log.Error("Can't find purchased product");
            return;
        }

        UserType.instance.UserBuy(pProduct.definition.id, itemData.USDPrice);
        FbManager.Instance.LogPurchase(itemData.USDPrice, pProduct.metadata.isoCurrencyCode, null);
        FbManager.Instance.UserPayment(itemData.USDPrice, pProduct.definition.id, productID);
        // Prices are sent in whole cents, e.g. 4.99 becomes 499.
        CALBETECSdkManager.Instance.LogPurchase("GooglePlay", pProduct.definition.id, pProduct.metadata.localizedTitle, (int)Math.Round(itemData.USDPrice * 100),(int)(pProduct.metadata.localizedPrice * 100), pProduct.metadata.isoCurrencyCode, null);

        // Gold is granted under id 10010, the same id that GetPropDatas turns into goldCount.
        if (itemData.goldCount > 0)
        {
            UiGameReward rewardUI = UiController.Instance.OpenUI("GameReward") as UiGameReward;
            rewardUI.Init(10010, itemData.goldCount, PropFrom.Shop);
        }

        // The remove-ads purchase is granted as one unit of prop 10024, the id that GetPropDatas
        // maps to removeAD.
        if (itemData.removeAD)
        {
            DataManager.Player.AddProp(10024, 1, PropFrom.Shop);
        }

        // Gold and 10024 were removed from propDatas when the item was built, so this loop grants
        // only the remaining props.
        for (int j = 0; j < itemData.propDatas.Count; j++)
        {
            DataManager.Player.AddProp(itemData.propDatas[j].Id, itemData.propDatas[j].Count, PropFrom.Shop);
        }
        

        // Reports the payment with the price in cents from UserType.GetCentCout, the local price
        // and currency, and the amount of gold.
        BQAnalyReport.PutUserPayment(pProduct.definition.id, UserType.GetCentCout(itemData.USDPrice), (float)pProduct.metadata.localizedPrice, pProduct.metadata.isoCurrencyCode, itemData.goldCount, "Unknown");
    }

    /// <summary>
    /// Linear search by config id; returns null when no item matches.
    /// </summary>
    private UIShopItemData GetItemDataByProductID(int pProductID)
    {
        for (int i = 0; i < mData.shopItemDatas.Count; i++)
        {
            if (mData.shopItemDatas[i].id == pProductID)
            {
                return mData.shopItemDatas[i];
            }
        }
        return null;
    }
}

/// <summary>
/// Holds the sorted item list, which is built once in the constructor.
/// </summary>
public class UIShopData
{
    public List<UIShopItemData> shopItemDatas;

    public UIShopData()
    {
        shopItemDatas = LoadAndBuildData();
    }

    /// <summary>
    /// Selects every config row with an id greater than zero. A null result logs an error and
    /// returns an empty list, so the shop opens with no items.
    /// </summary>
    private List<UIShopItemData> LoadAndBuildData()
    {
        SQLite3TableDataTmp.IapConfig[] configDatas = DataManager.Instance.SelectConfigArrayT<SQLite3TableDataTmp.IapConfig>(new string[]{"id"}, new string[]{">"}, new object[]{ 0});
        if(configDatas == null)
        {
            Log.Error("Not find config!");
            return new List<UIShopItemData>();
        }
        List<UIShopItemData> datas = new List<UIShopItemData>(configDatas.Length);
        for (int i = 0; i < configDatas.Length; i++)
        {
            UIShopItemData shopItemData = new UIShopItemData(configDatas[i]);
            if (shopItemData.propDatas.Count == 0 && shopItemData.goldCount == 0 && ADManager.HaveRemoveAdsProp())
            {
                //有去广告道具，则不构建
                continue;
            }
            datas.Add(shopItemData);
        }

        datas.Sort(SortShopItemData);

        return datas;
    }

    /// <summary>
    /// Items that give gold come before those that do not. Within each group, items with more props
    /// come first, then those with the lower price. For example, gold with four props at 9.99 comes
    /// before gold with two props at 1.99, which comes before gold alone at 0.99, and the gold-free
    /// remove-ads row sorts last.
    /// </summary>
    private int SortShopItemData(UIShopItemData InLeft, UIShopItemData InRight)
    {
        if (InLeft.goldCount == 0 && InRight.goldCount != 0)
        {
            return 1;
        }
        if (InRight.goldCount == 0 && InLeft.goldCount != 0)
        {
            return -1;
        }

        int result = -InLeft.propDatas.Count.CompareTo(InRight.propDatas.Count);
        if (result != 0)
        {
            return result;
        }
        return InLeft.price.CompareTo(InRight.price);
    }
}

/// <summary>
/// One shop row. SetItem fills every section from the item data and keeps the callback that
/// OnClickBuyButton calls with the item id.
/// </summary>
public class UIShopItem : MonoBehaviour
{
    public GameObject goldRoot;
    public Text goldCount;
    public UIProp[] UIProps;
    public GameObject removeADRoot;
    public Text price;
    public GameObject originalPriceRoot;
    public Text originalPrice;
    public GameObject descriptionRoot;
    public ThemeText description;
    public GameObject[] descriptionBGs;
    public Animation enterAnimation;

    private UIShopItemData mItemData;
    private Action<int> mBuyButtonCallback;

    public void SetItem(UIShopItemData InItemData, Action<int> InBuyButtonCallback)
    {
        mItemData = InItemData;
        mBuyButtonCallback = InBuyButtonCallback;
        SetGold();
        SetProps();
        removeADRoot.SetActive(mItemData.removeAD);
        SetPrice();
        SetDescription();
    }

    private void SetGold()
    {
        if (mItemData.goldCount <= 0)
        {
            goldRoot.SetActive(false);
        }
        else
        {
            goldRoot.SetActive(true);
            goldCount.text = mItemData.goldCount.ToString();
            // A gold effect prefab is loaded under goldRoot each time SetItem runs for an item
            // that gives gold.
            ResourcesManager.Instance.LoadPrefab("Effect/ShopGold", goldRoot.transform, true);
        }
    }

    private void SetProps()
    {
        // Prop slots are filled in order. Slots beyond the item's prop count are hidden, and props
        // beyond the slot count are not shown.
        for (int i = 0; i < UIProps.Length; i++)
        {
            if (mItemData.propDatas.Count > i)
            {
                UIProps[i].Show(mItemData.propDatas[i]);
            }
            else
            {
                UIProps[i].Hide();
            }
        }
    }

    private void SetPrice()
    {
        // Exact float equality holds here because GetOriginalPrice returns the price unchanged
        // when no markup is configured.
        if (mItemData.originalPrice == mItemData.price)
        {
            originalPriceRoot.SetActive(false);
            price.text = GetText(IAPManager.Instance.CurrencySymbol + " {0}", mItemData.price.ToString());
        }
        else
        {
            originalPriceRoot.SetActive(true);
            originalPrice.text = GetText(IAPManager.Instance.CurrencySymbol + " {0}", mItemData.originalPrice.ToString());
            // For a discounted item, the old price is shown on its own line and the current price
            // is tinted.
            price.text = GetText("<color=#FFFD4AFF>" + IAPManager.Instance.CurrencySymbol + " {0}</color>", mItemData.price.ToString());
        }
    }

    private void SetDescription()
    {
        // A description id of zero means the item has no label.
        if (mItemData.descriptionID == 0)
        {
            descriptionRoot.SetActive(false);
        }
        else
        {
            descriptionRoot.SetActive(true);
            description.UpdateText(mItemData.descriptionID);
            for (int i = 0; i < descriptionBGs.Length; i++)
            {
                // descriptionBG is an index into descriptionBGs. Only that background is shown,
                // and an index outside the array hides all of them.
                descriptionBGs[i].SetActive(i == mItemData.descriptionBG);
            }
        }
    }

    public void PlayAnimation()
    {
        if (enterAnimation != null)
        {
            enterAnimation.enabled = true;
        }
    }

    public void StopAnimation()
    {
        if (enterAnimation != null)
        {
            enterAnimation.enabled = false;
        }
    }

    /// <summary>
    /// Does nothing until SetItem has supplied both the data and a callback.
    /// </summary>
    public void OnClickBuyButton()
    {
        if (mBuyButtonCallback != null && mItemData != null)
        {
            mBuyButtonCallback(mItemData.id);
        }
    }
}

/// <summary>
/// UIShopItem的数据
/// </summary>
public class UIShopItemData
{
    public int id; // IAPConfig.id  同时用于IAPManager购买商品时的products ID 
    /// <summary>
    /// USDPrice always comes from the config and is the value sent to purchase logging and
    /// analytics. price may instead hold the store's localized value.
    /// </summary>
    public float USDPrice;
    public float price;
    public float originalPrice;
    public List<PropLocalData> propDatas;
    public int goldCount;
    public bool removeAD;
    public int descriptionID;
    public int descriptionBG;

    public UIShopItemData(SQLite3TableDataTmp.IapConfig InConfigData, long InTimeRemain = 0)
    {
        id = InConfigData.id;
        USDPrice = InConfigData.price;
        // The store's price is used once IAPManager is initialized; before that, the config price
        // is shown.
        price = IAPManager.Instance.Initialized ? IAPManager.Instance.GetProductPrice(id) : InConfigData.price;
        originalPrice = GetOriginalPrice(price, InConfigData.originalPrice);
        GetPropDatas(InConfigData.porpid, InConfigData.number);
        descriptionID = InConfigData.DescribeID;
        descriptionBG = InConfigData.textBG;
    }

    /// <summary>
    /// Applies the markup percent, then forces the result to end in .99. For example, price 4.99
    /// with 50 gives 1.5 × 4.99 = 7.485, which truncates to 7 and becomes 7.99. A zero or negative
    /// percent returns the price unchanged.
    /// </summary>
    private float GetOriginalPrice(float InPrice, float InMorePercent)
    {
        if (InMorePercent <= 0)
        {
            return InPrice;
        }
        float originalPrice = ((1 + InMorePercent / 100f) * InPrice);
        return (int)originalPrice + 0.99f;
    }

    /// <summary>
    /// Splits the parsed prop list: id 10010 becomes goldCount and id 10024 sets removeAD. Both are
    /// removed from the list, so propDatas holds only the props to display. Iterating backwards
    /// keeps RemoveAt from skipping the next entry.
    /// </summary>
    private void GetPropDatas(string pPropIDs, string pPropCounts)
    {
        propDatas = ParsePropString(pPropIDs, pPropCounts);
        for (int i = propDatas.Count - 1; i >= 0; i--)
        {
            PropLocalData propData = propDatas[i];
            if (propData.Id == 10010)
            {
                goldCount = propData.Count;
                propDatas.RemoveAt(i);
            }
            else if (propData.Id == 10024)
            {
                removeAD = true;
                propDatas.RemoveAt(i);
            }
        }
    }
}
