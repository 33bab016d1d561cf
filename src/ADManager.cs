/*
 * Drives Android ad calls through the current Unity activity, shows interstitials and rewarded
 * videos, and reports each one to analytics. Init must run first, because mInitialized is set last
 * and the show and ready paths check it. A rewarded video keeps its callback until the reward
 * message arrives and sets ignoreAdOnce. The resume after that video then skips the return-to-app
 * interstitial, which otherwise follows more than a minute in the background.
 */
using System;
using UnityEngine;
using Framework.Tools;
using ThirdParty.FbAPI;
using WordTown;
using WordTown.UI;
using WordTown.Manager;

public class ADManager : MonoSingleton<ADManager>
{
    /// <summary>
    /// The next resume consumes this flag: it is cleared there, and only that one interstitial
    /// check is skipped.
    /// </summary>
    public bool ignoreAdOnce = false;
    private AndroidJavaClass tAndroidJavaClass;
    private AndroidJavaObject tAndroidJavaObject;
    private bool mInitialized = false;

    /// <summary>
    /// Holds one callback only, so a second ShowRewardVideo before any reward replaces the first.
    /// </summary>
    private Action mVideoAdRewardedCallback;
    private DateTime mPauseTime;

    public void Init()
    {
        tAndroidJavaClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        tAndroidJavaObject = tAndroidJavaClass.GetStatic<AndroidJavaObject>("currentActivity");
        tAndroidJavaObject.Call("InitInterstitial");

        // This check only decides whether level-based interstitials are set up; ShowInterstitial
        // repeats the remove-ads check on every call.
        if (!HaveRemoveAdsProp())
        {
            Singleton<LevelSuccessInterstitial>.Instance.Init();
        }

        mInitialized = true;
    }

    public static bool HaveRemoveAdsProp()
    {
        return DataManager.Player.GetPropCount(ConfigData.REMOVE_AD_ID) > 0;
    }

    /// <summary>
    /// Nothing for players with ad removal or before Init; an interstitial that is not loaded is
    /// reported as failed.
    /// </summary>
    public void ShowInterstitial()
    {
        if (!mInitialized || HaveRemoveAdsProp())
        {
            return;
        }

        if (IsInterstitialReady())
        {
            tAndroidJavaObject.Call("showInterstitial", "complete");
            BQAnalyReport.PutInterstitial(true);
            FbManager.Instance.Interstitial();
        }
        else
        {
            BQAnalyReport.PutInterstitial(false);
        }
    }

    private bool IsInterstitialReady()
    {
        if (!mInitialized)
        {
            return false;
        }

        return tAndroidJavaObject.Call<bool>("isInterstitialReady", "complete");
    }

    public void ShowRewardVideo(Action pVideoAdRewardedCallback)
    {
        ThirdParty.Debug.Log.Info("ShowRewardVideo");
        if (IsRewardedVideoReady())
        {
            BQAnalyReport.PutRewardVideo(2);
            FbManager.Instance.RewardVideo(2);

            // Counts rewarded videos started across sessions, for example a stored 4 becomes 5.
            int count = Singleton<DataManager>.Instance.GetInt(PrefsKey.IT_VIDEO_TIME_S, 0) + 1;
            Singleton<DataManager>.Instance.SetInt(PrefsKey.IT_VIDEO_TIME_S, count);

            mVideoAdRewardedCallback = pVideoAdRewardedCallback;

            tAndroidJavaObject.Call("showRewardVideo");
            ignoreAdOnce = true;
        }
        else
        {
            ThirdParty.Debug.Log.Info("Rewarded Video is not Ready");
        }
    }

    public bool IsRewardedVideoReady()
    {
        if (mInitialized)
        {
            return tAndroidJavaObject.Call<bool>("isRewardedVideoReady");
        }

        return false;
    }

    //获得奖励回调
    public void onWordRewardedVideoAdRewarded(string info)
    {
        ThirdParty.Debug.Log.Info("onWordRewardedVideoAdRewarded: ------------" + info);
        BQAnalyReport.PutRewardVideo(3);

        // Clearing the callback after the call means a repeated reward message runs nothing.
        if (mVideoAdRewardedCallback != null)
        {
            mVideoAdRewardedCallback();
            mVideoAdRewardedCallback = null;
        }
    }

    private void OnApplicationPause(bool pause)
    {
        ThirdParty.Debug.Log.Info("OnApplicationPause : " + pause);
        if (pause)
        {
            mPauseTime = DateTime.Now;
        }
        else
        {
            ShowBackToInterstitialAd();
        }
    }

    private void ShowBackToInterstitialAd()
    {
        if (ignoreAdOnce)
        {
            ignoreAdOnce = false;
            return;
        }

        // After 30 seconds away nothing is shown, while after 90 seconds (1.5 minutes)
        // ShowInterstitial is called.
        if ((DateTime.Now - mPauseTime).TotalMinutes > 1)
        {
            ShowInterstitial();
        }
    }
}
