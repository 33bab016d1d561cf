/*
 * Plays level 40001 through the engine host to check the hint, shuffle and swap props and the
 * extra-word rewards. Each test launches fresh, writes the level and the GuideExtra flag into
 * player data, relaunches on the same folder and enters the game. It then drives the board with
 * simulated pointer events and timed frame steps. Assertions read the scene by object path, the
 * player's prop counts and balance, and the game log. The static dataFolder carries the save
 * folder from setup to a test that relaunches again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Framework.Tools;
using UnityEngine;
using UnityEngine.UI;
using WordTown.Core;
using WordTown.Data;
using WordTown.Manager;
using Xunit;

// Issue 6: hint, shuffle, swap, extra words. Level 40001 is laid out from its bundle: row 0 "seal", row 1 "goat",
// column 4 from the bottom "tacgod" (answers seal, goat, dog, cat; extra words sea, oat, god).
public class HelperTests
{
    /// <summary>
    /// Prefix of every in-game UI path; the bottom-bar buttons, their count labels, the extra-word
    /// bar and the toast all hang under it.
    /// </summary>
    private const string UI_GAME = "GameScene/Canvas/UiGame/";

    /// <summary>
    /// Set by each StartLevel40001 call and reused by the restart test, so it always names the
    /// folder of the most recent launch.
    /// </summary>
    private static string dataFolder;

    // Launch, set the level as the GM panel does, start again and enter the game.
    private static GameController StartLevel40001(bool InGuideExtra = true, Action InBeforeGame = null)
    {
        // The first launch only creates the save data that the level and the flag are written
        // into.
        dataFolder = GameRun.Launch();
        DataManager.Player.OnSyncOne(1, 40001);
        Singleton<DataManager>.Instance.SetBool("GuideExtra", InGuideExtra);
        // Relaunching reloads the game from the saved data, so the board is built for 40001 rather
        // than the level the first launch chose.
        GameRun.Relaunch(dataFolder);
        // Runs after the relaunch but before the board exists, so player fields synced here, such
        // as the extra-word tier, are in place when the level is laid out.
        if (InBeforeGame != null)
        {
            InBeforeGame();
        }
        GameRun.EnterGame();
        return UnityEngine.Object.FindObjectOfType<GameController>();
    }

    private static List<Cell> Cells()
    {
        // Only children carrying a Cell count; anything else under Root is skipped, so the count
        // is the number of letters on the board (14 at the start of 40001, 10 after seal).
        Transform root = GameObject.Find("GameScene/Canvas/GameController/Root").transform;
        List<Cell> cells = new List<Cell>();
        for (int i = 0; i < root.childCount; i++)
        {
            Cell cell = root.GetChild(i).GetComponent<Cell>();
            if (cell != null)
            {
                cells.Add(cell);
            }
        }
        return cells;
    }

    private static Cell CellAt(int InX, int InY)
    {
        // Single throws when a slot is empty or shared, so every lookup also checks that exactly
        // one cell sits at (InX, InY).
        return Cells().Single(InCell => InCell.PosX == InX && InCell.PosY == InY);
    }

    private static bool IsPrompted(Cell InCell)
    {
        // A revealed hint letter and a swap-mode selection both show as a child named
        // SelectWord(Clone); its presence is the only test of either.
        return InCell.transform.Find("SelectWord(Clone)") != null;
    }

    // A straight drag over the cells (x, y) pairs, released on the next frame.
    private static void Drag(params int[] InXY)
    {
        // InXY is read as flat pairs: Drag(0, 0, 1, 0, 2, 0) looks up the cells (0,0), (1,0) and
        // (2,0). Integer halving drops an odd trailing value.
        Swipe(Enumerable.Range(0, InXY.Length / 2).Select(i => CellAt(InXY[2 * i], InXY[2 * i + 1])).ToArray());
        // 1.5 s lets the word's cells leave and the cells above drop before the next assertion.
        EngineHost.StepSeconds(1.5f);
    }

    private static void Swipe(params Cell[] InCells)
    {
        // Swipe steps no frames itself; the input-blocking test relies on that to time a second
        // swipe 0.1 s after the first.
        EngineHost.PointerDown(InCells[0].gameObject);
        foreach (Cell cell in InCells.Skip(1))
        {
            EngineHost.PointerEnter(cell.gameObject);
        }
        EngineHost.PointerUp();
    }

    private static void ClickProp(string InName)
    {
        EngineHost.Click(GameObject.Find(UI_GAME + "BottomBar/" + InName));
        // 0.6 s covers the button's effect, such as a hint letter appearing or a purchase being
        // applied.
        EngineHost.StepSeconds(0.6f);
    }

    private static string PropCountText(string InName)
    {
        return GameObject.Find(UI_GAME + "BottomBar/" + InName + "/Count").GetComponent<Text>().text;
    }

    private static GameObject UiScreen(string InPath)
    {
        // Pop-up screens live under UiController by layer (Layer0 for Shop and ExtraWord, Layer2
        // for GuideCommon), so a null result means the screen is closed.
        return GameObject.Find("UiController/" + InPath);
    }

    private static float ExtraFill()
    {
        // The fill of the in-game extra-word bar: words found in the current tier divided by the
        // tier's word count.
        return GameObject.Find(UI_GAME + "ExtraWord/root/ExtraWord_bg/Fg").GetComponent<Image>().fillAmount;
    }

    [Fact]
    public void HintInStockRevealsTheNextAnswerLetterByLetterAndTakesTheWord()
    {
        GameController board = StartLevel40001();
        DataManager.Player.AddProp(10002, 4, PropFrom.Shop);
        DataManager.Player.CreditBalance(100, PropFrom.Shop);
        Assert.Equal("seal", board.NextAnswer.Answer);

        // With 4 hints in stock, one click spends one (label shows 3) and reveals only the first
        // letter of seal at (0,0).
        ClickProp("Prompt");
        Assert.Equal("3", PropCountText("Prompt"));
        Assert.True(IsPrompted(CellAt(0, 0)));
        Assert.False(IsPrompted(CellAt(1, 0)));
        ClickProp("Prompt");
        Assert.True(IsPrompted(CellAt(1, 0)));
        // The third and fourth clicks reveal the last two letters; the fourth completes seal,
        // which is then taken like a dragged answer.
        ClickProp("Prompt");
        ClickProp("Prompt");
        EngineHost.StepSeconds(1.5f);

        // Four hints used, gold untouched at 100: stock is spent before gold, and 14 cells drop to
        // 10 as seal leaves.
        Assert.Equal(0, DataManager.Player.GetPropCount(10002));
        Assert.Equal("0", PropCountText("Prompt"));
        Assert.Equal(100, DataManager.Player.GetBalance());
        Assert.Equal(10, Cells().Count);
        Assert.Equal("goat", board.NextAnswer.Answer);
        GameRun.AssertNoException();
    }

    [Fact]
    public void HintWithoutStockBuysWithGoldThenGuideThenShop()
    {
        StartLevel40001();
        DataManager.Player.CreditBalance(150, PropFrom.Shop);

        ClickProp("Prompt");
        // 150 falls to 50, so a hint bought without stock costs 100 gold and is used at once
        // rather than added to the stock.
        Assert.Equal(50, DataManager.Player.GetBalance());
        Assert.Equal(0, DataManager.Player.GetPropCount(10002));
        Assert.True(IsPrompted(CellAt(0, 0)));

        // With 50 gold the second hint cannot be bought: nothing is revealed and a guide
        // explaining the lack of gold comes first instead of the shop.
        ClickProp("Prompt");
        Assert.Equal(50, DataManager.Player.GetBalance());
        Assert.False(IsPrompted(CellAt(1, 0)));
        Assert.Null(UiScreen("Layer0/Shop"));
        Assert.Equal("Not enough gold! Get more gold in the shop.",
            UiScreen("Layer2/GuideCommon/Panel/Describe").GetComponent<Text>().text);
        EngineHost.Click(UiScreen("Layer2/GuideCommon/Panel/Close"));
        EngineHost.Step();
        // Closing the guide is what opens the shop.
        Assert.Null(UiScreen("Layer2/GuideCommon"));
        Assert.NotNull(UiScreen("Layer0/Shop"));

        // Closing the shop offers WatchAds over the game; it is closed too.
        MonoSingleton<WordTown.UIController.UiController>.Instance.CloseUI("Shop", true);
        MonoSingleton<WordTown.UIController.UiController>.Instance.CloseUI("WatchAds", true);
        EngineHost.Step();
        // After the guide has been seen once, a click with too little gold opens the shop directly
        // and shows no guide.
        ClickProp("Prompt");
        Assert.NotNull(UiScreen("Layer0/Shop"));
        Assert.Null(UiScreen("Layer2/GuideCommon"));
        Assert.False(IsPrompted(CellAt(1, 0)));
        GameRun.AssertNoException();
    }

    [Fact]
    public void HintProgressResetsWhenAnotherAnswerIsFound()
    {
        GameController board = StartLevel40001();
        DataManager.Player.AddProp(10002, 2, PropFrom.Shop);
        ClickProp("Prompt");
        Assert.True(IsPrompted(CellAt(0, 0)));

        // goat (row 1) falls onto the row of seal; the revealed s is cleared.
        Drag(0, 1, 1, 1, 2, 1, 3, 1);
        // Once another answer is taken, the partial reveal of seal is dropped.
        Assert.False(IsPrompted(CellAt(0, 0)));
        Assert.Equal("seal", board.NextAnswer.Answer);

        // The next hint starts again from the first letter of seal rather than continuing with the
        // second.
        ClickProp("Prompt");
        Assert.True(IsPrompted(CellAt(0, 0)));
        Assert.False(IsPrompted(CellAt(1, 0)));
        GameRun.AssertNoException();
    }

    [Fact]
    public void ShuffleRebuildsTheBoardFromTheAnswersLeft()
    {
        GameController board = StartLevel40001();
        DataManager.Player.AddProp(10003, 1, PropFrom.Shop);
        // Taking seal first leaves goat and column 4, 10 letters in all, for the shuffle to
        // rebuild.
        Drag(0, 0, 1, 0, 2, 0, 3, 0);
        List<Cell> before = Cells();
        Assert.Equal(10, before.Count);

        ClickProp("Shuffle");
        GameObject shadow = MonoSingleton<WordTown.UIController.UiController>.Instance.transparentShadow;
        // The transparent shadow goes up as soon as the shuffle starts.
        Assert.True(shadow.activeSelf);
        EngineHost.StepSeconds(0.7f); // the new board is laid out and drops in
        Assert.False(board.IsShufflePlaying);
        // The shuffle has finished laying out, but the shadow stays up while the new cells settle;
        // only after the further 3 s is it down.
        Assert.True(shadow.activeSelf);
        EngineHost.StepSeconds(3f);

        Assert.False(shadow.activeSelf);
        Assert.Equal("0", PropCountText("Shuffle"));
        // Unity's overloaded == reports destroyed objects as null, so every old cell was destroyed
        // rather than reused.
        Assert.All(before, InCell => Assert.True(InCell == null));
        // Sorting both sides compares letter multisets: the rebuilt board holds exactly the
        // letters of the three answers left, no more and no fewer.
        string letters = new string(Cells().Select(InCell => InCell.Character).OrderBy(InChar => InChar).ToArray());
        Assert.Equal(new string("goatdogcat".OrderBy(InChar => InChar).ToArray()), letters);
        Assert.Contains(board.NextAnswer.Answer, new[] { "goat", "dog", "cat" });
        Assert.False(board.IsShufflePlaying);
        GameRun.AssertNoException();
    }

    [Fact]
    public void BoardInputIsRefusedWhileTheTransparentShadowIsUpAndTakenAfter()
    {
        StartLevel40001();
        DataManager.Player.AddProp(10003, 2, PropFrom.Shop);

        // seal blocks input for 0.4 s while its cells drop: goat dragged 0.1 s later is refused.
        Cell[] seal = Enumerable.Range(0, 4).Select(x => CellAt(x, 0)).ToArray();
        Cell[] goat = Enumerable.Range(0, 4).Select(x => CellAt(x, 1)).ToArray();
        Swipe(seal);
        EngineHost.StepSeconds(0.1f);
        // Goat is swiped while seal's drop still holds the shadow, so only seal leaves (14 to 10)
        // and the log records the refused pointer.
        Swipe(goat);
        EngineHost.StepSeconds(1.5f);
        Assert.Equal(10, Cells().Count);
        Assert.Contains("[Input] TransparentShadow took the pointer aimed at Cell(Clone)", GameRun.Log.ToString());
        // Goat has dropped to row 0, so a drag along row 0 now takes it, leaving the 6 letters of
        // column 4.
        Drag(0, 0, 1, 0, 2, 0, 3, 0);
        Assert.Equal(6, Cells().Count);

        // A second shuffle click during the shuffle is refused; one after it ends is taken.
        EngineHost.Click(GameObject.Find(UI_GAME + "BottomBar/Shuffle"));
        ClickProp("Shuffle");
        Assert.Equal("1", PropCountText("Shuffle"));
        EngineHost.StepSeconds(3f);
        // After the 3 s shuffle has ended, a click is taken again and the count reaches 0.
        ClickProp("Shuffle");
        Assert.Equal("0", PropCountText("Shuffle"));
        GameRun.AssertNoException();
    }

    [Fact]
    public void SwapModeClicksSwapTwoCellsInTheGridAndOnScreen()
    {
        GameController board = StartLevel40001();
        Cell s = CellAt(0, 0);
        // The top of column 4 ("tacgod" bottom-up), so d sits at height 5.
        Cell d = CellAt(4, 5);
        Vector3 sPos = s.RectTrans.localPosition;
        Vector3 dPos = d.RectTrans.localPosition;

        // Enters swap mode, in which clicks select cells instead of dragging words.
        board.SwitchSwapState();
        // A second click on the selected cell cancels it, marker and all.
        board.OnMouseClicked(s);
        board.OnMouseClicked(s);
        Assert.False(IsPrompted(s));
        // Plain press-and-release on s and then d is how the player selects in swap mode; the two
        // clicks perform the swap.
        EngineHost.PointerDown(s.gameObject);
        EngineHost.PointerUp();
        EngineHost.PointerDown(d.gameObject);
        EngineHost.PointerUp();
        EngineHost.StepSeconds(0.5f);

        // The swap exchanges both the grid slots and the on-screen positions, and swap mode ends
        // by itself after one swap.
        Assert.Same(d, CellAt(0, 0));
        Assert.Same(s, CellAt(4, 5));
        Assert.Equal(dPos, s.RectTrans.localPosition);
        Assert.Equal(sPos, d.RectTrans.localPosition);
        Assert.True(board.IsSwapOff);
        // seal lost its s; the next answer is searched again.
        Assert.Equal("goat", board.NextAnswer.Answer);
        GameRun.AssertNoException();
    }

    [Fact]
    public void BoardWithNoTraceableAnswerShufflesByItself()
    {
        GameController board = StartLevel40001();
        // s<->d breaks seal and dog, g<->c breaks goat and cat.
        Swap(board, CellAt(0, 0), CellAt(4, 5));
        Swap(board, CellAt(0, 1), CellAt(4, 2));
        Assert.True(board.IsShufflePlaying);

        EngineHost.StepSeconds(3f);
        Assert.False(board.IsShufflePlaying);
        // The rebuilt board holds all four answers again: 4 + 4 + 3 + 3 = 14 letters.
        Assert.Equal(14, Cells().Count);
        Assert.NotNull(board.NextAnswer);
        GameRun.AssertNoException();
    }

    private static void Swap(GameController InBoard, Cell InFirst, Cell InSecond)
    {
        // Swap mode is entered on every call because each completed swap turns it off.
        InBoard.SwitchSwapState();
        InBoard.OnMouseClicked(InFirst);
        InBoard.OnMouseClicked(InSecond);
        EngineHost.StepSeconds(0.4f);
    }

    [Fact]
    public void ExtraWordsAreSavedFillTheBarAndPayTheTier()
    {
        StartLevel40001();
        // s-e-a along row 0 is not an answer but an extra word of the level.
        Drag(0, 0, 1, 0, 2, 0);

        Assert.Equal(1, DataManager.Player.ExtraWordCount);
        Assert.Equal(new[] { "sea" }, DataManager.Player.GetExtraWord());
        // The extra word is saved in the level's local row in SQLite, so it outlives a restart.
        Assert.Equal("sea", Singleton<DataManager>.Instance.LocalSQLite3Operate.SelectTbyId<LevelLocalData>(40001).ExtraWord);
        // Half filled after one word: the first tier asks for two.
        Assert.Equal(0.5f, ExtraFill());
        Assert.Equal("Extra word found! Collect extra words to fill the bar and earn gold.",
            UiScreen("Layer2/GuideCommon/Panel/Describe").GetComponent<Text>().text);
        EngineHost.Click(UiScreen("Layer2/GuideCommon/Panel/Close"));
        EngineHost.Step();

        EngineHost.Click(GameObject.Find(UI_GAME + "ExtraWord/root/ExtraWord_bg"));
        EngineHost.Step();
        Transform list = UiScreen("Layer0/ExtraWord/Panel/Scroll/Viewport/Content").transform;
        Assert.Equal(new[] { "sea" }, Enumerable.Range(0, list.childCount).Select(list.GetChild)
            .Where(InItem => InItem.gameObject.activeSelf).Select(InItem => InItem.GetComponent<Text>().text));
        Assert.Equal(0.5f, UiScreen("Layer0/ExtraWord/Panel/Progress").GetComponent<Slider>().value);
        // The panel repeats the bar's progress and shows the first tier's reward of 20 gold.
        Assert.Equal("20", UiScreen("Layer0/ExtraWord/Panel/Progress/Gold/Count").GetComponent<Text>().text);
        EngineHost.Click(UiScreen("Layer0/ExtraWord/Panel/Close"));
        EngineHost.Step();
        Assert.Null(UiScreen("Layer0/ExtraWord"));

        // o-a-t in row 1 is the second extra word; the guide is not shown a second time.
        Drag(1, 1, 2, 1, 3, 1);
        Assert.Null(UiScreen("Layer2/GuideCommon"));
        Assert.Equal(1f, ExtraFill());
        // Reaching the tier's word count fills the bar and moves to tier 2 at once, while the gold
        // only arrives after the 3 s wait.
        Assert.Equal(2, DataManager.Player.ExtraRewardId);
        Assert.Equal(0, DataManager.Player.GetBalance());
        EngineHost.StepSeconds(3f);
        Assert.Equal(20, DataManager.Player.GetBalance());
        // Paying the tier clears the found-word list (GetExtraWord then returns null) and empties
        // the bar.
        Assert.Null(DataManager.Player.GetExtraWord());
        Assert.Equal(0f, ExtraFill());
        GameRun.AssertNoException();
    }

    [Fact]
    public void RepeatedExtraWordShowsToastAndCountsOnceAcrossRestarts()
    {
        StartLevel40001();
        Drag(0, 0, 1, 0, 2, 0);
        // Relaunching and entering again lays level 40001 out anew, with sea still recorded from
        // before.
        GameRun.Relaunch(dataFolder);
        GameRun.EnterGame();

        Drag(0, 0, 1, 0, 2, 0);
        // Finding sea again only shows a toast; it is neither counted again nor stored twice.
        Assert.Equal("sea has already been found", GameObject.Find(UI_GAME + "Toast/Text").GetComponent<Text>().text);
        Assert.Equal(1, DataManager.Player.ExtraWordCount);
        Assert.Equal(new[] { "sea" }, DataManager.Player.GetExtraWord());
        GameRun.AssertNoException();
    }

    [Fact]
    public void TierBeyondTheLastConfigRowGrowsFromTheLastRow()
    {
        // Tier 3 (5, 4, 30) is the last row; 8 words found so far.
        StartLevel40001(false, () =>
        {
            // Sync fields 2 and 3 set the player's extra-word tier id to 3 and the words found to
            // 8 before the board is built.
            DataManager.Player.OnSyncOne(2, 3);
            DataManager.Player.OnSyncOne(3, 8);
        });
        // Sea makes 9 words, which is 5 + 4 for tier 3, so that tier pays its 30 gold and the id
        // moves to 4.
        Drag(0, 0, 1, 0, 2, 0);
        EngineHost.StepSeconds(3f);
        Assert.Equal(4, DataManager.Player.ExtraRewardId);
        Assert.Equal(30, DataManager.Player.GetBalance());
        Assert.Equal(0f, ExtraFill());

        // Tier 4: MinWordNum 5 + 4 = 9, WordNum 4.
        Drag(1, 1, 2, 1, 3, 1);
        EngineHost.StepSeconds(0.5f);
        // One word into tier 4's four gives a fill of 1 / 4 = 0.25.
        Assert.Equal(0.25f, ExtraFill());
        GameRun.AssertNoException();
    }
}
