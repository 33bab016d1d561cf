/*
 * Tests the shop, the store purchases, the rewarded video offer, interstitial pacing and the gift
 * notice. OpenShop steps one frame after opening before the rows are read. Item and Buy address
 * shop rows by their child index in scrollViewContent. Interstitials counts recorded Android calls
 * that end in showInterstitial(complete), and ResumeAfterLongPause backdates ADManager's private
 * pause time through reflection. Tests that change shared fakes, such as TestStore,
 * AndroidJavaObject.Answers, the IAPManager controller or Static.db, restore them in finally
 * blocks.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Framework.Tools;
using Microsoft.Data.Sqlite;
using ThirdParty.Event;
using UnityEngine;
using UnityEngine.Purchasing;
using WordTown.Manager;
using WordTown.UI;
using WordTown.UIController;
using Xunit;

// Jobs J12 (shop and purchases), J13 (rewarded video), J14 (interstitials), J18 (gift notice).
public class ShopTests
{
    private static UiController Ui => MonoSingleton<UiController>.Instance;

    /// <summary>
    /// Gold is the count of prop 10010.
    /// </summary>
    private static int Gold => DataManager.Player.GetPropCount(10010);

    // The day number of the shop's WatchAds count.
    private static int Day(DateTime InDate) => (int)(InDate.Ticks / TimeSpan.TicksPerDay);

    private static UIShop OpenShop()
    {
        UIShop shop = (UIShop)Ui.OpenUI("Shop");
        // One frame is stepped before returning; the row lookups in the tests run after it.
        EngineHost.Step();
        return shop;
    }

    private static UIShopItem Item(UIShop InShop, int InIndex)
    {
        // Child order in the scroll content is the display order, so index 0 is the top row.
        return InShop.scrollViewContent.GetChild(InIndex).GetComponent<UIShopItem>();
    }

    private static void Buy(UIShop InShop, int InIndex)
    {
        EngineHost.Click(Item(InShop, InIndex).transform.Find("Buy").gameObject);
    }

    private static bool IsOpen(string InName)
    {
        // A destroyed object stays findable until the end of its frame, so one frame is stepped
        // before the lookup.
        EngineHost.Step();
        return GameObject.Find(InName) != null;
    }

    private static int Interstitials()
    {
        // This counts over the whole shared call list, so tests clear it first or compare counts
        // taken before and after.
        return AndroidJavaObject.Calls.Count(InCall => InCall.EndsWith(".showInterstitial(complete)"));
    }

    // A return to the game after a pause that began two minutes ago.
    private static void ResumeAfterLongPause()
    {
        EngineHost.Pause(true);
        // The pause start is moved two minutes back, so the resume below sees a gap longer than a
        // minute. The field is private, so renaming it in ADManager breaks these tests.
        typeof(ADManager).GetField("mPauseTime", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(ADManager.Instance, DateTime.Now.AddMinutes(-2));
        EngineHost.Pause(false);
    }

    [Fact]
    public void ShopListsPacksSortedByKindWithPricesAndRoundedOriginalPrices()
    {
        GameRun.Launch();
        UIShop shop = OpenShop();
        const string s = "USD";
        // Without a store, the symbol shown is the USD currency code.
        Assert.Equal(s, IAPManager.Instance.CurrencySymbol);

        Transform content = shop.scrollViewContent;
        // Instantiated rows carry a "(Clone)" suffix, which is stripped to compare prefab kinds.
        string[] kinds = Enumerable.Range(0, content.childCount).Select(i => content.GetChild(i).name.Replace("(Clone)", "")).ToArray();
        Assert.Equal(new[] { "FourProp", "TwoProp", "TwoProp", "NoProp", "NoProp", "RemoveAds" }, kinds);
        // Only the first five rows carry gold; the sixth is the ad removal row.
        string[] golds = Enumerable.Range(0, 5).Select(i => Item(shop, i).goldCount.text).ToArray();
        Assert.Equal(new[] { "2000", "700", "300", "200", "1200" }, golds);

        // No store here: IapConfig's USD prices; markups 100 %, 50 % and 20 % round down to .99.
        Assert.Equal("<color=#FFFD4AFF>" + s + " 9.99</color>", Item(shop, 0).price.text);
        Assert.Equal(s + " 19.99", Item(shop, 0).originalPrice.text);
        Assert.Equal(s + " 5.99", Item(shop, 1).originalPrice.text);
        Assert.Equal(s + " 5.99", Item(shop, 4).originalPrice.text);
        // Row 2 has no markup, so its original price is hidden.
        Assert.Equal(s + " 1.99", Item(shop, 2).price.text);
        Assert.False(Item(shop, 2).originalPriceRoot.activeSelf);

        UIShopItem mega = Item(shop, 0);
        // The mega pack has three props, so three of the four prop slots are filled, each with one
        // icon, and the fourth slot is hidden.
        Assert.Equal(new[] { "Hint x6", "Shuffle x6", "Swap x3" }, mega.UIProps.Take(3).Select(p => p.propName.text + " " + p.count.text));
        Assert.All(mega.UIProps.Take(3), p => Assert.Equal(1, p.iconRoot.childCount));
        Assert.False(mega.UIProps[3].gameObject.activeSelf);
        Assert.Equal("Mega Pack", mega.description.GetComponent<UnityEngine.UI.Text>().text);
        // Only the third description background is shown for this pack.
        Assert.Equal(new[] { false, false, true }, mega.descriptionBGs.Select(b => b.activeSelf));

        UIShopItem noAds = Item(shop, 5);
        Assert.True(noAds.removeADRoot.activeSelf);
        Assert.False(noAds.goldRoot.activeSelf);
        Assert.Equal(s + " 2.99", noAds.price.text);
        GameRun.AssertNoException();
    }

    [Fact]
    public void PacksWithoutGoldAreSortedAmongThemselvesByProps()
    {
        GameRun.Launch();
        // The test edits the shipped Static.db directly and deletes its row in the finally block
        // so later tests read the original table.
        using (SqliteConnection db = new SqliteConnection("Data Source=" + Path.Combine(Application.streamingAssetsPath, "Static.db")))
        {
            db.Open();
            SqliteCommand command = db.CreateCommand();
            // Row 7 is a pack that gives one of prop 10002 and, as the test name says, no gold.
            command.CommandText = "INSERT INTO IapConfig VALUES (7, 4.99, '10002', '1', 0, 0, 0, 0)";
            command.ExecuteNonQuery();
            try
            {
                // A new UIShopData reads the table. Row 7 sorts after rows 1 and 2 and before row
                // 6, the ad removal pack.
                Assert.Equal(new[] { 5, 4, 3, 1, 2, 7, 6 }, new UIShopData().shopItemDatas.Select(InItem => InItem.id));
            }
            finally
            {
                command.CommandText = "DELETE FROM IapConfig WHERE id = 7";
                command.ExecuteNonQuery();
            }
        }
    }

    [Fact]
    public void BuyIsRefusedByTheStoreAndUnlocksTheShop()
    {
        GameRun.Launch();
        // With this flag cleared, the failed debit below opens the shop itself, which
        // FindObjectOfType then finds.
        Singleton<DataManager>.Instance.SetBool("GuideGoldNotEnough", false);
        int gold = Gold;
        // DebitBalance refuses an amount one above the balance and returns false.
        Assert.False(DataManager.Player.DebitBalance(gold + 1));
        EngineHost.Step();
        UIShop shop = UnityEngine.Object.FindObjectOfType<UIShop>();
        Assert.NotNull(shop);

        Buy(shop, 0);
        EngineHost.Step();

        // The store never initialised, so the buy ends without a purchase, and the lock panel and
        // transparent shadow must still be released.
        Assert.Contains("IAPManager init failed: PurchasingUnavailable", GameRun.Log.ToString());
        Assert.False(shop.lockPanel.activeSelf);
        Assert.False(Ui.transparentShadow.activeSelf);
        Assert.False(IsOpen("GameReward"));
        Assert.Equal(gold, Gold);
        Assert.Equal(0, DataManager.Player.GetPropCount(10004));
        GameRun.AssertNoException();
    }

    [Fact]
    public void PaidPurchaseGrantsGoldThroughRewardPropsAndAdRemovalAndIsReported()
    {
        // The store's own catalogue, in euros, and a store that pays.
        for (int id = 1; id <= 6; id++)
        {
            // Each pack id gets a store price of the id plus 0.49 EUR, so pack 5 costs 5.49. The
            // 5.49 on row 0 shows that row 0 is pack 5.
            TestStore.Stock("wordtown.pack." + id, id + 0.49m, "EUR", "Pack " + id);
        }
        TestStore.Pays = true;
        try
        {
            GameRun.Launch();
            UIShop shop = OpenShop();
            int gold = Gold;
            int hints = DataManager.Player.GetPropCount(10002);
            Assert.Equal("<color=#FFFD4AFF>EUR 5.49</color>", Item(shop, 0).price.text);

            Buy(shop, 0);
            // The purchase is reported with the store's product id and title.
            Assert.Contains("logEventPurchase(GooglePlay, wordtown.pack.5, Pack 5, 999, 549, EUR", GameRun.Log.ToString());
            Assert.False(shop.lockPanel.activeSelf);
            // Props are granted at once, but the 2000 gold waits for the reward claim.
            Assert.Equal(hints + 6, DataManager.Player.GetPropCount(10002));
            Assert.Equal(3, DataManager.Player.GetPropCount(10004));
            UiGameReward reward = UnityEngine.Object.FindObjectOfType<UiGameReward>();
            Assert.Equal("x2000", reward.prop.count.text);
            Assert.Equal(gold, Gold);
            EngineHost.Click(reward.claimButton.gameObject);
            EngineHost.StepSeconds(1.5f);
            Assert.Equal(gold + 2000, Gold);
            Assert.Contains("UserPayment", GameRun.Log.ToString());

            Buy(shop, 5);
            // The ad removal pack grants no gold.
            Assert.True(ADManager.HaveRemoveAdsProp());
            Assert.Equal(gold + 2000, Gold);

            // An ad-free player is no longer offered the ad removal pack.
            Ui.CloseUI("Shop", true);
            EngineHost.Step();
            shop = OpenShop();
            // After ad removal the reopened shop lists five rows, none of them the ad removal
            // pack.
            Assert.Equal(5, shop.scrollViewContent.childCount);
            Assert.DoesNotContain(Enumerable.Range(0, 5), i => Item(shop, i).removeADRoot.activeSelf);
            GameRun.AssertNoException();
        }
        finally
        {
            TestStore.Clear();
            // The controller field is cleared through reflection so the paying store does not
            // carry over into later tests.
            typeof(IAPManager).GetField("controller", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(IAPManager.Instance, null);
        }
    }

    [Fact]
    public void ClosingTheShopOffersWatchAdsWhenAVideoIsReadyFewerThanTenTimesADay()
    {
        GameRun.Launch();
        DataManager data = Singleton<DataManager>.Instance;
        int today = Day(DateTime.Today);
        try
        {
            // The key packs day and count as day * 100 + views: nine views today is today * 100 +
            // 9, one below the limit of ten.
            data.SetInt(UIShop.SHOP_WATCH_AD_TIMES_KEY, today * 100 + 9);
            OpenShop();
            EngineHost.Click(GameObject.Find("Shop/Close"));
            Assert.True(IsOpen("WatchAds"));
            Ui.CloseUI("WatchAds", true);

            // Ten views today reaches the limit, and no offer appears.
            data.SetInt(UIShop.SHOP_WATCH_AD_TIMES_KEY, today * 100 + 10);
            OpenShop().Close();
            Assert.False(IsOpen("WatchAds"));

            // Another date's count starts over, the same day of last month's too.
            data.SetInt(UIShop.SHOP_WATCH_AD_TIMES_KEY, Day(DateTime.Today.AddMonths(-1)) * 100 + 50);
            OpenShop().Close();
            Assert.True(IsOpen("WatchAds"));
            Assert.Equal(today * 100, data.GetInt(UIShop.SHOP_WATCH_AD_TIMES_KEY));
            Ui.CloseUI("WatchAds", true);

            // With no rewarded video ready there is no offer. Answers is shared, so the finally
            // block resets it to true.
            AndroidJavaObject.Answers["isRewardedVideoReady"] = false;
            OpenShop().Close();
            Assert.False(IsOpen("WatchAds"));
        }
        finally
        {
            AndroidJavaObject.Answers["isRewardedVideoReady"] = true;
        }
        GameRun.AssertNoException();
    }

    [Fact]
    public void WatchingTheVideoCredits25GoldAfterTheRewardClaim()
    {
        GameRun.Launch();
        int gold = Gold;
        // Closing the shop with a video ready opens WatchAds.
        OpenShop().Close();
        EngineHost.Step();
        UIWatchAds watchAds = UnityEngine.Object.FindObjectOfType<UIWatchAds>();

        EngineHost.Click(watchAds.transform.Find("Panel/Watch").gameObject);
        Assert.Contains(AndroidJavaObject.Calls, InCall => InCall.EndsWith(".showRewardVideo()"));
        // Pressing Watch closes the offer and asks Android to show the video.
        Assert.False(IsOpen("WatchAds"));

        // The reward message arrives on the next frame and opens the reward screen.
        UiGameReward reward = UnityEngine.Object.FindObjectOfType<UiGameReward>();
        Assert.Equal("x25", reward.prop.count.text);
        // The day's view count rises from 0 to 1.
        Assert.Equal(Day(DateTime.Today) * 100 + 1, Singleton<DataManager>.Instance.GetInt(UIShop.SHOP_WATCH_AD_TIMES_KEY));
        EngineHost.Click(reward.claimButton.gameObject);
        EngineHost.StepSeconds(1.5f);
        Assert.Equal(gold + 25, Gold);
        Assert.False(IsOpen("GameReward"));
        GameRun.AssertNoException();
    }

    [Fact]
    public void InterstitialsFollowThePacingOfWonLevels()
    {
        GameRun.Launch();
        // The call list is cleared so that Interstitials counts only this test's calls.
        AndroidJavaObject.Calls.Clear();
        // Rows for non-paying players: from 40001 every 2 levels, from 40006 every 3.
        int[] shownAt = new[] { 40002, 40003, 40004, 40005, 40006, 40007, 40008, 40004 }.Where(InLevel =>
        {
            int before = Interstitials();
            EventDispatcher.DispatchEvent(EventKey.E_LevelSuccess, InLevel);
            return Interstitials() > before;
        }).ToArray();

        Assert.Equal(new[] { 40003, 40005, 40008 }, shownAt);
        // The last level that showed an ad is saved for pacing.
        Assert.Equal(40008, Singleton<DataManager>.Instance.GetInt("LastShowInterstitialLevel"));
        Assert.Contains("Success", GameRun.Log.ToString());
        GameRun.AssertNoException();
    }

    [Fact]
    public void ResumingAfterAMinuteShowsOneInterstitialUnlessAVideoWasJustShown()
    {
        GameRun.Launch();
        AndroidJavaObject.Calls.Clear();
        // An immediate resume shows no ad.
        EngineHost.Pause(true);
        EngineHost.Pause(false);
        Assert.Equal(0, Interstitials());

        ResumeAfterLongPause();
        Assert.Equal(1, Interstitials());

        // A reward video suppresses the next long-pause ad only; the resume after that shows one
        // again.
        ADManager.Instance.ShowRewardVideo(() => { });
        ResumeAfterLongPause();
        Assert.Equal(1, Interstitials());
        ResumeAfterLongPause();
        Assert.Equal(2, Interstitials());

        try
        {
            // With no interstitial ready nothing is shown and a failure is logged. The answer is
            // restored in finally.
            AndroidJavaObject.Answers["isInterstitialReady"] = false;
            ResumeAfterLongPause();
            Assert.Equal(2, Interstitials());
            Assert.Contains("Fail", GameRun.Log.ToString());
        }
        finally
        {
            AndroidJavaObject.Answers["isInterstitialReady"] = true;
        }
        GameRun.AssertNoException();
    }

    [Fact]
    public void AdFreePlayersNeverGetInterstitials()
    {
        GameRun.Launch();
        // One of prop 10024 makes the player ad-free for this test.
        DataManager.Player.AddProp(10024, 1, PropFrom.Shop);
        AndroidJavaObject.Calls.Clear();

        for (int level = 40002; level <= 40009; level++)
        {
            EventDispatcher.DispatchEvent(EventKey.E_LevelSuccess, level);
        }
        ResumeAfterLongPause();

        // No call that mentions Interstitial is made at all, not even a readiness check.
        Assert.DoesNotContain(AndroidJavaObject.Calls, InCall => InCall.Contains("Interstitial"));
        GameRun.AssertNoException();
    }

    [Fact]
    public void GiftEventOpensTheGiftNotice()
    {
        GameRun.Launch();
        // The gift event opens the gift notice.
        EventDispatcher.DispatchEvent(EventKey.E_ShowGift, 1);
        Assert.NotNull(UnityEngine.Object.FindObjectOfType<UIGiftNotify>());

        // Opening the word crush shop consumes the limit gift flag.
        ShopManager.Instance.ShowLimitGiftTip = true;
        Assert.IsType<UIWordCrushShop>(Ui.OpenUI("UIWordCrushShop"));
        Assert.False(ShopManager.Instance.ShowLimitGiftTip);
        GameRun.AssertNoException();
    }
}
