using UnityEngine;

namespace WordTown.Manager
{
    /// <summary>
    /// On the launch scene's object: starts the game, then goes to the Login scene.
    /// </summary>
    public class Launcher : MonoBehaviour
    {
        void Start()
        {
            GameManager.Instance.StartGame();

            // What the launch scene would hold besides this object, kept across scenes.
            GameObject appsflyerObj = new GameObject("AppsflyerManager");
            DontDestroyOnLoad(appsflyerObj);
            appsflyerObj.AddComponent<AppsflyerManager>();

            GameObject gmCommandObj = new GameObject("GmCommand");
            DontDestroyOnLoad(gmCommandObj);
            gmCommandObj.AddComponent<GmCommand>();

            GameManager.Instance.GotoScene(GameScene.Login);
        }
    }
}
