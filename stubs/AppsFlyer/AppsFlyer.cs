// Stand-in for the AppsFlyer Unity plugin (attribution SDK, global namespace); plain, written from
// what src/ calls. Each call is logged; conversion data reaches the game only when the host or a
// test raises it through AppsFlyerTrackerCallbacks, as the native SDK would.
using System;
using UnityEngine;

public static class AppsFlyer
{
    public static void setIsDebug(bool shouldEnable)
    {
        Record("setIsDebug(" + shouldEnable + ")");
    }

    public static void setIsSandbox(bool isSandbox)
    {
        Record("setIsSandbox(" + isSandbox + ")");
    }

    public static void setAppID(string appleAppId)
    {
        Record("setAppID(" + appleAppId + ")");
    }

    public static void init(string devKey)
    {
        Record("init(" + devKey + ")");
    }

    public static void setImeiData(string imeiData)
    {
        Record("setImeiData(" + imeiData + ")");
    }

    public static void setAndroidIdData(string androidIdData)
    {
        Record("setAndroidIdData(" + androidIdData + ")");
    }

    public static void loadConversionData(string callbackObject)
    {
        Record("loadConversionData(" + callbackObject + ")");
    }

    public static void createValidateInAppListener(string aObject, string callbackMethod, string callbackFailedMethod)
    {
        Record("createValidateInAppListener(" + aObject + ", " + callbackMethod + ", " + callbackFailedMethod + ")");
    }

    private static void Record(string InCall)
    {
        Debug.Log("[AppsFlyer] " + InCall);
    }
}

// Stand-in for the plugin's callback receiver; the native SDK's conversion callbacks come in here.
public static class AppsFlyerTrackerCallbacks
{
    public static event Action<string> ReceiveConversionDataEvent;

    // Nothing here fails, so no handler is kept.
    public static event Action<string> ReceiveConversionEventError { add { } remove { } }

    // What the native SDK would deliver: the conversion data as JSON.
    public static void RaiseConversionData(string conversionData)
    {
        Debug.Log("[AppsFlyer] conversion data: " + conversionData);
        if (ReceiveConversionDataEvent != null)
            ReceiveConversionDataEvent(conversionData);
    }
}
