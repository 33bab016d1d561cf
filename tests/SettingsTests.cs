/*
 * Tests the settings view end to end. Each test launches the game with GameRun, drives the view by
 * clicking objects found by their hierarchy paths through EngineHost, and checks the results in
 * DataManager, the audio sources under AudioManager, the recorded Android calls and the log. The
 * static helpers look up their singleton or audio source again on every read, so after
 * GameRun.Relaunch they return whatever instance exists at that moment. Persistence is checked by
 * relaunching with the folder that Launch returned. Each test ends with GameRun.AssertNoException.
 */
using System.IO;
using Facebook.Unity;
using Framework.Audio;
using Framework.Tools;
using ThirdParty;
using UnityEngine;
using UnityEngine.UI;
using WordTown.Manager;
using WordTown.UI;
using WordTown.UIController;
using Xunit;

// Issue 8: the Set view, its audio switches, the support mail and the social login reward.
public class SettingsTests
{
    private const string SET = "UiController/Layer0/Set/Panel/";

    private static DataManager Data { get { return Singleton<DataManager>.Instance; } }

    private static AudioManager Audio { get { return MonoSingleton<AudioManager>.Instance; } }

    private static AudioSource Music { get { return Audio.transform.Find("MusicAudioSource").GetComponent<AudioSource>(); } }

    /// <summary>
    /// GetComponents returns every AudioSource on the SoundAudioSource object, so Length is the
    /// current size of the sound pool and an empty array means no source exists.
    /// </summary>
    private static AudioSource[] Sounds { get { return Audio.transform.Find("SoundAudioSource").GetComponents<AudioSource>(); } }

    private static GameObject SetPart(string InPath)
    {
        // GameObject.Find only finds active objects, so the Set view must be open. Transform.Find
        // below it also reaches inactive children, which lets the tests read On/Off objects that
        // are switched off.
        return GameObject.Find("UiController/Layer0/Set").transform.Find("Panel/" + InPath).gameObject;
    }

    [Fact]
    public void MusicAndSoundSwitchesApplyPersistAcrossARelaunchAndMusicFollowsTheScene()
    {
        // The returned folder holds this run's saved data and is passed to Relaunch later to
        // simulate a restart.
        string folder = GameRun.Launch();
        MonoSingleton<UiController>.Instance.OpenUI("Set");
        Assert.Equal("main_bgm", Music.clip.name);
        // Each switch shows its current state, so clicking the active On child turns that channel
        // off.
        EngineHost.Click(SetPart("Middle/Music/On"));
        EngineHost.Click(SetPart("Middle/Sound/On"));
        // The default of 1 makes a missing key fail the check; only a stored 0 passes.
        Assert.Equal(0, Data.GetInt("MusicSwitchKey", 1));
        Assert.Equal(0, Data.GetInt("SoundSwitchKey", 1));
        Assert.False(Music.isPlaying);
        // Turning sound off leaves no AudioSource in the pool at all, not just silent ones.
        Assert.Empty(Sounds);

        // The relaunch reloads both switches from the stored keys, as the next asserts show.
        GameRun.Relaunch(folder);
        Assert.False(Audio.MusicSwitch);
        Assert.False(Audio.SoundSwitch);
        Assert.False(Music.isPlaying);
        MonoSingleton<UiController>.Instance.OpenUI("Set");
        // Opening a screen plays its sound only when sound is on.
        Assert.Empty(Sounds);
        // After the reload the view shows the Off child for both switches.
        Assert.False(SetPart("Middle/Music/On").activeSelf);
        Assert.True(SetPart("Middle/Sound/Off").activeSelf);

        EngineHost.Click(SetPart("Middle/Music/Off"));
        EngineHost.Click(SetPart("Middle/Sound/Off"));
        // The default here is 0, so only a stored 1 passes.
        Assert.Equal(1, Data.GetInt("MusicSwitchKey", 0));
        Assert.True(Music.isPlaying);
        Assert.Equal("main_bgm", Music.clip.name);
        // The button's AudioPlayer plays its click once sound is back on.
        AudioSource click = Assert.Single(Sounds);
        Assert.Equal("btn_click", click.clip.name);
        Assert.True(click.isPlaying);

        // The track follows the scene while the switch stays on.
        GameRun.EnterGame();
        Assert.Equal("game_bgm", Music.clip.name);
        Assert.True(Music.isPlaying);
        GameRun.AssertNoException();
    }

    [Fact]
    public void SoundPoolGrowsOnlyWhenAllAreBusyAndSoundOrMusicOffPlaysNothing()
    {
        GameRun.Launch();
        // After these frames the pool holds its starting three sources.
        EngineHost.StepSeconds(1.1f);
        Assert.Equal(3, Sounds.Length);
        // Five hints at once keep the three existing sources busy, so the pool grows by two to
        // five.
        for (int i = 0; i < 5; i++) Audio.PlaySound(AudioName.hint);
        Assert.Equal(5, Sounds.Length);
        Assert.All(Sounds, InSource => Assert.True(InSource.isPlaying));
        // By now the hints have ended, so the shuffle reuses an idle source and the pool stays at
        // five.
        EngineHost.StepSeconds(1.1f);
        Audio.PlaySound(AudioName.shuffle);
        Assert.Equal(5, Sounds.Length);

        // Turning sound off empties the pool, and a play request while off creates nothing.
        Audio.SoundSwitch = false;
        Audio.PlaySound(AudioName.hint);
        Assert.Empty(Sounds);
        Audio.SoundSwitch = true;
        // After sound is back on, a single play creates exactly one source.
        Audio.PlaySound(AudioName.hint);
        Assert.Single(Sounds);
        // A sound whose bundle file is missing is logged, kept as missing and plays nothing.
        string file = Path.Combine(Application.streamingAssetsPath, "Audio", "gold_fly");
        // The bundle is renamed so loading fails, and the finally block renames it back so later
        // tests still find it.
        File.Move(file, file + ".off");
        try { Audio.PlaySound(AudioName.gold_fly); Audio.PlaySound(AudioName.gold_fly); }
        finally { File.Move(file + ".off", file); }
        // Two requests give one log line, so the failed load is remembered and not attempted
        // again.
        Assert.Single(GameRun.Log.ToString().Split('\n'), InLine => InLine.Contains("gold_fly Not Found!"));
        Assert.Single(Sounds);

        // With music off a new track is only recorded; turning it on plays it.
        Audio.MusicSwitch = false;
        // Switching music off also clears the clip.
        Assert.Null(Music.clip);
        Audio.PlayMusic(MusicName.game_bgm);
        Assert.False(Music.isPlaying);
        Audio.MusicSwitch = true;
        Assert.Equal("game_bgm", Music.clip.name);
        Assert.True(Music.isPlaying);
        GameRun.AssertNoException();
    }

    [Fact]
    public void TalkToUsBuildsTheMailIntentAndTheLinksOpenTheirUrls()
    {
        GameRun.Launch();
        MonoSingleton<UiController>.Instance.OpenUI("Set");
        // The call count before the clicks lets the slice below examine only calls made by these
        // three clicks.
        int before = AndroidJavaObject.Calls.Count;
        EngineHost.Click(SetPart("Middle/TalkToUs"));
        EngineHost.Click(SetPart("PrivacyPolicy"));
        EngineHost.Click(SetPart("TermsOfService"));

        string calls = string.Join("\n", AndroidJavaObject.Calls.GetRange(before, AndroidJavaObject.Calls.Count - before));
        Assert.Contains("android.content.Intent.setAction(ACTION_SENDTO)", calls);
        Assert.Contains("android.content.Intent.setData(android.net.Uri.parse(mailto:support@puzzleapp.example))", calls);
        Assert.Contains("android.content.Intent.putExtra(EXTRA_SUBJECT, Word Popy_Andorid_" + Application.version + ")", calls);
        // startActivity is the last recorded call, so the two link clicks added no Android calls;
        // they appear in the log as OpenURL lines instead.
        Assert.EndsWith("com.unity3d.player.UnityPlayer.currentActivity.startActivity(android.content.Intent)", calls);
        string log = GameRun.Log.ToString();
        Assert.Contains("OpenURL https://puzzleapp.example/privacy-policy", log);
        Assert.Contains("OpenURL https://puzzleapp.example/terms-of-service", log);
        GameRun.AssertNoException();
    }

    [Fact]
    public void FirstFacebookLoginRewardsThreeHundredGoldOnceAndLaterOpeningsShowTheCachedPicture()
    {
        string folder = GameRun.Launch();
        UiController ui = MonoSingleton<UiController>.Instance;
        int gold = DataManager.Player.GetBalance();
        ui.OpenUI("Set");
        // The view is opened twice before the click; the single LogInWithReadPermissions line
        // below shows that only one login request results.
        ui.OpenUI("Set");
        Button fb = SetPart("Middle/FaceBook").GetComponent<Button>();
        EngineHost.Click(fb.gameObject);
        Assert.Single(GameRun.Log.ToString().Split('\n'), InLine => InLine.Contains("LogInWithReadPermissions"));

        // A successful first login opens the reward view on Layer1 with 300 gold.
        UiGameReward reward = GameObject.Find("UiController/Layer1/GameReward").GetComponent<UiGameReward>();
        Assert.Equal("x300", reward.transform.Find("Panel/Prop/Count").GetComponent<Text>().text);
        // The default of true makes a missing key fail the check, so false shows the reward flag
        // was stored as used.
        Assert.False(Data.GetBool("IsFbReward", true));
        Assert.Equal(AccessToken.CurrentAccessToken.TokenString, Data.GetString("FbToken"));
        Assert.Equal(AccessToken.CurrentAccessToken.UserId, Data.GetString("FbId"));
        Assert.True(UPlayerPrefs.GetBool("IsFbLogin"));
        // The profile picture is written into the run's data folder, where later launches look for
        // it.
        string picture = Path.Combine(folder, "FbPic.jpg");
        Assert.True(File.Exists(picture));
        // The login button is disabled after the login.
        Assert.False(fb.enabled);
        EngineHost.Click(reward.claimButton.gameObject);
        EngineHost.StepSeconds(1.5f);
        // The gold is credited only after the claim click and 1.5 seconds of frames.
        Assert.Equal(gold + 300, DataManager.Player.GetBalance());

        // Later openings read the cached picture and offer no login.
        GameRun.Relaunch(folder);
        MonoSingleton<UiController>.Instance.OpenUI("Set");
        fb = SetPart("Middle/FaceBook").GetComponent<Button>();
        // The 128-pixel icon together with the absent /me/picture request shows the picture came
        // from the cached file.
        Assert.Equal(128, SetPart("Middle/FaceBook/Icon").GetComponent<Image>().sprite.texture.width);
        Assert.DoesNotContain("/me/picture", GameRun.Log.ToString());
        Assert.False(fb.enabled);
        // Invoking onClick directly runs the listeners even though the Button is disabled, and
        // still no reward view opens.
        fb.onClick.Invoke();
        Assert.Null(GameObject.Find("UiController/Layer1/GameReward"));

        // Without the cached file the picture is fetched and written again, still without a reward.
        MonoSingleton<UiController>.Instance.CloseUI("Set", true);
        // Removing the cached file makes the next opening request the picture again and rewrite
        // the file.
        File.Delete(picture);
        MonoSingleton<UiController>.Instance.OpenUI("Set");
        Assert.True(File.Exists(picture));
        Assert.Contains("/me/picture", GameRun.Log.ToString());
        Assert.Null(GameObject.Find("UiController/Layer1/GameReward"));
        Assert.Equal(gold + 300, DataManager.Player.GetBalance());
        GameRun.AssertNoException();
    }
}
