/*
 * Starts the AppsFlyer SDK when the component starts and turns the first attribution (conversion)
 * payload it receives into player tags. Start subscribes to the static callback events and then
 * runs Init. When a conversion payload arrives, it is parsed into the campaign channel and the
 * channel group ID, and then UserType.TaggingPlayer is called. OnDestroy removes both event
 * handlers.
 */
using UnityEngine;
using Newtonsoft.Json;
using WordTown;

public class AppsflyerManager : MonoBehaviour
{
    private const string appsflyerDevkey = "APPSFLYER_DEV_KEY";
    private const string appsId = "APP_STORE_APP_ID";

    /// <summary>
    /// The handlers are attached before Init so they are already in place when loadConversionData
    /// starts delivering conversion results.
    /// </summary>
    void Start()
    {
        AppsFlyerTrackerCallbacks.ReceiveConversionDataEvent += onReceiveConversionData;
        AppsFlyerTrackerCallbacks.ReceiveConversionEventError += onReceiveConversionError;

        Init();
    }

    public void Init()
    {

        AppsFlyer.setIsDebug(true);
        AppsFlyer.setIsSandbox(true);
        AppsFlyer.setAppID(appsId);
        AppsFlyer.init(appsflyerDevkey);
        AppsFlyer.setImeiData(NativeBridge.GetImeiData());
        AppsFlyer.setAndroidIdData(NativeBridge.GetAndroidID());
        AppsFlyer.loadConversionData("AppsFlyerTrackerCallbacks");
        AppsFlyer.createValidateInAppListener("AppsFlyerTrackerCallbacks", "onInAppBillingSuccess", "onInAppBillingFailure");
    }
    void onReceiveConversionData(string conversion)
    {
        Debug.Log("Appsflyer:"+conversion);
        // The flag is set before parsing, so only the first payload is processed, even if the
        // parse fails.
        if (!UserType.instance.Tag_HasReceiveAFInfo)
        {
            UserType.instance.Tag_HasReceiveAFInfo = true;
            DeserializeConversionData(conversion);
        }
    }

    void onReceiveConversionError(string error)
    {
        Debug.LogError("Appsflyer: error" + error);
    }

    void DeserializeConversionData(string conversion)
    {
        AFConversionEntity afEntity = JsonConvert.DeserializeObject<AFConversionEntity>(conversion);
        // An empty or missing campaign falls back to the literal channel "campaign", so a payload
        // with "campaign":"" tags the player as "campaign".
        if (string.IsNullOrEmpty(afEntity.campaign))
        {
            UserType.instance.Tag_Channel = "campaign";
        }
        else
        {
            UserType.instance.Tag_Channel = afEntity.campaign;
        }

        // A missing af_status stores an empty string rather than leaving the earlier stored value
        // in place.
        if (string.IsNullOrEmpty(afEntity.af_status))
        {
            Framework.Tools.Singleton<WordTown.Manager.DataManager>.Instance.SetString(PrefsKey.Tag_ChannelGroupID, string.Empty);
        }
        else
        {
            Framework.Tools.Singleton<WordTown.Manager.DataManager>.Instance.SetString(PrefsKey.Tag_ChannelGroupID, afEntity.af_status);
        }

        UserType.instance.TaggingPlayer();
    }

    void SetEditorData()
    {
        // This sample payload has an empty campaign, so it exercises the "campaign" fallback
        // through the normal handler.
        string conversion = "{\"install_time\":\"2017 - 09 - 17 05:16:30\",\"media_source\":\"AppsFlyer_Test\",\"af_status\":\"Non - organic\",\"af_tranid\":\"VQlyybFkGm88cKQFQs160Q\",\"campaign\":\"\"}";
        onReceiveConversionData(conversion);

    }

    // Unity Method
    void OnDestroy()
    {
        // The events are static and would keep a reference to this destroyed component if the
        // handlers were not removed.
        AppsFlyerTrackerCallbacks.ReceiveConversionDataEvent -= onReceiveConversionData;
        AppsFlyerTrackerCallbacks.ReceiveConversionEventError -= onReceiveConversionError;

    }



}
