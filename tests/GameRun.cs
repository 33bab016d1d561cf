using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using WordTown.Manager;
using WordTown.SceneController;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Starts the game as the host does: the scenes registered, scene 0 loaded, frames stepped. The game's log is
// kept so a test can read it.
internal static class GameRun
{
    public static StringWriter Log { get; private set; }

    public static string NewDataFolder()
    {
        string path = Path.Combine(Path.GetTempPath(), "wordtown-tests", Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(path);
        return path;
    }

    // A fresh engine on InDataFolder (a new folder when null), launched into the Login scene.
    public static string Launch(string InDataFolder = null)
    {
        string dataFolder = InDataFolder ?? NewDataFolder();
        Log = new StringWriter();
        Console.SetOut(Log);
        EngineHost.Reset();
        EngineHost.SetScreen(720, 1280);
        EngineHost.SetFolders(AppContext.BaseDirectory, dataFolder);
        EngineHost.RegisterScene((int)GameScene.Launch, "Launch", () => new GameObject("Launcher").AddComponent<Launcher>());
        EngineHost.RegisterScene((int)GameScene.Login, "Login", () => { });
        EngineHost.RegisterScene((int)GameScene.Game, "Game", () => new GameObject("GameScene").AddComponent<GameSceneController>());
        SceneManager.LoadScene((int)GameScene.Launch);
        EngineHost.StepSeconds(0.5f);
        return dataFolder;
    }

    // Quits the running game and starts it again on the same saved data.
    public static void Relaunch(string InDataFolder)
    {
        EngineHost.Quit();
        Launch(InDataFolder);
    }

    public static GameSceneController EnterGame()
    {
        GameManager.Instance.GotoScene(GameScene.Game);
        EngineHost.StepSeconds(3f);
        return UnityEngine.Object.FindObjectOfType<GameSceneController>();
    }

    public static void AssertNoException()
    {
        Assert.DoesNotContain("[Exception]", Log.ToString());
    }
}
