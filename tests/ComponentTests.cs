/*
 * Tests UI components and small utilities by building GameObjects in the engine host, driving
 * pointers, touches and time through EngineHost, and then reading back scale, position, activity,
 * balances and the log. NewRect builds sized rect objects, Drag plays a press, enter and release,
 * and PassWallClock moves a private timestamp back. The time-reward test needs both: engine steps
 * drive its updates, while its elapsed time comes from DateTime.Now and is moved on by reflection.
 * Most tests launch the game first so singletons such as DataManager, AudioManager and
 * ResourcesManager exist.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Framework.Audio;
using Framework.Timer;
using Framework.Tools;
using ThirdParty;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using WordTown.Manager;
using WordTown.ResourcesAPI;
using WordTown.SceneAdapter;
using Xunit;

// Issue 10: the time reward, the GM panel and the components placed in views.
public class ComponentTests
{
    private static RectTransform NewRect(string InName, Transform InParent, float InWidth, float InHeight, float InY = 0f)
    {
        // A new GameObject's transform is cast to RectTransform. With a null parent the object
        // stays at the scene root.
        RectTransform rect = (RectTransform)new GameObject(InName).transform;
        // worldPositionStays false keeps the size and local position set below relative to the new
        // parent.
        rect.SetParent(InParent, false);
        rect.sizeDelta = new Vector2(InWidth, InHeight);
        rect.localPosition = new Vector3(0f, InY, 0f);
        return rect;
    }

    // A press on InFrom, moved onto InTo, released: one drag with the delta between them.
    private static void Drag(Component InFrom, Component InTo)
    {
        // The drag delta is the offset from InFrom to InTo; a target at local y 150 gives a delta
        // y of 150 in the tests below.
        EngineHost.PointerDown(InFrom.gameObject);
        EngineHost.PointerEnter(InTo.gameObject);
        EngineHost.PointerUp();
    }

    // UITimeReward counts wall time (DateTime.Now); the tests step without waiting, so the clock is moved on.
    private static void PassWallClock(UITimeReward InReward, double InSeconds)
    {
        // Reads the private instance field mShowRewardTime by name. If the field were renamed,
        // GetField would return null and the next line would throw.
        FieldInfo field = typeof(UITimeReward).GetField("mShowRewardTime", BindingFlags.Instance | BindingFlags.NonPublic);
        // Moving the stored time earlier by InSeconds makes that much more time appear to have
        // passed. For example, 110 and then 10 make 120.
        field.SetValue(InReward, ((DateTime)field.GetValue(InReward)).AddSeconds(-InSeconds));
    }

    [Fact]
    public void TimeRewardShowsAButtonAtAPointAfter120SecondsFor15AndItsClickMayFlyHallowmasGold()
    {
        GameRun.Launch();
        GameRun.EnterGame();
        UITimeReward reward = UnityEngine.Object.FindObjectOfType<UITimeReward>();
        Func<Transform[]> shown = () => reward.rewardButtons.Where(InButton => InButton.gameObject.activeSelf).ToArray();
        Assert.True(reward.rewardPoints.Length >= 2 && reward.rewardButtons.Length >= 2);

        // At 110 apparent seconds no button shows, even after 6 stepped seconds, because stepping
        // does not move DateTime.Now.
        PassWallClock(reward, 110);
        EngineHost.StepSeconds(6f);
        Assert.Empty(shown());
        PassWallClock(reward, 10);
        // Reaching 120 seconds, plus a 5.1 s step, shows exactly one button, placed under one of
        // the reward points.
        EngineHost.StepSeconds(5.1f);
        Transform button = Assert.Single(shown());
        Assert.Contains(button.parent, reward.rewardPoints);
        EngineHost.StepSeconds(1f);
        // One second after showing, the button's pop-in scale has reached 1 (to 3 decimals); about
        // 15.6 seconds after showing it is hidden again.
        Assert.Equal(1f, button.localScale.x, 3);
        EngineHost.StepSeconds(14.5f);
        Assert.Empty(shown());

        // Another 120 seconds brings the next button. Its click hides it at once.
        PassWallClock(reward, 120);
        EngineHost.StepSeconds(5.1f);
        button = Assert.Single(shown());
        int gold = DataManager.Player.GetBalance();
        EngineHost.Click(button.gameObject);
        Assert.Empty(shown());
        EngineHost.StepSeconds(1f);
        int won = DataManager.Player.GetBalance() - gold;
        Assert.InRange(won, 0, 1);
        // The balance may grow by 0 or 1. It grows by 1 exactly when the log holds a
        // "From":"Hallowmas" entry.
        Assert.Equal(won == 1, GameRun.Log.ToString().Contains("\"From\":\"Hallowmas\""));
        GameRun.AssertNoException();
    }

    [Fact]
    public void GmPanelTogglesOnFourTouchesSetsLevelGoldPropAndClearDataStartsFresh()
    {
        string folder = GameRun.Launch();
        int gold = DataManager.Player.GetBalance(), hints = DataManager.Player.GetPropCount(10002);
        Action toggle = () =>
        {
            // Held over two frames: one toggle.
            EngineHost.SetTouchCount(4);
            EngineHost.Step();
            EngineHost.Step();
            // Dropping to zero touches lets the next toggle count as a new four-finger press.
            EngineHost.SetTouchCount(0);
            EngineHost.Step();
        };
        Assert.Empty(EngineHost.GuiLabels);
        toggle();
        // The panel shows three "Go" rows, indexed 0 to 2: level, gold, prop.
        Assert.Equal(3, EngineHost.GuiLabels.Count(InLabel => InLabel == "[Go]"));

        // Row 0 gets level 40005 and row 2 prop 10002. Row 1 is pressed without input and adds
        // 1000 gold; row 2 adds one of that prop.
        EngineHost.GuiType(0, "40005");
        EngineHost.GuiButton("Go", 0);
        EngineHost.GuiButton("Go", 1);
        EngineHost.GuiType(2, "10002");
        EngineHost.GuiButton("Go", 2);
        EngineHost.Step();
        Assert.Equal(40005, DataManager.Player.CurrentLevel);
        Assert.Equal(gold + 1000, DataManager.Player.GetBalance());
        Assert.Equal(hints + 1, DataManager.Player.GetPropCount(10002));
        // The log is kept before Relaunch, so the exception check covers the launch being left.
        StringWriter log = GameRun.Log;
        GameRun.Relaunch(folder);
        Assert.DoesNotContain("[Exception]", log.ToString());
        Assert.Equal(40005, DataManager.Player.CurrentLevel);
        Assert.Equal(gold + 1000, DataManager.Player.GetBalance());

        // One toggle shows the panel and the next hides it (no labels). The third shows it again
        // so the clear button can be pressed.
        toggle();
        Assert.Contains("[清空数据]", EngineHost.GuiLabels);
        toggle();
        Assert.Empty(EngineHost.GuiLabels);
        toggle();
        EngineHost.GuiButton("清空数据");
        EngineHost.Step();
        // The clear button removes Dynamic.db. The next launch is at level 40000 with the original
        // gold and hints, as on a fresh install.
        Assert.False(File.Exists(Path.Combine(folder, "Dynamic.db")));
        log = GameRun.Log;
        GameRun.Relaunch(folder);
        Assert.DoesNotContain("[Exception]", log.ToString());
        Assert.Equal(40000, DataManager.Player.CurrentLevel);
        Assert.Equal(gold, DataManager.Player.GetBalance());
        Assert.Equal(hints, DataManager.Player.GetPropCount(10002));
        GameRun.AssertNoException();
    }

    [Fact]
    public void ScalersFitA1080x2340ScreenFromTheRealScreenWidth()
    {
        // The host's start (as GameRun.Launch, which fixes 720x1280) on a taller, wider device.
        GameRun.Launch();
        // Starts the host again on a 1080x2340 screen: two scenes are registered, the Launch scene
        // builds a Launcher, and half a second is stepped.
        EngineHost.Reset();
        EngineHost.SetScreen(1080, 2340);
        EngineHost.RegisterScene((int)GameScene.Launch, "Launch", () => new GameObject("Launcher").AddComponent<Launcher>());
        EngineHost.RegisterScene((int)GameScene.Login, "Login", () => { });
        SceneManager.LoadScene((int)GameScene.Launch);
        EngineHost.StepSeconds(0.5f);

        // Builds a 720x1280 reference canvas whose CanvasScaler has the given match, with a child
        // of the given size carrying GeometricScaling.
        Func<float, float, float, Transform> scaled = (InMatch, InWidth, InHeight) =>
        {
            RectTransform canvas = NewRect("Canvas", null, 720, 1280);
            canvas.gameObject.AddComponent<CanvasScaler>().matchWidthOrHeight = InMatch;
            RectTransform rect = NewRect("Bg", canvas, InWidth, InHeight);
            rect.gameObject.AddComponent<GeometricScaling>();
            return rect;
        };
        Transform byHeight = scaled(0f, 720, 1280), byWidth = scaled(1f, 400, 1280), wide = scaled(1f, 720, 1280), other = scaled(0.5f, 720, 1280);
        EngineHost.Step();
        // 1280 high at width ratio 1.5 is 1920; 400 wide at height ratio 2340/1280 is 731.25.
        Assert.Equal(2340f / 1920f, byHeight.localScale.y, 4);
        Assert.Equal(1080f / 731.25f, byWidth.localScale.x, 4);
        // A 720-wide child matched by height already covers 1080 (720 × 1.828 ≈ 1316), so it stays
        // at 1. Match 0.5 is also expected to stay at 1.
        Assert.Equal(1f, wide.localScale.x);
        Assert.Equal(1f, other.localScale.x);

        RectTransform background = NewRect("Background", null, 720, 1280);
        background.gameObject.AddComponent<BackgroundAdapter>();
        // The background scales uniformly by 2340 / 1920 = 1.21875 on all three axes.
        Assert.Equal(new Vector3(1.21875f, 1.21875f, 1.21875f), background.localScale);
        GameRun.AssertNoException();
    }

    [Fact]
    public void ComboBackgroundsStretchToTheScreenAndFollowTheCombo()
    {
        GameRun.Launch();
        EngineHost.SetScreen(1080, 2340);
        RectTransform root = NewRect("Combo", null, 720, 1280);
        // The root is inactive while the component is added and its two fields set, so the
        // component's start-up runs only at SetActive(true), after both fields exist.
        root.gameObject.SetActive(false);
        ComboBGEffect combo = root.gameObject.AddComponent<ComboBGEffect>();
        Transform normal = combo.BG_Combo = NewRect("BG_Combo", root, 720, 1280);
        Transform max = combo.BG_Combo_max = NewRect("BG_Combo_max", root, 720, 1280);
        root.gameObject.SetActive(true);
        // The expected fit: x 1, and y 2340 / 1920 as with a width-matched canvas on this screen.
        Vector3 fit = new Vector3(1f, 2340f / 1920f, 1f);
        Assert.False(normal.gameObject.activeSelf || max.gameObject.activeSelf);
        // Before any combo both backgrounds are hidden and the normal one waits at 1.2 times the
        // fit.
        Assert.Equal(fit.y * 1.2f, normal.localScale.y, 4);

        // Combo 1 shows the normal background, which reaches the fit within 0.9 s.
        combo.ShowComboBgEffect(1);
        EngineHost.StepSeconds(0.9f);
        Assert.True(normal.gameObject.activeSelf);
        Assert.Equal(fit.y, normal.localScale.y, 4);
        // Combo 3 shows both backgrounds. After a further 1.2 s the normal one is hidden and the
        // max one sits at the fit.
        combo.ShowComboBgEffect(3);
        EngineHost.StepSeconds(0.5f);
        Assert.True(normal.gameObject.activeSelf && max.gameObject.activeSelf);
        EngineHost.StepSeconds(1.2f);
        Assert.False(normal.gameObject.activeSelf);
        Assert.Equal(fit.y, max.localScale.y, 4);
        // Combo 0 hides the max background within 0.9 s.
        combo.ShowComboBgEffect(0);
        EngineHost.StepSeconds(0.9f);
        Assert.False(max.gameObject.activeSelf);
        GameRun.AssertNoException();
    }

    [Fact]
    public void DragHandlesPassTheDragToTheirTargetOrCallbacksAndIgnoreItWhenUnset()
    {
        GameRun.Launch();
        ScrollRect list = NewRect("List", null, 400, 400).gameObject.AddComponent<ScrollRect>();
        list.horizontal = false;
        list.content = NewRect("Content", list.transform, 400, 1000);
        DragScrollRect handle = NewRect("Handle", null, 100, 100).gameObject.AddComponent<DragScrollRect>();
        ImageDrageComponent image = NewRect("Image", null, 100, 100).gameObject.AddComponent<ImageDrageComponent>();
        // Each takes the pointer through its own image, side by side.
        handle.gameObject.AddComponent<Image>();
        image.gameObject.AddComponent<Image>();
        // The image is placed 200 to the right so the two objects don't overlap under the pointer.
        image.transform.localPosition = new Vector3(200f, 0f, 0f);
        RectTransform above = NewRect("Above", null, 10, 10, 150);

        // With no target list and no callbacks set, both drags change nothing, and the final check
        // proves they throw nothing.
        Drag(handle, above);
        Drag(image, above);
        Assert.Equal(0f, list.content.anchoredPosition.y);

        // With a target, the vertical-only list content moves by the 150 drag delta.
        handle.TargetScrollRect = list;
        Drag(handle, above);
        Assert.Equal(150f, list.content.anchoredPosition.y);
        List<string> phases = new List<string>();
        // The callbacks are expected in order: begin, then one drag with delta 150, then end.
        image.OnBeginDragImage = InData => phases.Add("begin");
        image.OnDragImage = InData => phases.Add("drag " + InData.delta.y);
        image.OnEndDragImage = InData => phases.Add("end");
        Drag(image, above);
        Assert.Equal(new[] { "begin", "drag 150", "end" }, phases);
        GameRun.AssertNoException();
    }

    [Fact]
    public void NestedCustomScrollRectAlsoScrollsTheOuterView()
    {
        GameRun.Launch();
        ScrollRect outer = NewRect("Outer", null, 400, 400).gameObject.AddComponent<ScrollRect>();
        outer.horizontal = false;
        outer.content = NewRect("Content", outer.transform, 400, 1000);
        CustomScrollRect inner = NewRect("Inner", outer.content, 400, 200).gameObject.AddComponent<CustomScrollRect>();
        inner.vertical = false;
        inner.content = NewRect("Row", inner.transform, 1000, 200);
        RectTransform item = NewRect("Item", inner.content, 100, 100);
        item.gameObject.AddComponent<Image>();
        RectTransform target = NewRect("Target", null, 10, 10);
        // The target is at (-300, 120), so the drag delta is -300 across and 120 up.
        target.localPosition = new Vector3(-300f, 120f, 0f);

        // The horizontal-only inner view takes the -300, and the vertical outer view takes the
        // 120.
        Drag(item, target);
        Assert.Equal(120f, outer.content.anchoredPosition.y);
        Assert.Equal(-300f, inner.content.anchoredPosition.x);

        // Without an enclosing view it scrolls alone.
        UnityEngine.Object.Destroy(outer.gameObject);
        CustomScrollRect alone = NewRect("Alone", null, 400, 200).gameObject.AddComponent<CustomScrollRect>();
        alone.vertical = false;
        alone.content = NewRect("Row", alone.transform, 1000, 200);
        NewRect("Item", alone.content, 100, 100).gameObject.AddComponent<Image>();
        // The same -300 drag moves this horizontal view on its own.
        Drag(alone.content.GetChild(0), target);
        Assert.Equal(-300f, alone.content.anchoredPosition.x);
        GameRun.AssertNoException();
    }

    [Fact]
    public void InvisibleAlphaImageButtonTakesTheClickAndItsAudioPlayerPlaysUnderTheSoundSwitch()
    {
        GameRun.Launch();
        AudioManager audio = MonoSingleton<AudioManager>.Instance;
        // Counts the playing sources under the "SoundAudioSource" child whose clip is btn_click.
        Func<int> clicks = () => audio.transform.Find("SoundAudioSource").GetComponents<AudioSource>()
            .Count(InSource => InSource.isPlaying && InSource.clip.name == "btn_click");
        GameObject area = NewRect("HitArea", null, 200, 200).gameObject;
        // The AlphaImage is a raycast target, so the area takes the click. The Button with
        // AudioPlayer then plays the click sound once.
        Assert.True(area.AddComponent<AlphaImage>().raycastTarget);
        area.AddComponent<Button>();
        area.AddComponent<AudioPlayer>();

        EngineHost.Click(area);
        Assert.Equal(1, clicks());
        // Sound off drops the pooled sources; a click then plays nothing.
        audio.SoundSwitch = false;
        EngineHost.Click(area);
        Assert.Equal(0, clicks());
        GameRun.AssertNoException();
    }

    [Fact]
    public void PromptTrailDestroysItselfOneSecondAfterStart()
    {
        GameRun.Launch();
        GameObject trail = ResourcesManager.Instance.LoadPrefab("Effect/PromptTrail", null, true);
        EngineHost.StepSeconds(0.9f);
        // Unity's == null is true for destroyed objects: the trail is alive at 0.9 s and gone at
        // 1.1 s.
        Assert.False(trail == null);
        EngineHost.StepSeconds(0.2f);
        Assert.True(trail == null);
    }

    [Fact]
    public void TimerTriggerCountsDownInTenthsCompletesOnceAndDiesWithItsOwner()
    {
        GameRun.Launch();
        List<float> left = new List<float>();
        int done = 0;
        // A 0.5 s timer with a completion callback and a per-tick callback receiving the time
        // left.
        new TimerTrigger(0.5f, () => done++, InLeft => left.Add(InLeft)).Run();
        EngineHost.StepSeconds(0.3f);
        Assert.Equal(0, done);
        // After 0.3 s, two or three tenth-second reports have arrived.
        Assert.InRange(left.Count, 2, 3);
        EngineHost.StepSeconds(0.5f);
        Assert.Equal(1, done);
        Assert.True(left.Last() <= 0f);
        // Consecutive reports differ by 0.1 (to 4 decimals), and the last is at or below zero.
        for (int i = 1; i < left.Count; i++) Assert.Equal(0.1f, left[i - 1] - left[i], 4);
        int reports = left.Count;
        EngineHost.StepSeconds(1f);
        // A further second adds no report, so the timer stops after completing.
        Assert.Equal(reports, left.Count);

        // Any MonoBehaviour can own the timer; destroying its object before 0.5 s stops both
        // callbacks and logs the message.
        MonoBehaviour owner = new GameObject("Owner").AddComponent<ImageDrageComponent>();
        int ownedDone = 0, ownedReports = 0;
        new TimerTrigger(0.5f, () => ownedDone++, InLeft => ownedReports++, owner).Run();
        UnityEngine.Object.Destroy(owner.gameObject);
        EngineHost.StepSeconds(1f);
        Assert.Equal(0, ownedDone);
        Assert.Equal(0, ownedReports);
        Assert.Contains("owner has been destroyed", GameRun.Log.ToString());
    }

    [Fact]
    public void CircularQueueGrowsWhenFullKeepingOrder()
    {
        // Capacity 4 filled with 1 to 4. Two dequeues leave 3 and 4; enqueuing 5 and 6 fills it
        // again, wrapping round, and 7 makes it grow to 8.
        CircularQueue<int> queue = new CircularQueue<int>(4);
        for (int i = 1; i <= 4; i++) queue.Enqueue(i);
        Assert.Equal(1, queue.Dequeue());
        Assert.Equal(2, queue.Dequeue());
        for (int i = 5; i <= 8; i++) queue.Enqueue(i);
        Assert.Equal(8, queue.Capacity);
        List<int> order = new List<int>();
        while (queue.Count > 0) order.Add(queue.Dequeue());
        Assert.Equal(new[] { 3, 4, 5, 6, 7, 8 }, order);
        // Dequeue on an empty int queue returns 0 instead of throwing.
        Assert.Equal(0, queue.Dequeue());
    }

    [Fact]
    public void FileUtilityListsFilesBeforeThoseOfSubfoldersDepthFirst()
    {
        string root = GameRun.NewDataFolder();
        // Files are written deepest first, so the expected order is not creation order: the root's
        // file, then sub's, then deep's.
        Directory.CreateDirectory(Path.Combine(root, "sub", "deep"));
        File.WriteAllText(Path.Combine(root, "sub", "deep", "c.txt"), "c");
        File.WriteAllText(Path.Combine(root, "sub", "b.txt"), "b");
        File.WriteAllText(Path.Combine(root, "a.txt"), "a");

        Assert.Equal(new[] { "a.txt", "b.txt", "c.txt" }, FileUtility.GetAllFileInfoFromTheDirectory(root).Select(InFile => InFile.Name));
        // A null DirectoryInfo gives null, while a path that does not exist throws.
        Assert.Null(FileUtility.GetAllFileInfoFromTheDirectory((DirectoryInfo)null));
        Assert.Throws<DirectoryNotFoundException>(() => FileUtility.GetAllFileInfoFromTheDirectory(Path.Combine(root, "none")));
    }
}
