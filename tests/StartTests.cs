/*
 * Tests the launch into Login, the daily reward prompt, achievement quests, UiController's view
 * stacking and shadow, flying gold and saved player behaviour. Most tests keep the folder returned
 * by GameRun.Launch, change saved data through DataManager, then call GameRun.Relaunch with that
 * folder to check what a second launch reads back. A plain Launch instead starts a fresh install.
 * Each test ends with GameRun.AssertNoException.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using Framework.Audio;
using Framework.Tools;
using UnityEngine;
using WordTown;
using WordTown.Data;
using WordTown.Manager;
using WordTown.UI;
using WordTown.UIController;
using Xunit;

// Issue 4: the launch, the daily-reward prompt, achievements, UiController and a second launch.
public class StartTests
{
    private static DataManager Data { get { return Singleton<DataManager>.Instance; } }

    [Fact]
    public void LaunchGoesToLoginWithManagersUiControllerMusicAndLocalServerTime()
    {
        string folder = GameRun.Launch();

        string log = GameRun.Log.ToString();
        Assert.Equal(GameScene.Login, GameManager.Instance.CurScene);
        Assert.Contains("DataManager init.", log);
        Assert.Contains("GameManager start with Launch", log);
        Assert.Contains("Go from Launch to Login", log);
        // The launch creates Dynamic.db in the run's data folder.
        Assert.True(File.Exists(Path.Combine(folder, "Dynamic.db")));
        Assert.Contains("IAPManager init failed: PurchasingUnavailable", log);
        Assert.NotNull(Singleton<AchievementData>.Instance.LocalData);
        Assert.NotNull(GameObject.Find("AppsflyerManager"));
        Assert.NotNull(GameObject.Find("GmCommand"));
        Assert.True(Data.GetBool(PrefsKey.IS_DEVICE_INFO_LOAD_S));

        GameObject uiObj = GameObject.Find("UiController");
        Assert.NotNull(uiObj);
        // The scene object and the MonoSingleton instance must be the same component.
        Assert.Same(uiObj.GetComponent<UiController>(), MonoSingleton<UiController>.Instance);

        AudioSource music = MonoSingleton<AudioManager>.Instance.transform.Find("MusicAudioSource").GetComponent<AudioSource>();
        Assert.Equal("main_bgm", music.clip.name);
        Assert.True(music.isPlaying);

        // The time request cannot reach its host here; the frames are stepped in wall time until it fails.
        DateTime until = DateTime.Now.AddSeconds(8);
        while (GameManager.Instance.ServerTime.Year < 2000 && DateTime.Now < until)
        {
            Thread.Sleep(50);
            EngineHost.Step();
        }
        Assert.InRange(GameManager.Instance.ServerTime, DateTime.Now.AddMinutes(-1), DateTime.Now.AddMinutes(1));
        GameRun.AssertNoException();
    }

    [Fact]
    public void DailyRewardOpensOnlyAfterItsGuideWhileTheGiftIsNotTaken()
    {
        string folder = GameRun.Launch();
        // A fresh install shows no prompt before its guide is done.
        Assert.Null(GameObject.Find("DailyReward"));

        // Guide done, gift taken today: no prompt.
        Data.SetBool("GuideDailyReward", false);
        Data.SetString("LastSignTime", DateTime.Now.ToString());
        Data.SetInt("GiftIsGet", 1);
        GameRun.Relaunch(folder);
        Assert.Null(GameObject.Find("DailyReward"));

        // Gift not taken: the prompt opens on the next launch.
        Data.SetInt("GiftIsGet", 0);
        GameRun.Relaunch(folder);
        Assert.NotNull(GameObject.Find("DailyReward"));

        // Taken, but signed yesterday morning: a new day's gift.
        Data.SetString("LastSignTime", DateTime.Today.AddDays(-1).AddHours(8).ToString());
        Data.SetInt("GiftIsGet", 1);
        GameRun.Relaunch(folder);
        Assert.NotNull(GameObject.Find("DailyReward"));
        // The launch on a new day resets GiftIsGet to 0 as well as showing the prompt.
        Assert.Equal(0, Data.GetInt("GiftIsGet"));
        GameRun.AssertNoException();
    }

    [Fact]
    public void AchievementsAreDrawnRestoredAndDailiesRedrawnOnANewDay()
    {
        string folder = GameRun.Launch();
        AchievementLocalData local = Singleton<AchievementData>.Instance.LocalData;
        List<AchievementItemLocalData> dailies = local.GetTodayQuests();
        // Two distinct daily quests are drawn from ids 1 to 3, and the permanent quests are 101,
        // 102 and 104.
        Assert.Equal(2, dailies.Count);
        Assert.NotEqual(dailies[0].Id, dailies[1].Id);
        Assert.All(dailies, InItem => Assert.InRange(InItem.Id, 1, 3));
        Assert.Equal(new[] { 101, 102, 104 }, local.GetQuests().ConvertAll(InItem => InItem.Id).ToArray());

        foreach (AchievementItemLocalData item in dailies)
        {
            item.AddReachTimes(1);
            // Progress reaches the saved data only through UpdateData.
            local.UpdateData(item);
        }
        AchievementItemLocalData quest = local.GetQuests()[0];
        quest.AddReachTimes(4);
        local.UpdateData(quest);

        // Same day: everything restored with its progress.
        GameRun.Relaunch(folder);
        local = Singleton<AchievementData>.Instance.LocalData;
        // The comparison uses sets, so a different order of the same dailies still passes.
        Assert.Equal(new HashSet<int> { dailies[0].Id, dailies[1].Id }, new HashSet<int>(local.GetTodayQuests().ConvertAll(InItem => InItem.Id)));
        Assert.All(local.GetTodayQuests(), InItem => Assert.Equal(1, InItem.ReachTimes));

        // Drawn yesterday: new dailies without progress, the permanent ones kept, and today saved.
        local.OnSyncOne(1, DateTime.Today.AddDays(-1).ToShortDateString());
        Data.LocalSQLite3Operate.UpdateT(local);
        GameRun.Relaunch(folder);
        local = Singleton<AchievementData>.Instance.LocalData;
        Assert.Equal(2, local.GetTodayQuests().Count);
        Assert.All(local.GetTodayQuests(), InItem => Assert.Equal(0, InItem.ReachTimes));
        Assert.Equal(4, local.GetQuests().Find(InItem => InItem.Id == quest.Id).ReachTimes);
        // Five rows stay saved: two new dailies and three permanent quests.
        Assert.Equal(5, Data.LocalSQLite3Operate.SelectDictT<AchievementItemLocalData>().Count);
        Assert.Equal(DateTime.Today.ToShortDateString(),
            Data.LocalSQLite3Operate.SelectTbyId<AchievementLocalData>(0).RecordTime);
        GameRun.AssertNoException();
    }

    [Fact]
    public void OpenAndCloseUiPlaceViewsAndShadowAndCallTheAllClosedHandler()
    {
        GameRun.Launch();
        UiController ui = MonoSingleton<UiController>.Instance;
        int allClosed = 0;
        Action onAllClosed = () => allClosed++;
        ui.RegisterAllUiClosed(onAllClosed);

        // OpenUI returns null for HowToPlay, yet the view is created on Layer1.
        Assert.Null(ui.OpenUI("HowToPlay"));
        GameObject howToPlay = GameObject.Find("UiController/Layer1/HowToPlay");
        Assert.NotNull(howToPlay);
        Assert.True(ui.shadow.activeSelf);
        Assert.Equal(ui.layers[1], ui.shadow.transform.parent);
        // The shadow moves to the view's layer and sits just below the view.
        Assert.True(ui.shadow.transform.GetSiblingIndex() < howToPlay.transform.GetSiblingIndex());

        UiGuideCommon guide = Assert.IsType<UiGuideCommon>(ui.OpenUI("GuideCommon"));
        Assert.Equal(ui.layers[2], guide.transform.parent);
        // The guide opens on Layer2, and the shadow follows it there.
        Assert.Equal(ui.layers[2], ui.shadow.transform.parent);
        // Opened again: the same view, brought back on top with the shadow under it.
        ui.OpenUI("HowToPlay");
        Assert.Equal(ui.layers[1], ui.shadow.transform.parent);
        // Reopening moves the shadow back under HowToPlay; two children on Layer1, the shadow and
        // the view, show no second copy was made.
        Assert.Equal(2, ui.layers[1].childCount);
        Assert.Null(ui.OpenUI("NoSuchScreen"));
        Assert.Contains("No UiLayerConfig row named NoSuchScreen", GameRun.Log.ToString());

        // The guide's close button, bound in OnInitUI, closes it; a screen is still open.
        EngineHost.Click(guide.closeButton.gameObject);
        EngineHost.Step();
        // Unity's overloaded equality reports a destroyed object as null, which Assert.Null would
        // not see.
        Assert.True(guide == null);
        // The handler stays uncalled while HowToPlay is still open.
        Assert.Equal(0, allClosed);

        ui.CloseUI("HowToPlay", true);
        EngineHost.Step();
        // Closing the last screen calls the handler once and hides the shadow.
        Assert.Equal(1, allClosed);
        Assert.False(ui.shadow.activeSelf);
        Assert.True(howToPlay == null);

        ui.UnRegisterAllUiClosedEvent(onAllClosed);
        ui.OpenUI("Rate");
        ui.CloseUI("Rate", true);
        // After unregistering, closing all screens no longer reaches the handler.
        Assert.Equal(1, allClosed);
        GameRun.AssertNoException();
    }

    [Fact]
    public void FlownGoldIsCreditedOnLandingAndKeptInDynamicDbOnTheNextLaunch()
    {
        string folder = GameRun.Launch();
        int gold = DataManager.Player.GetBalance();
        string installTime = Data.GetString("InstallApkTime");

        MonoSingleton<UiController>.Instance.FlyGold(Vector3.zero, 25, PropFrom.ExtraWord, false);
        EngineHost.StepSeconds(0.4f);
        // Nothing is credited while the gold is in flight; it lands between 0.4 and 1.4 seconds.
        Assert.Equal(gold, DataManager.Player.GetBalance());
        EngineHost.StepSeconds(1f);
        Assert.Equal(gold + 25, DataManager.Player.GetBalance());

        GameRun.Relaunch(folder);
        Assert.Equal(gold + 25, DataManager.Player.GetBalance());
        // A relaunch keeps the balance and the saved install time.
        Assert.Equal(installTime, Data.GetString("InstallApkTime"));
        GameRun.AssertNoException();
    }

    [Fact]
    public void PlayerPaysAndLoginDaysComeFromTheSavedDataOnly()
    {
        string folder = GameRun.Launch();
        UserType.instance.playerBehaviour.UserPay();
        Assert.Equal("Unknown|None|Payer", UserType.instance.PlayerTag);
        // The saved behaviour is overwritten with one payment and an old last login day.
        Data.SetString(PrefsKey.Tag_PlayerBehaiver, "{\"payTimes\":1,\"lastLoginDay\":\"2000-01-01\"}");

        GameRun.Relaunch(folder);
        Assert.Equal(1, UserType.instance.PayTimes());
        // The old last login day makes this launch count one login day.
        Assert.Equal(1, UserType.instance.playerBehaviour.playerLoginDays);
        Assert.Equal("Unknown|None|Payer", UserType.instance.PlayerTag);

        // A new install starts unpaid, whatever ran before in this process.
        GameRun.Launch();
        Assert.Equal(0, UserType.instance.PayTimes());
        Assert.Equal("Unknown|None|Free", UserType.instance.PlayerTag);
        GameRun.AssertNoException();
    }
}
