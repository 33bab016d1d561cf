/*
 * Tests analytics reporting by launching the game through GameRun, acting on it, and then reading
 * GameRun.Log back. The helpers parse logged WWW POST lines into JSON rows and logged device calls
 * into event parameters. Each test asserts the fields of those rows and events, checks that
 * conversion data is handled only once, and checks which values survive a Relaunch of the same
 * data folder. Every check depends on the log text format: a line prefix, the URL, then " row="
 * followed by an escaped JSON form.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Framework.Tools;
using LitJson;
using UnityEngine;
using WordTown;
using WordTown.Core;
using WordTown.Manager;
using Xunit;

// Issue 9: analytics rows posted through NetAPI and the engine's WWW (logged as "[WWW] POST <url> row=..."), the
// social events through NativeBridge to the device stand-in, AppsFlyer conversion data tagging the player once.
public class AnalyticsTests
{
    /// <summary>
    /// Format of the time strings the tests write into stored keys (InstallApkTime, LastPayTime) so
    /// that the game can parse them back.
    /// </summary>
    private const string DATE = "yyyy-MM-dd HH:mm:ss";

    /// <summary>
    /// The singleton is read on each use, so after a Relaunch this reaches the manager of the new
    /// launch.
    /// </summary>
    private static DataManager Data { get { return Singleton<DataManager>.Instance; } }

    // The JSON of every form posted to a URL containing InUrl, in order.
    private static List<JsonData> Posted(string InUrl)
    {
        List<JsonData> rows = new List<JsonData>();
        // The whole log is re-read on every call. The Empty and Single checks after a Relaunch
        // therefore rely on GameRun.Log then holding only the new launch's lines.
        foreach (string line in GameRun.Log.ToString().Split('\n'))
        {
            // IndexOf gives -1 when the marker is missing, so "at > 0" skips such lines.
            // Substring(at + 5) then starts just past the five characters of " row=".
            int at = line.IndexOf(" row=");
            if (line.StartsWith("[WWW] POST ") && line.Contains(InUrl) && at > 0)
            {
                // The form is URL-escaped in the log and is unescaped before JSON parsing. TrimEnd
                // drops the '\r' left when CRLF text is split on '\n' alone.
                rows.Add(JsonMapper.ToObject(Uri.UnescapeDataString(line.Substring(at + 5).TrimEnd('\r'))));
            }
        }
        return rows;
    }

    /// <summary>
    /// Rows posted to the stats host whose "table" field equals InTable, in log order, so
    /// Rows(...)[1] is the second post of that table.
    /// </summary>
    private static List<JsonData> Rows(string InTable)
    {
        return Posted("stats.example").Where(InRow => (string)InRow["table"] == InTable).ToList();
    }

    // The parameters of the last event of that name handed to the device's logEventWithParameters.
    private static JsonData FbEvent(string InName)
    {
        string head = "logEventWithParameters(" + InName + ", ";
        // The head ends in ", " so that a longer event name starting with InName cannot match.
        // Last throws when no such line exists, which fails the test at this point.
        string line = GameRun.Log.ToString().Split('\n').Last(InLine => InLine.StartsWith("[Android] ") && InLine.Contains(head));
        // For a line ending "logEventWithParameters(AchievedLevel, {...})" this keeps "{...}":
        // every trailing ')' and '\r' is trimmed before parsing.
        return JsonMapper.ToObject(line.Substring(line.IndexOf(head) + head.Length).TrimEnd('\r', ')'));
    }

    /// <summary>
    /// Swipes over board cells given as (x, y) grid positions: press the first cell, enter each
    /// next one in order, release, then advance the engine 1.5 seconds.
    /// </summary>
    private static void Drag(params (int X, int Y)[] InPath)
    {
        Transform root = GameObject.Find("GameScene/Canvas/GameController/Root").transform;
        // Children of the board root without a Cell are skipped. Single throws if no cell, or more
        // than one, has those coordinates.
        Func<(int X, int Y), GameObject> cell = InXY => Enumerable.Range(0, root.childCount)
            .Select(i => root.GetChild(i).GetComponent<Cell>())
            .Single(InCell => InCell != null && InCell.PosX == InXY.X && InCell.PosY == InXY.Y).gameObject;
        EngineHost.PointerDown(cell(InPath[0]));
        foreach (var xy in InPath.Skip(1)) EngineHost.PointerEnter(cell(xy));
        EngineHost.PointerUp();
        EngineHost.StepSeconds(1.5f);
    }

    [Fact]
    public void FirstLaunchStoresTheDeviceAndSendsBaseDataOnceAndTheActivityRowEveryLaunch()
    {
        // These answers feed the Android calls the game makes, so country and model can be checked
        // in the rows. The finally block removes them so later tests get the default answers.
        AndroidJavaObject.Answers["getCountry"] = "US";
        AndroidJavaObject.Answers["MODEL"] = "Pixel 7";
        try
        {
            string folder = GameRun.Launch();
            string userId = Data.GetString(PrefsKey.USER_ID_S);
            Assert.Equal(32, userId.Length);

            // Assert.Single both checks that exactly one BaseData row was posted and returns it.
            JsonData baseData = Assert.Single(Rows("BaseData"));
            Assert.Equal(userId, (string)baseData["Userid"]);
            Assert.Equal("US", (string)baseData["Region"]);
            Assert.Equal("Pixel 7", (string)baseData["PhoneModel"]);
            // 720x1280 is the screen size GameRun.Launch sets.
            Assert.Equal("720x1280", (string)baseData["Screen"]);
            JsonData active = Assert.Single(Rows("UserActiveNew"));
            Assert.Equal(userId, (string)active["Userid"]);
            Assert.Equal("US", (string)active["Region"]);
            // A first launch reports ActiveTime 0, the starting level 40000, and the player tag
            // before any conversion data: status Unknown, channel None, Free.
            Assert.Equal(0, (int)active["ActiveTime"]);
            Assert.Equal(40000, (int)active["NormalLevel"]);
            Assert.Equal("Unknown|None|Free", (string)active["UserType"]);
            Assert.Equal("NotLogin", (string)active["FbLogin"]);
            Assert.Contains("[CALBETECSdk] init(", GameRun.Log.ToString());
            Assert.Contains("[CALBETECSdk] OnFTStart()", GameRun.Log.ToString());

            // The hosts do not resolve here: NetAPI's error branch logs what the request answered.
            using (WWW probe = new WWW("http://stats.example/wordput/insert/baseBq", new WWWForm()))
            {
                // The request completes asynchronously, so the engine is stepped in 0.1 s steps
                // for up to 8 seconds of wall time. If it never finishes, error stays empty and
                // the next assertion fails.
                DateTime until = DateTime.Now.AddSeconds(8);
                while (!probe.isDone && DateTime.Now < until) EngineHost.StepSeconds(0.1f);
                Assert.False(string.IsNullOrEmpty(probe.error));
                EngineHost.StepSeconds(0.5f);
                // The error text must appear in the log as a whole line, between a '\n' and
                // Environment.NewLine.
                Assert.Contains("\n" + probe.error + Environment.NewLine, GameRun.Log.ToString());
            }

            // A later launch reads the stored device: the activity row again, no second base row.
            AndroidJavaObject.Answers["getCountry"] = "FR";
            // The country answer is changed before relaunching. The Region still expected below is
            // "US", so the second launch reports the stored device values instead of asking again.
            GameRun.Relaunch(folder);
            Assert.Empty(Rows("BaseData"));
            active = Assert.Single(Rows("UserActiveNew"));
            Assert.Equal(userId, (string)active["Userid"]);
            Assert.Equal("US", (string)active["Region"]);
            GameRun.AssertNoException();
        }
        finally
        {
            AndroidJavaObject.Answers.Remove("getCountry");
            AndroidJavaObject.Answers.Remove("MODEL");
        }
    }

    [Fact]
    public void APlayedLevelSendsEnterItemAndPassRowsAndEventsBuiltFromItsCounters()
    {
        GameRun.Launch();
        // A hint prop (10002) received from the shop outside a level gives one ItemReceived row
        // with scene "Login". Event parameters are strings ("1") while the rows keep numbers.
        DataManager.Player.AddProp(10002, 1, PropFrom.Shop);
        JsonData received = Assert.Single(Rows("ItemReceived"));
        Assert.Equal(10002, (int)received["Itemsid"]);
        Assert.Equal("Shop", (string)received["ItemsFrom"]);
        Assert.Equal("Login", (string)received["SceneName"]);
        Assert.Equal("1", (string)FbEvent("ItemReceived")["PropCount"]);

        // LeftHint 1 in the LevelEnter row is the hint just added.
        GameRun.EnterGame();
        JsonData enter = Assert.Single(Rows("LevelEnter"));
        Assert.Equal(40000, (int)enter["LevelNumber"]);
        Assert.Equal(1, (int)enter["LeftHint"]);

        // Level 40000, bottom-up per column "raeb|noil|flow": "rnf" along row 0 is a wrong word.
        Drag((0, 0), (1, 0), (2, 0));
        // The Prompt button spends that hint, so the ItemConsumed row reports LeftHint 0 and the
        // event's Name is the prop id as a string.
        EngineHost.Click(GameObject.Find("GameScene/Canvas/UiGame/BottomBar/Prompt"));
        EngineHost.StepSeconds(0.6f);
        JsonData consumed = Assert.Single(Rows("ItemConsumed"));
        Assert.Equal(10002, (int)consumed["Itemsid"]);
        Assert.Equal(0, (int)consumed["LeftHint"]);
        Assert.Equal(1, (int)consumed["Endurance"]);
        Assert.Equal("10002", (string)FbEvent("ItemConsumed")["Name"]);

        // The column read top-down, y 3 to 0, gives l, i, o, n.
        Drag((1, 3), (1, 2), (1, 1), (1, 0)); // lion; bear's column closes to x 1
        Drag((1, 3), (1, 2), (1, 1), (1, 0)); // bear
        Drag((2, 3), (2, 2), (2, 1), (2, 0)); // wolf
        // Three right words (lion, bear, wolf) and the one wrong swipe across row 0 give 3 and 1.
        // PlayTimes only has to fall between 0 and 60.
        JsonData pass = Assert.Single(Rows("LevelPass"));
        Assert.Equal(40000, (int)pass["LevelNumber"]);
        Assert.Equal("Success", (string)pass["CustomsState"]);
        Assert.Equal(3, (int)pass["SlideRightWords"]);
        Assert.Equal(1, (int)pass["SlideWrongWords"]);
        Assert.Equal(0, (int)pass["BonusWord"]);
        Assert.InRange((int)pass["PlayTimes"], 0, 60);
        JsonData achieved = FbEvent("AchievedLevel");
        Assert.Equal("40000", (string)achieved["fb_level"]);
        // HintsNum counts the one hint spent through Prompt.
        Assert.Equal("1", (string)achieved["HintsNum"]);
        Assert.Equal("1", (string)achieved["SlideWrongWords"]);
        Assert.Contains("Unity-devlog:AchievedLevel-fb_level-40000", GameRun.Log.ToString());
        GameRun.AssertNoException();
    }

    [Fact]
    public void OnlyTheFirstConversionPayloadSetsChannelAndGroupAndTagsThePlayer()
    {
        string folder = GameRun.Launch();
        Assert.Contains("[AppsFlyer] setAppID(APP_STORE_APP_ID)", GameRun.Log.ToString());
        // The tag has three '|' parts: the af_status, the channel, and Free or Payer.
        Assert.Equal("Unknown|None|Free", UserType.instance.PlayerTag);

        // An empty campaign is stored as "campaign".
        AppsFlyerTrackerCallbacks.RaiseConversionData("{\"af_status\":\"Non-organic\",\"campaign\":\"\"}");
        // The first payload marks the player as having received the data and fixes status and
        // channel.
        Assert.True(UserType.instance.Tag_HasReceiveAFInfo);
        Assert.Equal("campaign", UserType.instance.Tag_Channel);
        Assert.Equal("Non-organic|campaign|Free", UserType.instance.PlayerTag);

        // A second payload in the same launch leaves the tag as it was.
        AppsFlyerTrackerCallbacks.RaiseConversionData("{\"af_status\":\"Organic\",\"campaign\":\"spring\"}");
        Assert.Equal("Non-organic|campaign|Free", UserType.instance.PlayerTag);

        GameRun.Relaunch(folder);
        // After a relaunch a new payload is still ignored, and the stored Tag_PlayerTag keeps the
        // first payload's values.
        AppsFlyerTrackerCallbacks.RaiseConversionData("{\"af_status\":\"Organic\",\"campaign\":\"spring\"}");
        Assert.Equal("campaign", UserType.instance.Tag_Channel);
        Assert.Equal("Non-organic|campaign|Free", Data.GetString(PrefsKey.Tag_PlayerTag));

        // A payment is counted, kept across launches, and tags the player a payer.
        UserType.instance.playerBehaviour.UserPay();
        GameRun.Relaunch(folder);
        // The payment count is read back after the relaunch, and the third tag part turns to
        // Payer.
        Assert.Equal(1, UserType.instance.PayTimes());
        Assert.Equal("Non-organic|campaign|Payer", UserType.instance.PlayerTag);
        GameRun.AssertNoException();
    }

    [Fact]
    public void ReportExceptionPostsOnlyExceptionTypesAndSendsTheEventOnlyForTypesWithAColon()
    {
        GameRun.Launch();
        // Neither call posts a row. Only the type with a colon sends onlinecollect: its name is
        // the part before the colon, and its info is the message up to its first line break.
        BQAnalyReport.ReportException("Warning", "low memory");
        BQAnalyReport.ReportException("Error: file", "missing\nat Load()");
        Assert.Empty(Posted("log.example"));
        JsonData collect = FbEvent("onlinecollect");
        Assert.Equal("missing", (string)collect["info"]);
        Assert.Equal("Error", (string)collect["name"]);

        BQAnalyReport.ReportException("NullReferenceException", "at Update()");
        // This type posts exactly one row to the log host, carrying type, message and OS.
        JsonData row = Assert.Single(Posted("log.example"));
        Assert.Equal("NullReferenceException", (string)row["errorType"]);
        Assert.Equal("at Update()", (string)row["errorLog"]);
        Assert.Equal("ANDROID", (string)row["appOS"]);
        // Only the earlier "Error: file" call produced an onlinecollect event; this type adds
        // none.
        Assert.Single(GameRun.Log.ToString().Split('\n'), InLine => InLine.Contains("logEventWithParameters(onlinecollect"));
        GameRun.AssertNoException();
    }

    [Fact]
    public void UserPaymentMeasuresLevelsDaysAndPaymentsFromThePreviousOneAndTheInstall()
    {
        string folder = GameRun.Launch();
        // The install time is moved back 2 days and 1 hour, and the relaunch lets the game read
        // it; 3 install days are expected for that.
        Data.SetString("InstallApkTime", DateTime.Now.AddDays(-2).AddHours(-1).ToString(DATE));
        GameRun.Relaunch(folder);
        // Taken before the payment: PayLeftCoins is expected to be this 10010 count plus the 2000
        // passed in.
        int coins = DataManager.Player.GetPropCount(10010);

        BQAnalyReport.PutUserPayment("wordtown.pack.5", 499, 4.99f, "USD", 2000, "Unknown");
        JsonData first = Assert.Single(Rows("UserPayment"));
        // A first payment has no previous one: level interval 0, PayDays 1, and PayTimes 0 earlier
        // payments.
        Assert.Equal(0, (int)first["PayLevelsInterval"]);
        Assert.Equal(3, (int)first["PayInstallDays"]);
        Assert.Equal(1, (int)first["PayDays"]);
        Assert.Equal(1, (int)first["PayActiveDays"]);
        Assert.Equal(0, (int)first["PayTimes"]);
        Assert.Equal(coins + 2000, (int)first["PayLeftCoins"]);

        // The level moves to 40003 and the previous payment is set 3 days back. Hence interval 3
        // (40003 - 40000), PayDays 4, and PayLevel stored as 40003.
        DataManager.Player.OnSyncOne(1, 40003);
        UserType.instance.playerBehaviour.LastPayTime = DateTime.Now.AddDays(-3).ToString(DATE);
        BQAnalyReport.PutUserPayment("wordtown.pack.5", 499, 4.99f, "USD", 0, "Offer");
        JsonData second = Rows("UserPayment")[1];
        Assert.Equal("Offer", (string)second["PayFrom"]);
        Assert.Equal(3, (int)second["PayLevelsInterval"]);
        Assert.Equal(4, (int)second["PayDays"]);
        Assert.Equal(1, (int)second["PayTimes"]);
        Assert.Equal((string)first["PayTime"], (string)second["PayTime"]);
        Assert.Equal(40003, Data.GetInt("PayLevel", 0));
        GameRun.AssertNoException();
    }
}
