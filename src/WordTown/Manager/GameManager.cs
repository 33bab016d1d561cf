/*
 * Boots the game and tracks scene changes. StartGame fixes portrait screen settings, records the
 * starting scene, starts a server-time request and initializes the managers in order, with
 * DataManager ahead of anything that reads preferences. Every scene switch updates PrevScene and
 * CurScene, then raises onGameSceneChanged. StartGame registers two handlers: one creates the UI
 * controller on the first switch to a scene index above zero and then removes itself, while the
 * other chooses background music and, on Login, decides whether to show the daily reward.
 * ServerTime extrapolates from the fetched server timestamp, or from the local clock when the
 * request fails.
 */
using System;
using System.Collections;
using DG.Tweening;
using Framework.Audio;
using Framework.Tools;
using LitJson;
using ThirdParty;
using ThirdParty.Debug;
using ThirdParty.FbAPI;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
using WordTown.ResourcesAPI;
using WordTown.Sdk;
using WordTown.UIController;

namespace WordTown.Manager
{
	public class GameManager : MonoSingleton<GameManager>
	{
		public const string ServerTimeURL = "http://game.online.valvilio.example/api/wordMania/checkCurTime";

		/// <summary>
		/// The Unix epoch; server ticks are counted in seconds from here.
		/// </summary>
		public static DateTime Zero = new DateTime(1970, 1, 1, 0, 0, 0);
		/// <summary>
		/// Stays MinValue until InitServerTime finishes, so an early ServerTime read returns
		/// MinValue plus the time since startup.
		/// </summary>
		private DateTime serverTime = DateTime.MinValue;

		public bool IsGamePlaying { get; private set; }

		public delegate void OnGameSceneChanged(GameScene InPrevScene, GameScene InCurScene);

		/// <summary>
		/// 游戏场景变更时的事件。
		/// </summary>
		private OnGameSceneChanged onGameSceneChanged;

		/// <summary>
		/// 上一个场景。
		/// </summary>
		public GameScene PrevScene { get; private set; }

		/// <summary>
		/// 当前场景。
		/// </summary>
		public GameScene CurScene { get; private set; }

		/// <summary>
		/// 真实的屏幕宽度。
		/// </summary>
		public static int RealScreenWidth { get; private set; }

		/// <summary>
		/// 真实的屏幕高度.
		/// </summary>
		public static int RealScreenHeight { get; private set; }

		#region Unity 回调

		public void StartGame()
		{
			// These are raw pixel sizes, unlike DataManager's values derived from the design
			// width.
			RealScreenHeight = Screen.height;
			RealScreenWidth = Screen.width;

			// Locks the game to portrait, while still allowing rotation between the two portrait
			// orientations.
			Screen.orientation = ScreenOrientation.Portrait;
			Screen.autorotateToPortrait = true;
			Screen.autorotateToPortraitUpsideDown = true;
			Screen.autorotateToLandscapeLeft = false;
			Screen.autorotateToLandscapeRight = false;

			Application.targetFrameRate = 30;

			PrevScene = GameScene.Invalid;
			// GameScene values are taken to match build indices, which LoadNextScene and
			// GotoNextScene also rely on when they add 1.
			CurScene = (GameScene)SceneManager.GetActiveScene().buildIndex;

			IsGamePlaying = true;

			// The coroutine runs alongside the initialization below, so ServerTime is not settled
			// when StartGame returns.
			StartCoroutine(InitServerTime());

			//SDK
			MonoSingleton<CALBETECSdkManager>.Instance.Init();
			//数据管理
			Singleton<DataManager>.Instance.Init();
			//资源管理
			Singleton<ResourcesManager>.Instance.Init(10);
			//音乐管理
			MonoSingleton<AudioManager>.Instance.Init();
			//广告管理
			MonoSingleton<ADManager>.Instance.Init();
			//支付管理
			Singleton<IAPManager>.Instance.Init();
			//成就管理器
			Singleton<AchievementData>.Instance.Init();
			MonoSingleton<ShopManager>.Instance.Init();
			DOTween.SetTweensCapacity(500, 50);
            UserType.instance.Init();
			FbManager.Instance.InitFb(this);

            NativeBridge.Init();
			// Declared as null first so that the lambda can unregister itself.
			GameManager.OnGameSceneChanged onFirstSceneChanged = null;
			onFirstSceneChanged = (InPrevScene, InCurScene) =>
			{
				// Waits for any scene past build index 0, so the UiController prefab is created
				// only once that scene is reached.
				if (InCurScene > 0)
				{
					GameObject uiControllerObject = Instantiate(
						Singleton<ResourcesManager>.Instance.Load<GameObject>("UI/UiController/UiController"));
					uiControllerObject.name = "UiController";

					// Removing the handler keeps later scene switches from creating a second
					// UiController.
					UnRegisterGameSceneChanged(onFirstSceneChanged);
				}
			};
			RegisterGameSceneChanged(onFirstSceneChanged);
			GameManager.OnGameSceneChanged onEverySceneChanged = (InPrevScene, InCurScene) =>
			{
				// Game scenes get the game track and every other scene the main track.
				if (InCurScene == GameScene.Game)
				{
					MonoSingleton<AudioManager>.Instance.PlayMusic(MusicName.game_bgm);
				}
				else
				{
					MonoSingleton<AudioManager>.Instance.PlayMusic(MusicName.main_bgm);
				}
                if(InCurScene == GameScene.Login)
                {
                    
                    string lastSignTime = Singleton<DataManager>.Instance.GetString("LastSignTime");
                    DateTime lastSignDate;
                    // A player who has never signed gets the gift flag cleared, and the default
                    // DateTime also makes the day check below true.
                    if (string.IsNullOrEmpty(lastSignTime))
                    {
                        lastSignDate = new DateTime();
                        Singleton<DataManager>.Instance.SetInt("GiftIsGet", 0);
                    }
                    else
                    {
                        lastSignDate = Convert.ToDateTime(lastSignTime);

                    }
                    // A sign on any earlier calendar day resets the gift.
                    if ((DateTime.Today - lastSignDate.Date).Days >= 1)
                    {
                        Singleton<DataManager>.Instance.SetInt("GiftIsGet", 0);
                    }
                    // The daily reward opens only after the daily-reward guide has been finished
                    // (a missing flag defaults to true) and only while today's gift is unclaimed.
                    if (Singleton<DataManager>.Instance.GetBool(PrefsKey.GUIDE_DAILY_REWARD_S, true) == false && Singleton<DataManager>.Instance.GetInt("GiftIsGet") == 0)
                        MonoSingleton<UiController>.Instance.OpenUI(UiName.UI_DailyReward);
                }
				
            };
			RegisterGameSceneChanged(onEverySceneChanged);
			//开始游戏初始场景名
			Log.Info("[Scene]    GameManager start with " + CurScene);
		}

		#endregion

		/// <summary>
		/// 注册游戏场景改变时的事件处理函数。
		/// </summary>
		public void RegisterGameSceneChanged(OnGameSceneChanged InOnGameSceneChanged)
		{
			onGameSceneChanged += InOnGameSceneChanged;
		}

		/// <summary>
		/// 用于卸载游戏场景改变时的事件处理函数。
		/// </summary>
		public void UnRegisterGameSceneChanged(OnGameSceneChanged InOnGameSceneChanged)
		{
			onGameSceneChanged -= InOnGameSceneChanged;
		}

		/// <summary>
		///  异步加载并切换场景。
		/// </summary>
		public AsyncOperation LoadScene(GameScene InGameScene)
		{
			// Loads additively with activation held back; the caller must set allowSceneActivation
			// to true, and the scene state and event change only in completed.
			AsyncOperation loadingSceneAsync = SceneManager.LoadSceneAsync((int)InGameScene, LoadSceneMode.Additive);
			loadingSceneAsync.allowSceneActivation = false;

			loadingSceneAsync.completed += (InOperation) =>
			{
				PrevScene = CurScene;
				CurScene = InGameScene;

				Log.Info("[Scene]    Switch " + PrevScene + " to " + CurScene);
				if (onGameSceneChanged != null) onGameSceneChanged(PrevScene, CurScene);
			};

			return loadingSceneAsync;
		}

		/// <summary>
		/// 异步加载并切换至下一个场景。
		/// </summary>
		public AsyncOperation LoadNextScene()
		{
			// The next scene is CurScene's build index plus 1.
			AsyncOperation loadingSceneAsync = SceneManager.LoadSceneAsync((int)CurScene + 1
																			, LoadSceneMode.Additive);
			loadingSceneAsync.allowSceneActivation = false;

			loadingSceneAsync.completed += (InOperation) =>
			{
				PrevScene = CurScene;
				CurScene = CurScene + 1;

				Log.Info("[Scene]    Switch " + PrevScene + " to " + CurScene);
				if (onGameSceneChanged != null) onGameSceneChanged(PrevScene, CurScene);
			};

			return loadingSceneAsync;
		}

		/// <summary>
		/// 切换场景至下一个场景。
		/// </summary>
		public void GotoNextScene()
		{
			// Synchronous switch: the state is updated before the load, and handlers run right
			// after LoadScene is called.
			PrevScene = CurScene;
			CurScene = CurScene + 1;

			SceneManager.LoadScene((int)CurScene);

			if (onGameSceneChanged != null) onGameSceneChanged(PrevScene, CurScene);

			Log.Info("[Scene]    Go from " + PrevScene + " to " + CurScene);
		}

		/// <summary>
		/// 切换场景至目标场景。
		/// </summary>
		public void GotoScene(GameScene InScene)
		{
			PrevScene = CurScene;
			CurScene = InScene;

			SceneManager.LoadScene((int)InScene);
			if (onGameSceneChanged != null) onGameSceneChanged(PrevScene, CurScene);

			Log.Info("[Scene]    Go from " + PrevScene + " to " + CurScene);
		}

		/// <summary>
		/// 游戏退出。
		/// </summary>
		public void OnApplicationQuit()
		{
			// Closes all three databases when the application exits.
			Singleton<DataManager>.Instance.CloseDb();
		}

        /// <summary>
        /// Current time according to the server: if the tick was stored at realtime 10 s and this
        /// is read at 70 s, the result is serverTime plus 60 s.
        /// </summary>
        public DateTime ServerTime
        {
            get { 
            // The server's (or local) time plus the real time since it was read.
            float dt = Time.realtimeSinceStartup - lastTime;
            return serverTime.AddSeconds(dt);
            }
        }
        private float lastTime = 0f;

        IEnumerator InitServerTime()
        {
            using (UnityWebRequest www = UnityWebRequest.Get(ServerTimeURL))
            {
                yield return www.SendWebRequest();
                // On a network error the local clock becomes the base, so ServerTime still moves
                // forward.
                if (www.error != null)
                {
                    Debug.Log(www.error);
                    serverTime = DateTime.Now;
                    lastTime = Time.realtimeSinceStartup;
                }
                else if (www.responseCode == 200)
                {
                    JsonData jsonData = JsonMapper.ToObject(www.downloadHandler.text);
                    // Expects JSON whose data.time field holds whole seconds since the epoch.
                    SetServerTick(int.Parse(jsonData["data"]["time"].ToString()));
                }

            }
        }

        void SetServerTick(int tick)
        {
            // lastTime marks when the tick was taken, so that ServerTime can add the real time
            // elapsed since then.
            this.serverTime = GameManager.Zero.AddSeconds(tick);
            lastTime = Time.realtimeSinceStartup;
        }
    }
}
