// Stand-in for the AppsFlyer Unity plugin (attribution SDK, global namespace); plain, written from
// what src/ calls. Each call is recorded in AppsFlyer.Calls and logged; conversion data reaches the
// game only when the host or a test raises it through AppsFlyerTrackerCallbacks, as the native SDK would.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class AppsFlyer
{
    // One line a call, e.g. "setAppID(com.example.game)".
    public static readonly List<string> Calls = new List<string>();

    public static void setIsDebug(bool shouldEnable)
    {
        Record("setIsDebug", shouldEnable.ToString());
    }

    public static void setIsSandbox(bool isSandbox)
    {
        Record("setIsSandbox", isSandbox.ToString());
    }

    public static void setAppID(string appleAppId)
    {
        Record("setAppID", appleAppId);
    }

    public static void init(string devKey)
    {
        Record("init", devKey);
    }

    public static void setImeiData(string imeiData)
    {
        Record("setImeiData", imeiData);
    }

    public static void setAndroidIdData(string androidIdData)
    {
        Record("setAndroidIdData", androidIdData);
    }

    public static void loadConversionData(string callbackObject)
    {
        Record("loadConversionData", callbackObject);
    }

    public static void createValidateInAppListener(string aObject, string callbackMethod, string callbackFailedMethod)
    {
        Record("createValidateInAppListener", aObject + ", " + callbackMethod + ", " + callbackFailedMethod);
    }

    private static void Record(string InMethod, string InArgs)
    {
        string line = InMethod + "(" + InArgs + ")";
        Calls.Add(line);
        Debug.Log("[AppsFlyer] " + line);
    }
}

// Stand-in for the plugin's callback receiver; the native SDK's conversion callbacks come in here.
public static class AppsFlyerTrackerCallbacks
{
    public static event Action<string> ReceiveConversionDataEvent;

    public static event Action<string> ReceiveConversionEventError;

    // What the native SDK would deliver: the conversion data as JSON.
    public static void RaiseConversionData(string conversionData)
    {
        Debug.Log("[AppsFlyer] conversion data: " + conversionData);
        if (ReceiveConversionDataEvent != null)
            ReceiveConversionDataEvent(conversionData);
    }

    public static void RaiseConversionError(string error)
    {
        Debug.Log("[AppsFlyer] conversion error: " + error);
        if (ReceiveConversionEventError != null)
            ReceiveConversionEventError(error);
    }
}
