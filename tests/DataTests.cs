/*
 * Tests the data layer through the DataManager singleton: the local database Dynamic.db in each
 * launch's data folder, config tables, the lexicon database and resource loading. Tests write
 * through the player and prefs APIs, Relaunch on the same folder, then read back through
 * DataManager and through raw SQLite3Operate selects to show the values were stored. Config and
 * lexicon tests only read.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Framework.Reflection.SQLite3Helper;
using Framework.Tools;
using SQLite3TableDataTmp;
using WordTown.Data;
using WordTown.Manager;
using WordTown.ResourcesAPI;
using Xunit;

// Issue 3: the data layer (Dynamic.db saved across launches, config selects, the lexicon).
public class DataTests
{
    private static DataManager Data { get { return Singleton<DataManager>.Instance; } }

    [Fact]
    public void FirstLaunchCreatesDynamicDbWithPlayerRowSeededPrefsAndTables()
    {
        string folder = GameRun.Launch();

        Assert.True(File.Exists(Path.Combine(folder, "Dynamic.db")));
        SQLite3Operate local = Data.LocalSQLite3Operate;
        // The table name is passed as the failure message, so a missing table is named in the
        // output.
        foreach (string table in new[] { "PlayerData", "PropLocalData", "PlayerPrefsData", "LevelLocalData", "DiscountLocalData" })
        {
            Assert.True(local.TableExists(table), table);
        }
        // The player row is stored under id 0 and starts at level 40000 with ExtraRewardId 1.
        PlayerData row = local.SelectTbyId<PlayerData>(0);
        Assert.Equal(40000, row.CurrentLevel);
        Assert.Equal(1, row.ExtraRewardId);
        Assert.True(Data.GetBool("IsFirstPlay"));
        // Map and level data are seeded as empty strings, unlike missing keys, which read back as
        // null.
        Assert.Equal(string.Empty, Data.GetString("WordLocalMapData"));
        Assert.Equal(string.Empty, Data.GetString("WordLocalLevelData"));
        // InstallApkTime is stored in this fixed format and parsed with the invariant culture. The
        // range allows two minutes before and one second after now.
        DateTime installed = DateTime.ParseExact(Data.GetString("InstallApkTime"), "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
        Assert.InRange(installed, DateTime.Now.AddMinutes(-2), DateTime.Now.AddSeconds(1));
        GameRun.AssertNoException();
    }

    [Fact]
    public void RelaunchReadsPlayerBackIntoPrivateSetters()
    {
        string folder = GameRun.Launch();
        // OnSyncOne(1, 40003) moves both CurrentLevel and PlayLevel to 40003.
        DataManager.Player.OnSyncOne(1, 40003);
        DataManager.Player.AddExtraWord("cat");
        DataManager.Player.AddExtraWord("dog");

        GameRun.Relaunch(folder);

        Assert.Equal(40003, DataManager.Player.CurrentLevel);
        Assert.Equal(40003, DataManager.Player.PlayLevel);
        Assert.Equal(new[] { "cat", "dog" }, DataManager.Player.GetExtraWord());
        // Relaunching reads the row back without adding a second PlayerData row.
        Assert.Single(Data.LocalSQLite3Operate.SelectDictT<PlayerData>());
        GameRun.AssertNoException();
    }

    [Fact]
    public void PrefsRoundTripAcrossRelaunchAndMissingKeysGiveDefaults()
    {
        string folder = GameRun.Launch();
        Data.SetInt("Coins", 7);
        Data.SetBool("Sound", true);
        Data.SetBool("GuideExtra", false);
        Data.SetString("Name", "anna");

        GameRun.Relaunch(folder);

        Assert.Equal(7, Data.GetInt("Coins"));
        Assert.True(Data.GetBool("Sound"));
        Assert.False(Data.GetBool("GuideExtra", true));
        Assert.Equal("anna", Data.GetString("Name"));
        // Missing keys give the default passed in; GetString without a default gives null.
        Assert.Equal(5, Data.GetInt("NoSuchKey", 5));
        Assert.True(Data.GetBool("NoSuchKey", true));
        Assert.Null(Data.GetString("NoSuchKey"));
        // Reading a missing key does not create a row.
        Assert.False(Data.LocalSQLite3Operate.ValueExists<PlayerPrefsData>("NoSuchKey"));
        GameRun.AssertNoException();
    }

    [Fact]
    public void PropsSavedByAddPropAndUpdatePropDataComeBackAfterRelaunch()
    {
        string folder = GameRun.Launch();
        DataManager.Player.AddProp(10002, 3, PropFrom.Item);
        // A second AddProp adds to the count, 3 + 2 = 5, instead of replacing it.
        DataManager.Player.AddProp(10002, 2, PropFrom.Item);
        Data.UpdatePropData(new Dictionary<int, PropLocalData> { { 10003, new PropLocalData(10003, 4) } });

        GameRun.Relaunch(folder);

        Dictionary<int, PropLocalData> props = Data.LocalSQLite3Operate.SelectDictT<PropLocalData>();
        Assert.Equal(5, props[10002].Count);
        Assert.Equal(4, props[10003].Count);
        Assert.Equal(10003, props[10003].Id);
        Assert.Equal(5, DataManager.Player.GetPropCount(10002));
        GameRun.AssertNoException();
    }

    [Fact]
    public void ConfigSelectsWithConditionsReturnRowsInKeyOrderOrNull()
    {
        GameRun.Launch();

        // The arrays are parallel (column, operator, value), with one joiner per extra condition.
        // Rows come back in key order.
        AchievementConfig[] daily = Data.SelectConfigArrayT<AchievementConfig>(new[] { "type" }, new[] { "==" }, new object[] { 1 });
        Assert.Equal(new[] { 1, 2, 3 }, daily.Select(InRow => InRow.Id));
        AchievementConfig[] open = Data.SelectConfigArrayT<AchievementConfig>(new[] { "type", "Front" }, new[] { "==", "==" }, new object[] { 0, 0 }, new[] { "AND" });
        Assert.Equal(new[] { 101, 102, 104 }, open.Select(InRow => InRow.Id));
        ExtraWordConfig[] tiers = Data.SelectConfigArrayT<ExtraWordConfig>(new[] { "Id" }, new[] { ">" }, new object[] { 0 });
        Assert.Equal(new[] { 1, 2, 3 }, tiers.Select(InRow => InRow.Id));
        Assert.Equal(3, Data.SelectConfigArrayT<InterstitialConfig>(new[] { "purchased" }, new[] { "==" }, new object[] { 1 }).Single().id);
        // No matching row gives null, not an empty array.
        Assert.Null(Data.SelectConfigArrayT<AchievementConfig>(new[] { "type" }, new[] { "==" }, new object[] { 9 }));
    }

    [Fact]
    public void LexiconFindsAWordAndNotANonWord()
    {
        GameRun.Launch();
        SQLite3Operate lexicon = Data.LexiconSQLite3Operate;

        Assert.True(lexicon.ValueExists("Lexicon", "Word", "word"));
        Assert.False(lexicon.ValueExists("Lexicon", "Word", "xqzt"));
        // The lexicon row for "word" has Coca 160; a missing word gives null.
        Assert.Equal(160, lexicon.SelectTByKeyValue<Lexicon>("Word", "word").Coca);
        Assert.Null(lexicon.SelectTByKeyValue<Lexicon>("Word", "xqzt"));
    }

    [Fact]
    public void MissingRowsAreNullUpsertKeepsOneRowAndReadsFillPrivateSetters()
    {
        GameRun.Launch();
        SQLite3Operate local = Data.LocalSQLite3Operate;

        // Level 39999 has no row through either overload, nor in the local level table.
        Assert.Null(Data.SelectConfigById<LevelConfig>(39999));
        Assert.Null(Data.SelectConfigById<LevelConfig>(39999, false));
        Assert.Null(local.SelectTbyId<LevelLocalData>(39999));
        Assert.Equal(string.Empty, Data.SelectDescribeById(1));
        LevelConfig level = Data.SelectConfigById<LevelConfig>(40005, false);
        Assert.Equal(40005, level.Id);
        Assert.Equal(2, level.ChapterId);

        Data.SetInt("zz", 1);
        Data.SetInt("a", 3);
        Data.SetInt("aa", 2);
        // Setting "zz" again keeps one row with the new value 9.
        Data.SetInt("zz", 9);
        // String comparison "> a" keeps "aa" and "zz" but not "a" itself. The length filter drops
        // other stored keys.
        PlayerPrefsData[] rows = local.SelectArrayT<PlayerPrefsData>(new[] { "PrefsKey" }, new[] { ">" }, new object[] { "a" });
        Assert.Equal(new[] { "aa", "zz" }, rows.Where(InRow => InRow.PrefsKey.Length <= 2).Select(InRow => InRow.PrefsKey));
        Assert.Equal(9, Data.GetInt("zz"));

        Assert.True(local.ValueExists<PlayerPrefsData>("zz"));
        Assert.True(local.ValueExists<PlayerData>(40000, 1));
        Assert.False(local.ValueExists<PlayerData>(40001, 1));
        Assert.True(local.ValueExists("PlayerPrefsData", "PrefsKey", "aa"));
        Assert.False(local.ValueExists("PlayerPrefsData", "PrefsKey", "ab"));
    }

    [Fact]
    public void DescribeRowsGiveTheColourOfEachOfTheirThemes()
    {
        // "#00FF00" becomes opaque green.
        Assert.Equal(new UnityEngine.Color(0f, 1f, 0f, 1f), new DescribeConfigEN { Theme15 = "#00FF00" }.GetTheme(15));
    }

    [Fact]
    public void SpritesComeFromAnAtlasInResourcesLoadedOnItsFirstUse()
    {
        string folder = GameRun.Launch();
        string data = GameRun.NewDataFolder();
        Directory.CreateDirectory(Path.Combine(data, "Resources", "UI"));
        // A new Resources folder gets an atlas file listing one sprite, "gold". SetFolders then
        // points the host at that folder.
        File.WriteAllText(Path.Combine(data, "Resources", "UI", "Atlas.json"), "{\"sprites\": [\"gold\"]}");
        UnityEngine.EngineHost.SetFolders(data, folder);

        Assert.Equal("gold", ResourcesManager.Instance.LoadSprite("UI/Atlas", "gold").name);
        // An atlas that does not exist gives null and logs "Please init first!".
        Assert.Null(ResourcesManager.Instance.LoadSprite("UI/NoAtlas", "gold"));
        Assert.Contains("Please init first!", GameRun.Log.ToString());
    }
}
