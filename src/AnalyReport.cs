/*
 * Builds analytics rows as LitJson objects, each tagged with a "table" name, and posts them
 * through Put as a single "row" form field to the stats endpoint. LoadData fills the static
 * region, install-time, device and user fields from DataManager, and the report methods then read
 * them, so those fields stay null until it has run. Several methods also read and update persisted
 * counters or timestamps as they report. PutGuide and PutDailyReward also pass their data to
 * FbManager. ReportException posts JSON to a separate log endpoint, and only when the error type
 * contains "Exception".
 */
using System.Collections.Generic;
using ThirdParty;
using ThirdParty.Debug;
using Framework.Tools;
using WordTown;
using WordTown.Manager;
using UnityEngine;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using LitJson;
using UnityEngine.Events;
using Newtonsoft.Json.Utilities;
using ThirdParty.FbAPI;
using System;
using static WordTown.Data.LevelData;

public class UserPayInfo
{
    public string productId;
    public int productPrice;
    public int buyTimes;
    public int timespan;
}



public static class BQAnalyReport
{
    /// <summary>
    /// Every row sent by Put goes to this address; ReportException uses Exception_URL instead.
    /// </summary>
    private static readonly string Url = "http://stats.example/wordput/insert/baseBq";
    private static readonly string Exception_URL = "http://log.example/words/insertunitylog";
    public static string screenSize;
    public static string brand;
    public static string model;
    public static string version;

    public static string language;
    public static string userid;
    private static string country;
    private static string installTime;
    private static string appVersion;
    
    public static void LoadData()
    {
        // appVersion comes from the running build, while version is the app version stored under
        // its own key, so the two can differ.
        country = DataManager.Instance.GetString(PrefsKey.USER_COUNTRY_S);
        installTime = DataManager.Instance.GetString(PrefsKey.INSTALL_APK_TIME_S);
        appVersion = Application.version;
        screenSize = DataManager.Instance.GetString(PrefsKey.SCREEN_SIZE_S);
        brand = DataManager.Instance.GetString(PrefsKey.DEVICE_BRAND_S);
        model = DataManager.Instance.GetString(PrefsKey.DEVICE_MODEL_S);
        version = DataManager.Instance.GetString(PrefsKey.APP_VERSION_S);
        language = DataManager.Instance.GetString(PrefsKey.USER_LANGUAGE_S);
        userid = DataManager.Instance.GetString(PrefsKey.USER_ID_S);

        string lastTime = DataManager.Instance.GetString(PrefsKey.LOGIN_DAY_S);
        if (string.IsNullOrEmpty(lastTime))
            lastTime = DateTime.MinValue.ToString(ConfigData.TIME_TYPE_S);
        // Whole days between the stored login time and now. When no login time is stored, it falls
        // back to the earliest date, so now is written.
        var span = DateTime.Now.Subtract(Convert.ToDateTime(lastTime));
        // LoginDay is only rewritten, with now, once at least one full day has passed. Any shorter
        // gap leaves the stored value unchanged.
        if (span.Days > 0)
            DataManager.Instance.SetString(PrefsKey.LOGIN_DAY_S, DateTime.Now.ToString(ConfigData.TIME_TYPE_S));

        // PutUserActiveNew parses installTime and reads country and userid, so it has to come
        // after the assignments above.
        PutUserActiveNew();
    }

    /// <summary>
    /// InstallTime is the moment this row is sent, not the stored installTime. The user id is read
    /// from DataManager again rather than taken from the cached userid field.
    /// </summary>
    public static void SendBaseData()
    {
        JsonData jd = new JsonData()
        {
            ["table"] = "BaseData",
            ["Userid"] = DataManager.Instance.GetString(PrefsKey.USER_ID_S),
            ["Region"] = country,
            ["FirstVersion"] = appVersion,
            ["PhoneModel"] = model,
            ["SystemLanguage"] = language,
            ["PhoneSystem"] = brand,
            ["InstallTime"] = DateTime.Now.ToString(ConfigData.TIME_TYPE_S),
            ["Screen"] = screenSize
        };
        Put(jd);
    }

    public static void PutUserActiveNew()
    {
        // ActiveTime is whole days since install: an install 10 days and 5 hours ago gives 10.
        JsonData jd = new JsonData()
        {
            ["table"] = "UserActiveNew",
            ["Userid"] = userid,
            ["Time"] = DateTime.Now.ToString(ConfigData.TIME_TYPE_S),
            ["IntsallTime"] = installTime,
            ["ActiveTime"] = DateTime.Now.Subtract(DateTime.Parse(installTime)).Days,
            ["Region"] = country,
            ["Version"] = Application.version,
            ["UserType"] = UserType.instance.PlayerTag,
            ["NormalLevel"] = DataManager.Player.CurrentLevel,
            ["FbLogin"] = UPlayerPrefs.GetBool(PrefsKey.IS_FB_LOGIN) ? "Login" : "NotLogin"
        };
        Put(jd);
    }

    public static void PutLevelEnter()
    {
        // LevelNumber here is PlayLevel, while several other rows report CurrentLevel.
        JsonData jd = new JsonData()
        {
            ["table"] = "LevelEnter",
            ["Userid"] = userid,
            ["LevelNumber"] = DataManager.Player.PlayLevel,
            ["Region"] = country,
            ["Version"] = appVersion,
            ["Time"] = DateTime.Now.ToString(ConfigData.TIME_TYPE_S),
            ["Usertype"] = UserType.instance.PlayerTag,
            ["LeftCoins"] = DataManager.Player.GetBalance(),
            ["LeftHint"] = DataManager.Player.GetPropCount(ConfigData.HINT_ID),
            ["LeftShuffle"] = DataManager.Player.GetPropCount(ConfigData.SHUFFLE_ID),
        };
        Put(jd);
    }

    public static void PutLevelPass(bool InResult, int InExtraWord, int InRightWord, int InWrongWord, int InPlayTime, int InOpenShop, int InNoMoney)
    {
        // InResult becomes "Success" or "Fail", and InPlayTime is sent as PlayTimes.
        JsonData jd = new JsonData()
        {
            ["table"] = "LevelPass",
            ["Userid"] = userid,
            ["LevelNumber"] = DataManager.Player.PlayLevel,
            ["Region"] = country,
            ["Version"] = appVersion,
            ["Time"] = DateTime.Now.ToString(ConfigData.TIME_TYPE_S),
            ["Usertype"] = UserType.instance.PlayerTag,
            ["LeftCoins"] = DataManager.Player.GetBalance(),
            ["LeftHint"] = DataManager.Player.GetPropCount(ConfigData.HINT_ID),
            ["LeftShuffle"] = DataManager.Player.GetPropCount(ConfigData.SHUFFLE_ID),
            ["CustomsState"] = InResult ? "Success" : "Fail",
            ["PlayTimes"] = InPlayTime,
            ["BonusWord"] = InExtraWord,
            ["SlideRightWords"] = InRightWord,
            ["SlideWrongWords"] = InWrongWord,
            ["OpenShop"] = InOpenShop,
            ["NoMoney"] = InNoMoney
        };
        Put(jd);
    }

    public static void PutUseProp(int InItemId, int InCount = 1)
    {
        // LeftCoins here is the prop count of GOLD_ID, not GetBalance as in the level rows.
        // InCount defaults to 1 for a single use.
        JsonData jd = new JsonData()
        {
            ["table"] = "ItemConsumed",
            ["Userid"] = userid,
            ["Time"] = DateTime.Now.ToString(ConfigData.TIME_TYPE_S),
            ["Version"] = appVersion,
            ["LevelNumber"] = DataManager.Player.PlayLevel,
            ["Usertype"] = UserType.instance.PlayerTag, 
            ["Language"] = DataManager.Instance.GetString(PrefsKey.USER_LANGUAGE_S, string.Empty),
            ["Region"] = country,
            ["LeftCoins"] = DataManager.Player.GetPropCount(ConfigData.GOLD_ID),
            ["LeftHint"] = DataManager.Player.GetPropCount(ConfigData.HINT_ID),
            ["LeftShuffle"] = DataManager.Player.GetPropCount(ConfigData.SHUFFLE_ID),
            ["Endurance"] = AnalyzeData.GetSlideWrongWordsInter(),
            ["Itemsid"] = InItemId,
            ["ItemCount"] = InCount,
        };
        Put(jd);
    }

    public static void PutGetProp(int InItemId, int InCount, PropFrom InFrom)
    {
        // SceneName and ItemsFrom are the enum names of the current scene and of InFrom.
        JsonData jd = new JsonData()
        {
            ["table"] = "ItemReceived",
            ["UserID"] = userid,
            ["Version"] = appVersion,
            ["Time"] = DateTime.Now.ToString(ConfigData.TIME_TYPE_S),
            ["Itemsid"] = InItemId,
            ["SceneName"] = GameManager.Instance.CurScene.ToString(),
            ["LevelNumber"] = DataManager.Player.CurrentLevel,
            ["Region"] = country,
            ["Number"] = InCount,
            ["Usertype"] = UserType.instance.PlayerTag,
            ["ItemsFrom"] = InFrom.ToString()
        };

        Put(jd);
    }
    
    public static void PutUserPayment(string productId, int InItemId, float InPrice, string InCurrency, int goldCount, string from)
    {
        JsonData jd = new JsonData()
        {
            ["table"] = "UserPayment",
            ["Userid"] = userid,
            ["Version"] = appVersion,
            ["Time"] = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"),
            ["SceneName"] = GameManager.Instance.CurScene.ToString(),
            ["LevelNumber"] = DataManager.Player.CurrentLevel,
            ["UserType"] = UserType.instance.PlayerTag,
            ["PayItem"] = InItemId,
            ["PayFrom"] = from,
            ["ProductID"] = productId,
            ["PayLevels"] = DataManager.Player.CurrentLevel,
            ["PayLevelsInterval"] = DataManager.Player.CurrentLevel - DataManager.Instance.GetInt("PayLevel", 40000),
        };
        DataManager.Instance.SetInt("PayLevel", DataManager.Player.CurrentLevel);

        // PayTime is written only while it is empty, so this row always carries the time of the
        // first purchase seen by this method.
        string lastValue = DataManager.Instance.GetString("PayTime");
        if (string.IsNullOrEmpty(lastValue))
        {
            lastValue = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            DataManager.Instance.SetString("PayTime", lastValue);
        }
        jd["PayTime"] = lastValue;
        jd["Region"] = country;
        // The install day counts as day 1: an install 3 days and 2 hours ago gives 4.
        jd["PayInstallDays"] = DateTime.Now.Subtract(Convert.ToDateTime(installTime)).Days + 1;

        // With no last pay time stored, lastPayTime stays at today's midnight, so PayDays comes
        // out as 1.
        DateTime lastPayTime = DateTime.Today;
        if (!string.IsNullOrEmpty(UserType.instance.playerBehaviour.LastPayTime))
            DateTime.TryParse(UserType.instance.playerBehaviour.LastPayTime, out lastPayTime);
        jd["PayDays"] = DateTime.Now.Subtract(lastPayTime).Days + 1;
        jd["PayActiveDays"] = UserType.instance.playerBehaviour.playerLoginDays + 1;
        jd["PayLeftHints"] = DataManager.Player.GetPropCount(10002);
        jd["PayLeftShuffle"] = DataManager.Player.GetPropCount(10003);
        // goldCount is added to the current count of item 10010, so the coins granted by this
        // purchase are included.
        jd["PayLeftCoins"] = DataManager.Player.GetPropCount(10010) + goldCount;
        jd["PayTimes"] = UserType.instance.PayTimes();
        // Only a source the caller does not know ("Unknown") is told from the no-money count.
        if (from == "Unknown")
            jd["PayFrom"] = AnalyzeData.GetNoMoneyTime() == 0 ? "Shop" : "Items";
        jd["Platform"] = "Android";
        jd["Fbid"] = FbManager.Instance.FbId;
        jd["Price"] = (double)InPrice;
        jd["Currency"] = InCurrency;
        Put(jd);

        // UserPay runs only after the row has been built and sent, so nothing it changes appears
        // in this row.
        UserType.instance.playerBehaviour.UserPay();
    }

    /// <summary>
    /// Every argument defaults to 0, so a caller passes only the steps it has values for. The same
    /// values go to the stats row and then to FbManager.
    /// </summary>
    public static void PutGuide(int InFirWord1 = 0, int InFirWord2 = 0, int InFirFin = 0, int InSecFin = 0, int InThiGot = 0, int InThiOk = 0, int InThiFin = 0, int InForFin = 0, int InFifGot = 0, int InFifFin = 0, int InNinWord1 = 0, int InNinWord2 = 0, int InNinFin = 0)
    {
        JsonData jd = new JsonData()
        {
            ["table"] = "UserGuide",
            ["UserID"] = userid,
            ["Version"] = appVersion,
            ["Country"] = country,
            ["Time"] = DateTime.Now.ToString(ConfigData.TIME_TYPE_S),
            ["FirWord1"] = InFirWord1,
            ["FirWord2"] = InFirWord2,
            ["FirFin"] = InFirFin,
            ["SecFin"] = InSecFin,
            ["ThiGot"] = InThiGot,
            ["ThiOk"] = InThiOk,
            ["ThiFin"] = InThiFin,
            ["ForFin"] = InForFin,
            ["FifGot"] = InFifGot,
            ["FifFin"] = InFifFin,
            ["NinWord1"] = InNinWord1,
            ["NinWord2"] = InNinWord2,
            ["NinFin"] = InNinFin
        };
        Put(jd);
        FbManager.Instance.PutGuide(InFirWord1, InFirWord2, InFirFin, InSecFin, InThiGot, InThiOk, InThiFin, InForFin, InFifGot, InFifFin, InNinWord1, InNinWord2, InNinFin);
    }

    public static void PutDailyReward()
    {
        JsonData jd = new JsonData()
        {
            ["table"] = "DailyReward",
            ["Userid"] = userid,
            ["Version"] = appVersion,
            ["Time"] = DateTime.Now.ToString(ConfigData.TIME_TYPE_S),
            ["DailyRewardAction"] = DataManager.Instance.GetInt(PrefsKey.DAILY_REWARD_S, 0) + 1
        };
        DataManager.Instance.AddInt(PrefsKey.DAILY_REWARD_S, 1);
        // On the first claim the default is now, so DailyRewardDays is 0. The stored time is read
        // before the SetString below overwrites it.
        string lastTime = UPlayerPrefs.GetString("DailyRewardDays", DateTime.Now.ToString(ConfigData.TIME_TYPE_S));
        DateTime lastDate = DateTime.Parse(lastTime);
        jd["DailyRewardDays"] = DateTime.Now.Subtract(lastDate).Days;
        UPlayerPrefs.SetString("DailyRewardDays", DateTime.Now.ToString(ConfigData.TIME_TYPE_S));

        // The counter starts at 1 when nothing is stored. It is sent twice to FbManager and then
        // stored plus one, so a first claim reports 1 and leaves 2.
        int playerReward = UPlayerPrefs.GetInt(PrefsKey.PlayerReward, 1);
        FbManager.Instance.DailyReward(playerReward, playerReward, jd["DailyRewardDays"].ToString());
        UPlayerPrefs.SetInt(PrefsKey.PlayerReward, playerReward + 1);

        // The row is posted after the FbManager call, with DailyRewardDays already filled in.
        Put(jd);
    }

    public static void PutRewardVideo(int InStep)
    {
        JsonData jd = new JsonData()
        {
            ["table"] = "RewardVideo",
            ["Userid"] = userid,
            ["Version"] = Application.version,
            ["Usertype"] = UserType.instance.PlayerTag,
            ["Time"] = DateTime.Now.ToString(ConfigData.TIME_TYPE_S),
            ["LevelNumber"] = DataManager.Player.CurrentLevel,
            ["Step"] = InStep
        };
        Put(jd);
    }

    public static void PutInterstitial(bool InResult)
    {
        JsonData jd = new JsonData()
        {
            ["table"] = "Interstitial",
            ["Userid"] = userid,
            ["Version"] = appVersion,
            ["Region"] = country,
            ["Time"] = DateTime.Now.ToString(ConfigData.TIME_TYPE_S),
            ["LevelNumber"] = DataManager.Player.CurrentLevel,
            ["Usertype"] = UserType.instance.PlayerTag,
            ["InterstitialResult"] = InResult ? "Success" : "Fail"
        };
        // The first call with nothing stored under PAY_TIME_S writes now, so its
        // InterstitialIntervals is 0. Later calls count whole days from that stored time.
        string lastValue = DataManager.Instance.GetString(PrefsKey.PAY_TIME_S);
        if (string.IsNullOrEmpty(lastValue))
        {
            lastValue = DateTime.Now.ToString(ConfigData.TIME_TYPE_S);
            DataManager.Instance.SetString(PrefsKey.PAY_TIME_S, lastValue);
        }
        jd["InterstitialIntervals"] = DateTime.Now.Subtract(Convert.ToDateTime(lastValue)).Days;
        
        Put(jd);
    }

    /// <summary>
    /// The whole row is serialized as one JSON string in the "row" form field.
    /// </summary>
    private static void Put(JsonData InJsonData)
    {
        WWWForm wwwForm = new WWWForm();
        wwwForm.AddField("row", InJsonData.ToJson());

        NetAPI.Instance.PostForm(Url, wwwForm
            , (string InWwwText, Dictionary<string, string> InResponseData)=> {
                string jsonStr = string.Empty;
                foreach (var item in InResponseData)
                {
                    jsonStr += item.Key + "," + item.Value;
                }
            }
            , (string InErrorMsg) =>
            {
                Log.Info(InErrorMsg);
            }
        );
    }

    public static void ReportException(string errortype, string errorlog) {
        // The version gets a fixed "Crush" prefix before it is sent.
        JObject json = new JObject(
        new JProperty("appName", Application.identifier),
        new JProperty("version", "Crush" + Application.version),
        new JProperty("errorType", errortype),
        new JProperty("errorLog", errorlog));

        // A type such as "NullReferenceException: ..." passes only the text before its first ':'
        // as the name given to FbManager. The log is first run through
        // StringUtils.GetErrorTypeStr.
        if (!string.IsNullOrEmpty(errortype) && errortype.Contains(":"))
        {
            FbManager.Instance.Exception(StringUtils.GetErrorTypeStr(errorlog), errortype.Substring(0, errortype.IndexOf(':')));
        }

        // The FbManager report above runs for any type containing ':', but only types containing
        // "Exception" are posted to the log endpoint.
        if (!errortype.Contains("Exception"))
            return;

        // appOS and buildType are added only to the posted JSON, after the early return.
        json.Add(new JProperty("appOS", "ANDROID"));
        json.Add(new JProperty("buildType", "debug"));
        WWWForm wwwForm = new WWWForm();
        wwwForm.AddField("row", json.ToString());
        // Both callbacks are empty, so the result of the post is not used in any way.
        NetAPI.Instance.PostForm(Exception_URL, wwwForm
            , (string text, Dictionary<string, string> responseHeaders) =>
            {
            }
            , (string error) =>
            {
            }
        );
    }
}
