/*
 * Runs the game without a window, driven by a text script on standard input. Main registers a
 * factory for each scene, loads the launch scene and steps one frame, then reads commands one line
 * at a time. Most commands act on an object found by its instance id and then advance one 1/30 s
 * frame. "wait" advances time itself, and unknown commands advance nothing. "quit" and the end of
 * input both end with EngineHost.Quit.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Threading;
using Framework.Tools;
using UnityEngine;
using UnityEngine.UI;
using WordTown.Manager;
using WordTown.SceneController;
using WordTown.UIController;

// The start: plays Unity's part for the game. It sets the screen and the folders, registers what each scene
// holds, loads scene 0, then steps frames and reads one command a line from standard input.
public static class Program
{
    private const float FrameTime = 1f / 30f;

    public static void Main(string[] InArgs)
    {
        // A first argument replaces the data folder; without one it is PersistentData beside the
        // executable.
        string dataPath = InArgs.Length > 0 ? InArgs[0] : Path.Combine(AppContext.BaseDirectory, "PersistentData");
        EngineHost.SetScreen(720, 1280);
        EngineHost.SetFolders(AppContext.BaseDirectory, dataPath);
        EngineHost.RegisterScene((int)GameScene.Launch, "Launch", () => new GameObject("Launcher").AddComponent<Launcher>());
        EngineHost.RegisterScene((int)GameScene.Login, "Login", () => { });
        EngineHost.RegisterScene((int)GameScene.Game, "Game", () => new GameObject("GameScene").AddComponent<GameSceneController>());
        UnityEngine.SceneManagement.SceneManager.LoadScene((int)GameScene.Launch);
        EngineHost.Step(FrameTime);

        string line;
        while ((line = Console.ReadLine()) != null)
        {
            // Splits into at most two words: the command and the rest of the line. For example,
            // "type 2 hi there" gives "type" and "2 hi there". A blank line gives no words and is
            // skipped without an echo.
            string[] words = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
            {
                continue;
            }
            string arg = words.Length > 1 ? words[1] : "";
            Console.WriteLine("> " + line.Trim());
            switch (words[0])
            {
                // Cases that use continue skip the single frame step at the bottom of the loop;
                // cases that use break run it.
                case "wait": Wait(float.Parse(arg)); continue;
                // With no id, prints every root and then the GUI labels; with an id, prints only
                // that object's subtree.
                case "screen": PrintObjects(arg.Length > 0 ? EngineHost.FindById(int.Parse(arg)) : null); break;
                case "down": EngineHost.PointerDown(EngineHost.FindById(int.Parse(arg))); break;
                case "enter": EngineHost.PointerEnter(EngineHost.FindById(int.Parse(arg))); break;
                case "up": EngineHost.PointerUp(); break;
                case "click": EngineHost.Click(EngineHost.FindById(int.Parse(arg))); break;
                case "touches":
                    // The touches last one frame.
                    EngineHost.SetTouchCount(int.Parse(arg));
                    EngineHost.Step(FrameTime);
                    EngineHost.SetTouchCount(0);
                    break;
                case "gui":
                    string[] gui = arg.Split(' ');
                    // Button numbers are typed starting at 1: "gui OK 2" presses index 1 of "OK",
                    // and "gui OK" presses index 0.
                    EngineHost.GuiButton(gui[0], gui.Length > 1 ? int.Parse(gui[1]) - 1 : 0);
                    break;
                case "type":
                    string[] typed = arg.Split(' ', 2);
                    // "type 1 abc" types "abc" into field 0; with no text, it types an empty
                    // string.
                    EngineHost.GuiType(int.Parse(typed[0]) - 1, typed.Length > 1 ? typed[1] : "");
                    break;
                case "pause": EngineHost.Pause(true); break;
                case "resume": EngineHost.Pause(false); break;
                case "open": MonoSingleton<UiController>.Instance.OpenUI(arg); break;
                case "close": MonoSingleton<UiController>.Instance.CloseUI(arg, true); break;
                case "goto": GameManager.Instance.GotoScene((GameScene)Enum.Parse(typeof(GameScene), arg)); break;
                // Returns at once, so no frame is stepped and the Quit after the loop does not
                // run.
                case "quit": EngineHost.Quit(); return;
                default: Console.WriteLine("unknown command: " + words[0]); continue;
            }
            EngineHost.Step(FrameTime);
        }
        EngineHost.Quit();
    }

    // Steps 30 frames a second of wall time, so the game's clock (DateTime.Now) agrees with game time.
    private static void Wait(float InSeconds)
    {
        Stopwatch watch = Stopwatch.StartNew();
        // The small tolerance keeps the last frame when float error pushes frame * FrameTime just
        // past the target. "wait 0.1" steps 3 frames; "wait 0" steps none.
        for (int frame = 1; frame * FrameTime <= InSeconds + 0.0001f; frame++)
        {
            EngineHost.Step(FrameTime);
            // Milliseconds that simulated time is ahead of wall time. When the steps run slower
            // than real time this is negative and there is no sleep, so nothing waits to catch up.
            int ahead = (int)(frame * FrameTime * 1000 - watch.ElapsedMilliseconds);
            if (ahead > 0)
            {
                Thread.Sleep(ahead);
            }
        }
    }

    private static void PrintObjects(GameObject InRoot)
    {
        if (InRoot != null)
        {
            PrintObject(InRoot.transform, 0);
            return;
        }
        foreach (GameObject root in EngineHost.Roots)
        {
            PrintObject(root.transform, 0);
        }
        if (EngineHost.GuiLabels.Count > 0)
        {
            Console.WriteLine("GUI: " + string.Join(" ", EngineHost.GuiLabels));
        }
    }

    // One line an active object: id, name, its texts, fill amount and position.
    private static void PrintObject(Transform InTransform, int InDepth)
    {
        GameObject go = InTransform.gameObject;
        // An inactive object hides its whole subtree, because its children are never visited.
        if (!go.activeSelf)
        {
            return;
        }
        StringBuilder text = new StringBuilder();
        text.Append(' ', InDepth * 2).Append('#').Append(go.GetInstanceID()).Append(' ').Append(go.name);
        Text label = go.GetComponent<Text>();
        if (label != null && !string.IsNullOrEmpty(label.text))
        {
            text.Append(" \"").Append(label.text.Replace("\n", "\\n")).Append('"');
        }
        Image image = go.GetComponent<Image>();
        // Only a partly filled image prints its fill amount; a fill of 1 adds nothing.
        if (image != null && image.fillAmount < 1f)
        {
            text.Append(" fill=").Append(image.fillAmount.ToString("0.00"));
        }
        Vector3 pos = InTransform.position;
        text.Append(" (").Append(Mathf.RoundToInt(pos.x)).Append(',').Append(Mathf.RoundToInt(pos.y)).Append(')');
        Console.WriteLine(text.ToString());
        for (int i = 0; i < InTransform.childCount; i++)
        {
            PrintObject(InTransform.GetChild(i), InDepth + 1);
        }
    }
}
