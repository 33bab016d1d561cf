// Stand-in for the CALBETEC analytics SDK's C# wrapper and its listener interfaces (global namespace);
// plain, written from what src/ calls. Every call is logged.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public interface FtOnattributeChangedListener
{
    void onAttributionChanged(string attribution);
}

public interface FtHttpCallback
{
    void onReponse(int code, string request, string response);
}

public class CALBETECSdk
{
    private static CALBETECSdk instance;

    public static void init(string appId, string appKey, string signWay)
    {
        instance = new CALBETECSdk();
        Record("init", appId, appKey, signWay);
    }

    // Null until init has run.
    public static CALBETECSdk getInstance()
    {
        return instance;
    }

    public void logEventLogin(string loginChannel, Dictionary<string, string> customParams)
    {
        Record("logEventLogin", loginChannel, Format(customParams));
    }

    public void logEventRegist(string registChannel, Dictionary<string, string> customParams)
    {
        Record("logEventRegist", registChannel, Format(customParams));
    }

    public void logEventPurchase(string channel, string itemId, string itemName, int usdPrice, int price, string currency, Dictionary<string, string> customParams)
    {
        Record("logEventPurchase", channel, itemId, itemName, usdPrice.ToString(), price.ToString(), currency, Format(customParams));
    }

    public void logEventCompletedTutorial(bool isSuccess, Dictionary<string, string> customParams)
    {
        Record("logEventCompletedTutorial", isSuccess.ToString(), Format(customParams));
    }

    public void logCustomEvent(string eventName, string eventId, Dictionary<string, string> customParams)
    {
        Record("logCustomEvent", eventName, eventId, Format(customParams));
    }

    public void OnFTApplicationPause(bool pauseStatus)
    {
        Record("OnFTApplicationPause", pauseStatus.ToString());
    }

    public void OnFTStart()
    {
        Record("OnFTStart");
    }

    private static string Format(Dictionary<string, string> InParams)
    {
        return InParams == null ? "{}" : "{" + string.Join(",", InParams.Select(kv => kv.Key + "=" + kv.Value)) + "}";
    }

    /// <summary>
    /// This stub only logs each call, while the SDK itself sends each event on to its service.
    /// </summary>
    private static void Record(string InMethod, params string[] InArgs)
    {
        Debug.Log("[CALBETECSdk] " + InMethod + "(" + string.Join(", ", InArgs) + ")");
    }
}
