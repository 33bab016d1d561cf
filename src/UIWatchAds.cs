/*
 * Runs a reward-video offer popup. Opening and clicking report reward-video steps 0 and 1 to two
 * analytics reporters. The click then requests the ad and closes the popup at once. When the ad's
 * completion callback runs, it records the watch with the shop, reports step 3 and opens the
 * reward screen granting gold.
 */
using WordTown.UIController;
using WordTown.UI;
using Framework.Tools;
using ThirdParty.FbAPI;
using WordTown;

public class UIWatchAds : UiBase
{
    private const int SHOP_WATCH_AD_REWARD_COUNT = 25;
    protected override void OnInitUI()
    {
    }
    protected override void OnUiClosed()
    {
    }
    protected override void OnUiOpened()
    {
        BQAnalyReport.PutRewardVideo(0);
        FbManager.Instance.RewardVideo(0);
    }
    protected override void OnWillOpenUI()
    {
    }
    public void OnClickWatchAds()
    {
        BQAnalyReport.PutRewardVideo(1);
        FbManager.Instance.RewardVideo(1);
        MonoSingleton<ADManager>.Instance.ShowRewardVideo(WatchShopVideoAdCallback);
        // The popup closes without waiting for the ad, so the callback uses only static and
        // singleton calls rather than this instance.
        Close();
    }
    void WatchShopVideoAdCallback()
    {
        UIShop.AddWatchAdRecordedTimes();
        BQAnalyReport.PutRewardVideo(3);
        FbManager.Instance.RewardVideo(3);
        ((UiGameReward)MonoSingleton<UiController>.Instance.OpenUI(UiName.UI_GAME_REWARD_S)).Init(ConfigData.GOLD_ID, SHOP_WATCH_AD_REWARD_COUNT, PropFrom.WatchAds);
    }
    public void Close()
    {
        MonoSingleton<UiController>.Instance.CloseUI(UiName.UI_WATCH_ADS_S, true);
    }
}
