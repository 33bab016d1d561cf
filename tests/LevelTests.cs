/*
 * Plays levels 40000 and 40001 through the engine host and checks layout, answer removal,
 * wrong-word handling, level success, restart, replay and random map creation. Each test instance
 * subscribes to the level begin and success events in its constructor and unsubscribes in Dispose,
 * recording level ids for assertions. Helpers read the board from the cell objects under the game
 * controller's Root, render it column by column, and drive drags with simulated pointer events
 * followed by fixed frame steps.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Framework.Tools;
using ThirdParty.Event;
using UnityEngine;
using UnityEngine.UI;
using WordTown.Core;
using WordTown.Data;
using WordTown.Manager;
using WordTown.ResourcesAPI;
using WordTown.SceneController;
using Xunit;

// Level play (issue 5): levels laid out from their bundles, answers spelled by dragging over the cells,
// level success and restart. Level 40000's board, bottom-up per column: "raeb|noil|flow" (bear, lion, wolf read
// top-down); 40001's: "sg|eo|aa|lt|tacgod" (seal and goat in rows 0 and 1, cat and dog top-down in column 4).
public class LevelTests : IDisposable
{
    /// <summary>
    /// Level ids in the order the begin and success events fired during this test.
    /// </summary>
    private readonly List<int> begun = new List<int>();
    private readonly List<int> succeeded = new List<int>();
    /// <summary>
    /// The delegates are kept in fields so that Dispose removes the very instances the constructor
    /// added; xUnit builds a new instance per test, so the lists start empty each time.
    /// </summary>
    private readonly Action<int> onBegin, onSuccess;

    public LevelTests()
    {
        onBegin = begun.Add;
        onSuccess = succeeded.Add;
        EventDispatcher.AddEventListener(EventKey.E_LevelBegin, onBegin);
        EventDispatcher.AddEventListener(EventKey.E_LevelSuccess, onSuccess);
    }

    public void Dispose()
    {
        EventDispatcher.RemoveEventListener(EventKey.E_LevelBegin, onBegin);
        EventDispatcher.RemoveEventListener(EventKey.E_LevelSuccess, onSuccess);
    }

    private static Dictionary<(int, int), Cell> Cells()
    {
        Transform root = GameObject.Find("GameScene/Canvas/GameController/Root").transform;
        Dictionary<(int, int), Cell> cells = new Dictionary<(int, int), Cell>();
        for (int i = 0; i < root.childCount; i++)
        {
            Cell cell = root.GetChild(i).GetComponent<Cell>();
            if (cell)
            {
                // Fails the test at once if two cells claim the same grid slot.
                Assert.False(cells.ContainsKey((cell.PosX, cell.PosY)), "two cells in one slot");
                cells[(cell.PosX, cell.PosY)] = cell;
            }
        }
        return cells;
    }

    private static string Letters(Cell InCell)
    {
        return InCell.transform.Find("Root/Character").GetComponent<Text>().text;
    }

    // The board as shown: each column's letters bottom-up, columns joined by '|'.
    private static string Board()
    {
        Dictionary<(int, int), Cell> cells = Cells();
        // Nine columns are read. Each column stops at its first empty slot, so a cell floating
        // above a gap would be missed, and the length check below then fails.
        string[] columns = new string[9];
        for (int x = 0; x < 9; x++)
        {
            for (int y = 0; cells.ContainsKey((x, y)); y++) columns[x] += Letters(cells[(x, y)]);
        }
        Assert.Equal(cells.Count, string.Concat(columns).Length);
        // Trailing empty columns are trimmed but leading ones kept: after lion is taken,
        // "|raeb|flow" shows column 0 empty and bear moved to column 1.
        return string.Join("|", columns).TrimEnd('|');
    }

    // Every cell has come to rest in the slot its PosX/PosY name.
    private static void AssertInSlots(GameSceneController InScene)
    {
        MapSizeConfig size = InScene.Data.MapCells.Map.GetMapConfig();
        foreach (Cell cell in Cells().Values)
        {
            // Precision 1 compares to one decimal place, allowing small float drift once the drop
            // animations end.
            Assert.Equal(size.ColumnPosArray[cell.PosX], cell.RectTrans.localPosition.x, 1);
            Assert.Equal(size.RowPosArray[cell.PosY], cell.RectTrans.localPosition.y, 1);
        }
    }

    private static string Text(string InPath)
    {
        return GameObject.Find("GameScene/Canvas/" + InPath).GetComponent<Text>().text;
    }

    private static List<string> Found()
    {
        List<string> words = new List<string>();
        foreach (string row in new[] { "FirstRow", "SecRow", "ThirdRow" })
        {
            Transform t = GameObject.Find("GameScene/Canvas/UiGame/Answer/" + row).transform;
            for (int i = 0; i < t.childCount; i++)
            {
                // Only active answer slots count, read in order through the three rows; unfilled
                // slots are inactive.
                if (t.GetChild(i).gameObject.activeSelf) words.Add(t.GetChild(i).GetComponentInChildren<Text>().text);
            }
        }
        return words;
    }

    private static bool Praised(string InName)
    {
        return GameObject.Find("GameScene/Canvas/UiGame/Interjection/" + InName) != null;
    }

    private static string Shake(Dictionary<(int, int), Cell> InCells, int InX, int InY)
    {
        // The last animator trigger on the cell: Shake for a too-short word, Shake2 for a wrong
        // one.
        return InCells[(InX, InY)].transform.Find("Root").GetComponent<Animator>().LastTrigger;
    }

    // A drag as the player makes it: press on the first cell, pass over each next one, release.
    private static Dictionary<(int, int), Cell> Drag(params (int X, int Y)[] InPath)
    {
        // The dictionary is taken before the drag, so the caller can still inspect cells that the
        // drag removes or shakes.
        Dictionary<(int, int), Cell> cells = Cells();
        EngineHost.PointerDown(cells[InPath[0]].gameObject);
        for (int i = 1; i < InPath.Length; i++) EngineHost.PointerEnter(cells[InPath[i]].gameObject);
        EngineHost.PointerUp();
        EngineHost.StepSeconds(1.2f);
        return cells;
    }

    // Waits out a shuffle (the game shuffles a board with no traceable answer) and the cells it throws away.
    private static void Settle(GameController InController)
    {
        EngineHost.StepSeconds(1f);
        // Polls for up to 40 × 0.5 = 20 s until a traceable answer exists, then waits 3 s more for
        // the discarded cells to go.
        for (int i = 0; i < 40 && InController.NextAnswer == null; i++) EngineHost.StepSeconds(0.5f);
        EngineHost.StepSeconds(3f);
    }

    private static (int, int)[] Line(int InX, int InY, int InDx, int InDy, int InLength)
    {
        // Line(1, 3, 0, -1, 4) gives (1,3), (1,2), (1,1), (1,0): four cells read top-down in
        // column 1.
        return Enumerable.Range(0, InLength).Select(i => (InX + i * InDx, InY + i * InDy)).ToArray();
    }

    private static void SolveFirstLevel()
    {
        Drag(Line(1, 3, 0, -1, 4)); // lion; bear's column closes to x 1
        Drag(Line(1, 3, 0, -1, 4)); // bear
        // Once bear's column has left column 1, wolf's column sits at x 2.
        Drag(Line(2, 3, 0, -1, 4)); // wolf
    }

    [Fact]
    public void J3_EnteringTheGameLaysOutTheFirstLevelFromItsBundle()
    {
        GameRun.Launch();
        GameSceneController scene = GameRun.EnterGame();

        Assert.Equal(40000, scene.Data.LevelId);
        Assert.Equal("raeb|noil|flow", Board());
        AssertInSlots(scene);
        Assert.Equal("LEVEL 1", Text("UiGame/Level/Text"));
        Assert.Equal("ANIMALS", Text("UiGame/Theme"));
        Assert.Equal(1, Singleton<ResourcesManager>.Instance.ThemeCfg.Id);
        // Entering the game fired one begin event, for 40000.
        Assert.Equal(new[] { 40000 }, begun);

        // A level of chapter 2 takes that chapter's theme (the start loaded the current level's theme 1).
        DataManager.Player.PlayLevel = 40005;
        GameRun.EnterGame();
        Assert.Equal("LEVEL 6", Text("UiGame/Level/Text"));
        Assert.Equal(2, Singleton<ResourcesManager>.Instance.ThemeCfg.Id);
        ColorUtility.TryParseHtmlString("#4A2C6B", out Color charColor);
        // The cell text takes the chapter 2 theme's character colour.
        Assert.Equal(charColor, Cells()[(0, 0)].transform.Find("Root/Character").GetComponent<Text>().color);
        Assert.Equal(new[] { 40000, 40005 }, begun);
        GameRun.AssertNoException();
    }

    [Fact]
    public void J4_SpellingAnAnswerRemovesItListsItAndPraisesAStreak()
    {
        GameRun.Launch();
        GameSceneController scene = GameRun.EnterGame();

        Drag((1, 3), (1, 2), (1, 1), (1, 0)); // lion
        Assert.Equal("|raeb|flow", Board()); // bear's column closed toward the middle
        AssertInSlots(scene);
        Assert.Equal(new[] { "lion" }, Found());
        // A single answer earns no praise.
        Assert.False(Praised("Good"));

        Drag((1, 3), (1, 2), (1, 1), (1, 0)); // bear, the 2nd answer in a row
        Assert.True(Praised("Good"));
        Assert.Equal(new[] { "bear", "lion" }, Found());
        Assert.Equal("||flow", Board());
        GameRun.AssertNoException();
    }

    [Fact]
    public void J5_ShortAndWrongWordsShakeAndEndTheStreak()
    {
        GameRun.Launch();
        GameRun.EnterGame();

        // Two letters are too short for a word: a toast shows describe text 20008, both cells play
        // Shake, and the board is unchanged.
        Dictionary<(int, int), Cell> cells = Drag((0, 0), (1, 0)); // "rn"
        Assert.Equal(DataManager.Instance.SelectDescribeById(20008), Text("UiGame/Toast/Text"));
        Assert.True(GameObject.Find("GameScene/Canvas/UiGame/Toast").GetComponent<CanvasGroup>().alpha > 0f);
        Assert.Equal("Shake", Shake(cells, 0, 0));
        Assert.Equal("Shake", Shake(cells, 1, 0));
        Assert.Equal("raeb|noil|flow", Board());

        Drag((1, 3), (1, 2), (1, 1), (1, 0)); // lion: a streak of 1
        // "flow" (wolf read backwards) is a dictionary word, but level 40000 does not ask the dictionary.
        cells = Drag((2, 0), (2, 1), (2, 2), (2, 3));
        // A full-length wrong word plays Shake2 on all four cells, is counted as a wrong slide,
        // and is not taken as an extra word.
        Assert.All(Line(2, 0, 0, 1, 4), p => Assert.Equal("Shake2", Shake(cells, p.Item1, p.Item2)));
        Assert.Equal("|raeb|flow", Board());
        Assert.Equal(1, LevelData.AnalyzeData.GetSlideWrongWordsInter());
        Assert.Equal(0, DataManager.Player.ExtraWordCount);

        Drag((1, 3), (1, 2), (1, 1), (1, 0)); // bear after the wrong word: no praise
        // The wrong word in between ended the streak, so bear does not earn Good.
        Assert.False(Praised("Good"));
        Assert.Equal(new[] { "bear", "lion" }, Found());
        GameRun.AssertNoException();
    }

    [Fact]
    public void J7_TheLastAnswerFinishesTheLevelAndStartsTheNext()
    {
        string folder = GameRun.Launch();
        GameSceneController scene = GameRun.EnterGame();

        SolveFirstLevel();
        // The last answer fires the success event and advances CurrentLevel before the next board
        // appears.
        Assert.Equal(new[] { 40000 }, succeeded);
        Assert.Equal(40001, DataManager.Player.CurrentLevel);
        EngineHost.StepSeconds(3f);
        // After 3 s the same scene controller holds level 40001, with a full board and an empty
        // answer list.
        Assert.Equal(40001, scene.Data.LevelId);
        Assert.Equal("LEVEL 2", Text("UiGame/Level/Text"));
        Assert.Equal("sg|eo|aa|lt|tacgod", Board());
        Assert.Empty(Found());
        Assert.Equal(new[] { 40000, 40001 }, begun);
        GameRun.AssertNoException();

        GameRun.Relaunch(folder);
        // The advanced level was saved and survives a relaunch.
        Assert.Equal(40001, DataManager.Player.CurrentLevel);
    }

    [Fact]
    public void J11_RestartLaysTheLevelOutAgain()
    {
        GameRun.Launch();
        GameSceneController scene = GameRun.EnterGame();
        Drag((1, 3), (1, 2), (1, 1), (1, 0)); // lion
        GameController controller = UnityEngine.Object.FindObjectOfType<GameController>();
        // Started by hand, the shuffle rebuilds only the answers left, so 8 cells remain.
        controller.StartCoroutine(controller.Shuffle()); // lays out bear and wolf alone
        Settle(controller);
        Assert.Equal(8, Cells().Count);

        // Restarting lays out the full saved layout again, clears the found list, fires the begin
        // event a second time and lets lion be spelled once more.
        GameObject.Find("GameScene/Canvas/UiGame").GetComponent<WordTown.UI.UiGame>().RestartLevel();
        EngineHost.StepSeconds(3f);
        Assert.Equal(40000, scene.Data.LevelId);
        Assert.Equal("raeb|noil|flow", Board());
        AssertInSlots(scene);
        Assert.Empty(Found());
        Drag((1, 3), (1, 2), (1, 1), (1, 0)); // lion can be spelled again
        Assert.Equal(new[] { "lion" }, Found());
        Assert.Equal(new[] { 40000, 40000 }, begun);
        GameRun.AssertNoException();
    }

    [Fact]
    public void ColumnsDropAndCloseAfterVerticalAndHorizontalAnswers()
    {
        GameRun.Launch();
        DataManager.Player.PlayLevel = 40001;
        GameSceneController scene = GameRun.EnterGame();
        GameController controller = UnityEngine.Object.FindObjectOfType<GameController>();
        // NextAnswer prints as "(x,y) ->direction<-word"; seal starts at (0,0) going right.
        Assert.Equal("(0,0) ->Right<-seal", controller.NextAnswer.ToString());

        // c-a-t reads top-down from (4,2); removing those three cells drops g, o and d to the
        // bottom.
        Drag((4, 2), (4, 1), (4, 0)); // cat: dog above drops three rows
        Assert.Equal("sg|eo|aa|lt|god", Board());
        AssertInSlots(scene);
        Drag((0, 0), (1, 0), (2, 0), (3, 0)); // seal: goat's row drops one
        Assert.Equal("g|o|a|t|god", Board());
        AssertInSlots(scene);
        // With columns 0 to 3 emptied, column 4 moves to x 3, and dog is next, read down from
        // (3,2).
        Drag((0, 0), (1, 0), (2, 0), (3, 0)); // goat: columns 0-3 empty, dog's column closes left to the middle
        Assert.Equal("|||god", Board());
        AssertInSlots(scene);
        Assert.Equal("(3,2) ->Down<-dog", controller.NextAnswer.ToString());
        GameRun.AssertNoException();
    }

    [Fact]
    public void RandomMapsTakeTheRarestOrAnyCandidatesAndOnlyAnswersThatFit()
    {
        GameRun.Launch();
        LevelMapData config = ScriptableObject.CreateInstance<LevelMapData>();
        config.Words = new[] { "the", "and", "you", "that", "was", "for" };
        config.WordMinNum = config.WordMaxNum = 2;
        config.WordMinLen = 3;
        config.WordMaxLen = 4;
        config.IsLowFrequency = true;
        // The two rarest (largest Coca) of all six.
        Assert.Equal(new[] { "for", "was" }, MapTools.CreateMap(config).Answer);

        config.IsLowFrequency = false;
        HashSet<string> drawn = new HashSet<string>();
        for (int i = 0; i < 50; i++) drawn.UnionWith(MapTools.CreateMap(config).Answer);
        // Without it, 50 draws of two words together cover all six candidates.
        Assert.Equal(6, drawn.Count);

        // Nine 12-letter words fill every column; a word left with no room is no answer.
        string[] words = Enumerable.Repeat("abcdefghijkl", 9).Append("cat").ToArray();
        MapData map = MapTools.RandomMapCell(words, new bool[10], new bool[10]);
        // Nine 12-letter words take 9 × 12 = 108 cells, and cat, finding no room, is left out of
        // Answer.
        Assert.Equal(108, map.MapEleList.Count);
        Assert.Equal(words.Take(9), map.Answer);
    }

    [Fact]
    public void ReplayedLevelGetsAFreshMapAndLeavesCurrentLevel()
    {
        GameRun.Launch();
        GameRun.EnterGame();
        // The first level's laid-out board starts with bear, read down from (0,3).
        Assert.Equal("(0,3) ->Down<-bear", UnityEngine.Object.FindObjectOfType<GameController>().NextAnswer.ToString());
        SolveFirstLevel();
        EngineHost.StepSeconds(3f);

        DataManager.Player.PlayLevel = 40000;
        GameSceneController scene = GameRun.EnterGame();
        GameController controller = UnityEngine.Object.FindObjectOfType<GameController>();
        // Replaying a finished level builds a random map from the same three answers instead of
        // the bundled layout.
        Assert.Contains("Load random level.", GameRun.Log.ToString());
        Assert.Equal(new[] { "bear", "lion", "wolf" }, scene.Data.Answer.OrderBy(w => w));
        // Any draw: NextAnswer names a straight line, in any of the four directions, that spells it.
        (int, int)[] steps = { (1, 0), (0, 1), (-1, 0), (0, -1) };
        for (int n = 0; n < 3; n++)
        {
            Settle(controller);
            WordAnswer next = controller.NextAnswer;
            // Each answer removes four cells: 12, then 8, then 4 remain.
            Assert.Equal(12 - 4 * n, Cells().Count);
            (int dx, int dy) = steps[(int)next.Orientation];
            (int, int)[] line = Line(next.PosX, next.PosY, dx, dy, next.Answer.Length);
            Assert.Equal(next.Answer, string.Concat(line.Select(p => Letters(Cells()[p]))));
            Drag(line);
        }
        // Finishing the replay fires success again, but CurrentLevel stays at 40001 and PlayLevel
        // goes back to it.
        Assert.Equal(new[] { 40000, 40000 }, succeeded);
        Assert.Equal(40001, DataManager.Player.CurrentLevel);
        Assert.Equal(40001, DataManager.Player.PlayLevel);
        GameRun.AssertNoException();
    }
}
