/*
 * Shows an interstitial after level wins at an interval that depends on progress, using config
 * rows chosen by whether the player has paid. Init loads the rows, restores the level of the last
 * shown ad and subscribes to level-success events. OnLevelSuccess compares the distance from that
 * level with the interval GetLevelInterval picks, and saves the level each time it asks ADManager
 * to show.
 */
using Framework.Tools;
using SQLite3TableDataTmp;
using WordTown.Manager;

public class LevelSuccessInterstitial: Singleton<LevelSuccessInterstitial>
{
    private const string LAST_SHOW_INTERSTITIAL_LEVEL_KEY = "LastShowInterstitialLevel";

	private InterstitialConfig[] mConfigData;
	private int mLastShowInterstitialLevel;


    public void Init ()
    {
        mConfigData = LoadConfigData();
		// With no rows nothing subscribes, so GetLevelInterval never runs on an empty array.
		if (mConfigData.Length == 0) {
			return;
		}

        mLastShowInterstitialLevel = Singleton<DataManager>.Instance.GetInt(LAST_SHOW_INTERSTITIAL_LEVEL_KEY, 0); 
		// Clamping starts the count at the first row's startLevel, so a start of 10 with interval
		// 3 first shows at level 13.
		if (mLastShowInterstitialLevel < mConfigData[0].startLevel)
		{
			mLastShowInterstitialLevel = mConfigData[0].startLevel;
		}
		ThirdParty.Event.EventDispatcher.AddEventListener<int>(ThirdParty.Event.EventKey.E_LevelSuccess, OnLevelSuccess);
    }

    private InterstitialConfig[] LoadConfigData()
    {
        InterstitialConfig[] config;

		bool IsPayUser = Singleton<DataManager>.Instance.GetBool("IsPayUser", false);
        config = Singleton<DataManager>.Instance.SelectConfigArrayT<InterstitialConfig>(
			new string[] { "purchased" },
			new string[] { "==" },
			new object[] {IsPayUser?1:0}, null);      //条件相同

        if (config == null)
        {
            ThirdParty.Debug.Log.Error("Load InterstitialConfig config data fail!");
            return new InterstitialConfig[0];
        }

        return config;
    }

    private void OnLevelSuccess(int InLevel)
    {
        // Replaying an old level or the same level never counts toward the interval.
        if (InLevel <= mLastShowInterstitialLevel)
        {
            return;
        }

		int interval = GetLevelInterval(InLevel);
        // Example: last shown at 10 with interval 3. Winning level 12 gives 2 and shows nothing,
        // while level 13 gives 3, shows, and saves 13.
        if (InLevel - mLastShowInterstitialLevel >= interval)
        {
            ADManager.Instance.ShowInterstitial();

            mLastShowInterstitialLevel = InLevel;
            Singleton<DataManager>.Instance.SetInt(LAST_SHOW_INTERSTITIAL_LEVEL_KEY, mLastShowInterstitialLevel);
        }
    }

    private int GetLevelInterval(int InCurrentLevel)
    {
        // 递增配置，依次遍历判断
        for (int i = 0; i < mConfigData.Length - 1; i++)
        {
            InterstitialConfig cfg = mConfigData[i];
            // With starts 1 and 20, level 25 fits no pair, so the last row's interval applies.
            if (InCurrentLevel >= cfg.startLevel && InCurrentLevel < mConfigData[i + 1].startLevel)
            {
                return cfg.levelInterval;
            }
        }

        return mConfigData[mConfigData.Length - 1].levelInterval;
    }
}
