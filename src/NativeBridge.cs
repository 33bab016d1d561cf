using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;
using WordTown;
using WordTown.Manager;

/// <summary>
/// Calls into the Android side: device details, ids and the activity's event log.
/// </summary>
public static class NativeBridge
{
    private static AndroidJavaObject activity;

    private static AndroidJavaObject Activity
    {
        get { return activity ?? (activity = new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity")); }
    }

    /// <summary>
    /// Stores the device's details on the first launch, then loads the analytics fields; the
    /// first launch also sends the base data row.
    /// </summary>
    public static void Init()
    {
        DataManager dataMgr = DataManager.Instance;
        bool isFirstLaunch = !dataMgr.GetBool(PrefsKey.IS_DEVICE_INFO_LOAD_S);
        if (isFirstLaunch)
        {
            AndroidJavaClass build = new AndroidJavaClass("android.os.Build");
            AndroidJavaObject locale = new AndroidJavaClass("java.util.Locale").CallStatic<AndroidJavaObject>("getDefault");

            dataMgr.SetString(PrefsKey.SCREEN_SIZE_S, Screen.width + "x" + Screen.height);
            dataMgr.SetString(PrefsKey.DEVICE_BRAND_S, build.GetStatic<string>("BRAND"));
            dataMgr.SetString(PrefsKey.DEVICE_MODEL_S, build.GetStatic<string>("MODEL"));
            dataMgr.SetString(PrefsKey.APP_VERSION_S, Application.version);
            dataMgr.SetString(PrefsKey.USER_COUNTRY_S, locale.Call<string>("getCountry") ?? string.Empty);
            dataMgr.SetString(PrefsKey.USER_LANGUAGE_S, locale.Call<string>("getLanguage") ?? string.Empty);
            dataMgr.SetString(PrefsKey.USER_ID_S, Guid.NewGuid().ToString("N"));
            dataMgr.SetBool(PrefsKey.IS_DEVICE_INFO_LOAD_S, true);
        }

        BQAnalyReport.LoadData();
        if (isFirstLaunch)
        {
            BQAnalyReport.SendBaseData();
        }
    }

    /// <summary>
    /// Hands an analytics event with its parameters (as JSON) to the activity.
    /// </summary>
    public static void Android_LogEventWithParameters(string InEventName, Dictionary<string, string> InParameters = null)
    {
        Activity.Call("logEventWithParameters", InEventName,
            JsonConvert.SerializeObject(InParameters ?? new Dictionary<string, string>()));
    }

    public static string GetImeiData()
    {
        return Activity.Call<string>("getImei") ?? string.Empty;
    }

    public static string GetAndroidID()
    {
        return Activity.Call<string>("getAndroidId") ?? string.Empty;
    }
}
