using System.Collections;
using System.Collections.Generic;
using Framework.Tools;
using ThirdParty.Debug;
using ThirdParty.Event;
using UnityEngine;
using UnityEngine.UI;
using WordTown.Core;
using WordTown.Data;
using WordTown.Manager;
using WordTown.ResourcesAPI;
using WordTown.UI;

namespace WordTown.SceneController
{
    /// <summary>
    /// The Game scene: builds the board and the game screen once, then lays out and starts each level.
    /// </summary>
    public class GameSceneController : MonoBehaviour
    {
        public LevelData Data { get; private set; }

        private GameController gameController;
        private UiGame uiGame;

        private void Start()
        {
            // The views sit under one canvas root laid out for the 720 x 1280 reference screen.
            GameObject canvas = new GameObject("Canvas");
            canvas.transform.SetParent(transform, false);
            CanvasScaler scaler = canvas.AddComponent<CanvasScaler>();
            scaler.referenceResolution = new Vector2(ConfigData.ORIGINAL_SCREEN_WIDTH_I, ConfigData.ORIGINAL_SCREEN_HEIGHT_I);
            ((RectTransform)canvas.transform).sizeDelta = scaler.referenceResolution;

            // The board first, so the game screen draws over it.
            gameController = LoadView("Game/Prefabs/GameController", canvas.transform).GetComponent<GameController>();
            uiGame = LoadView("Game/Prefabs/UiGame", canvas.transform).GetComponent<UiGame>();
            gameController.CustomStart();
            uiGame.CustomStart();
            StartLevel(false);
        }

        private void OnDestroy()
        {
            // UiController outlives the scene, so the screen's all-closed handler is dropped here.
            if (!ReferenceEquals(uiGame, null))
            {
                uiGame.UnRegisterAllUiClosedEvent();
            }
        }

        private static GameObject LoadView(string InPath, Transform InParent)
        {
            GameObject go = Singleton<ResourcesManager>.Instance.LoadPrefab(InPath, InParent, false);
            go.name = go.name.Replace("(Clone)", string.Empty);
            return go;
        }

        /// <summary>
        /// Lays out the level at PlayLevel. InReread loads it afresh from its bundle instead of the
        /// player's cached copy, whose map a shuffle may have cut down to the answers left.
        /// </summary>
        private void StartLevel(bool InReread)
        {
            int level = DataManager.Player.PlayLevel;
            Data = InReread ? new LevelData(DataManager.Player, level) : DataManager.Player.GetLevelDataByLevelId(level);
            Singleton<ResourcesManager>.Instance.UpdateTheme(Data.ChapterCfg.ThemeId);
            DataManager.Player.CurrentLevelBegin();

            // GameController.Init clears the answer listeners, so UiGame registers its own after it.
            gameController.Init(this, uiGame);
            // The screen shows the level's number in play order (LevelCfg.LevelId), not its config id.
            uiGame.Init(this, gameController, Data.LevelCfg.LevelId);
            uiGame.ResetSucceedAnimation();

            gameController.StartCoroutine(gameController.PlayStartAnim(false));
            uiGame.PlayStartAnim();
            EventDispatcher.DispatchEvent(EventKey.E_LevelBegin, level);
        }

        public void Succeed(int InContinueTime, List<string> InFoundExtraWords, int InMaxContinueTime, int InEliminateTime, int InExtraWordCount)
        {
            int level = Data.LevelId;
            Log.Info("Level " + level + " succeed: combo " + InContinueTime + ", max combo " + InMaxContinueTime
                     + ", tries " + InEliminateTime + ", extra words " + InExtraWordCount);
            uiGame.GameSucceed();
            // Moves PlayLevel on to the next level, and CurrentLevel with it past the highest.
            DataManager.Player.CurrentLevelFinished();
            EventDispatcher.DispatchEvent(EventKey.E_LevelSuccess, level);
            StartCoroutine(NextLevelTask(uiGame.GetComponent<Animation>().clip.length));
        }

        private IEnumerator NextLevelTask(float InWaitTime)
        {
            yield return new WaitForSeconds(InWaitTime);
            StartLevel(false);
        }

        /// <summary>
        /// Lays the level being played out again from the start.
        /// </summary>
        public void RestartLevel()
        {
            StopAllCoroutines();
            gameController.StopAllCoroutines();
            StartLevel(true);
        }
    }
}
