/*
 * Opens three SQLite databases (read-only configuration, writable player data, read-only word
 * lexicon), loads or creates the player record, and exposes key-value preferences stored as
 * PlayerPrefsData rows in the writable database. Init must run before any other member, because
 * every method goes through the database handles and the static Player that it sets. On first
 * launch Init builds the local tables and seeds default rows; later launches read the saved
 * player, prop and discount rows back. Configuration lookups can be cached in a pool, and CloseDb
 * releases all three handles.
 */
using System.Collections.Generic;
using Framework.Reflection.Sync;
using Framework.Reflection.SQLite3Helper;
using Framework.Tools;
using ThirdParty.Debug;
using WordTown.Data;
using WordTown.UI;
using WordTown.UIController;
using System;

namespace WordTown.Manager
{
	public class DataManager : Singleton<DataManager>
	{
		/// <summary>
		/// 存储静态数据的 Sqlite 管理器。
		/// </summary>
		public SQLite3Operate ConfigSQLite3Operate { get; private set; }

		/// <summary>
		/// 存储动态数据的 Sqlite 管理器。
		/// </summary>
		public SQLite3Operate LocalSQLite3Operate { get; private set; }

		/// <summary>
		/// 词库数据的 Sqlite 管理器。
		/// </summary>
		public SQLite3Operate LexiconSQLite3Operate { get; private set; }	

		/// <summary>
		/// 静态数据。
		/// </summary>
		private ConfigPool configPool;


		/// <summary>
		/// 动态数据。
		/// </summary>
		public static PlayerData Player { get; private set; }

		/// <summary>
		/// 真实的屏幕高度。
		/// </summary>
		/// <value>The height of the real screen.</value>
		public static int RealScreenHeight { get; private set; }

		/// <summary>
		/// 真实的屏幕宽度。
		/// </summary>
		public static int RealScreenWidth { get; private set; }

		#region 初始化

		/// <summary>
		/// Derives screen size, opens the databases, then loads or seeds player data; the pool and
		/// the guide check come last because GetBool already needs LocalSQLite3Operate.
		/// </summary>
		public void Init()
		{
			Log.Info("DataManager init.");

			// 获取真实屏幕高度
			float scale = (float)UnityEngine.Screen.width / ConfigData.ORIGINAL_SCREEN_WIDTH_I;

			// Height is derived from the width scale, not from Screen.height, so the design aspect
			// ratio is kept: if the device is twice the design width, scale is 2 and both stored
			// dimensions are twice the design size.
			RealScreenHeight = (int)(ConfigData.ORIGINAL_SCREEN_HEIGHT_I * scale);
			RealScreenWidth = (int)(ConfigData.ORIGINAL_SCREEN_WIDTH_I * scale);

			//脚本解析静态数据
			ConfigSQLite3Operate = SQLite3Factory.OpenToRead("Static.db");
			//脚本解析动态数据
			LocalSQLite3Operate = SQLite3Factory.OpenToWrite("Dynamic.db");
			//脚本解析词库数据
			LexiconSQLite3Operate = SQLite3Factory.OpenToRead("Lexicon.db");

			//判断是否建立表
			if (LocalSQLite3Operate.TableExists(nameof(PlayerData)))
			{
				// The player is always the row with id 0; its saved prop and discount rows are
				// attached as dictionaries.
				Player = LocalSQLite3Operate.SelectTbyId<PlayerData>(0);
				Player.InitPlayerData(this, LocalSQLite3Operate.SelectDictT<PropLocalData>(), 
					LocalSQLite3Operate.SelectDictT<DiscountLocalData>());
			}
			else
			{
				// No PlayerData table means a first launch, so a fresh player is built from fixed
				// starting values and empty dictionaries presized for 25 props and 15 discounts.
				Player = new PlayerData();
				Player.InitPlayerData(this, 40000, 1
									  , 0, new Dictionary<int, PropLocalData>(25)
										, new Dictionary<int, DiscountLocalData>(15));

				//建立 PlayerData 表。
				LocalSQLite3Operate.CreateTable<PlayerData>();
				// The player row must exist here, because UpdatePlayerData later calls UpdateT
				// rather than an insert.
				LocalSQLite3Operate.InsertT(Player);

				//建立 PropLocalData 表
				LocalSQLite3Operate.CreateTable<PropLocalData>();

				//建立 PlayerPrefsData 表。
				LocalSQLite3Operate.CreateTable<PlayerPrefsData>();
				// Seeds the first-play flag as true so that later reads find an existing row.
				LocalSQLite3Operate.InsertT(new PlayerPrefsData(PrefsKey.IS_FIRST_PLAY_S).SetBool(true));
				LocalSQLite3Operate.Insert("INSERT INTO PlayerPrefsData VALUES('WordLocalMapData',0, '')");
				LocalSQLite3Operate.Insert("INSERT INTO PlayerPrefsData VALUES('WordLocalLevelData',0, '')");
				// Stores the install time as text formatted with ConfigData.TIME_TYPE_S.
				LocalSQLite3Operate.InsertT(new PlayerPrefsData(PrefsKey.INSTALL_APK_TIME_S).SetString(DateTime.Now.ToString(ConfigData.TIME_TYPE_S)));
				//建立 LevelLocalData 表。
				LocalSQLite3Operate.CreateTable<LevelLocalData>();
				//建立 DiscountLocalData 表
				LocalSQLite3Operate.CreateTable<DiscountLocalData>();
			}

			configPool = new ConfigPool(100);

			// The default is true, so a missing key counts as the extra-word guide not yet shown.
			if (GetBool(PrefsKey.GUIDE_EXTRA_S, true))
			{
				ExtraGuide();
			}
		}

		/// <summary>
		/// Registers a one-shot handler that shows the extra-word guide the first time the player's
		/// ExtraWordCount changes.
		/// </summary>
		private void ExtraGuide()
		{
			Log.Info("Register extra word.");

			// Declared as null first so that the lambda can refer to itself when unregistering.
			SyncBase.DlgtPropertyChanged onExtraWordCountChanged = null;
			onExtraWordCountChanged = (InOldValue, InCurValue) =>
			{
				UnityEngine.Object.FindObjectOfType<UiGame>().SetExtraActive(true);
				// Unregistering inside the handler makes the guide appear only once per run.
				Player.UnRegisterPropertyChanged("ExtraWordCount", onExtraWordCountChanged);
				((UiGuideCommon)MonoSingleton<UiController>.Instance.OpenUI(UiName.UI_GUIDE_COMMON_S)).Init(20033, -1, null);

				// Persisting false stops the next Init from registering the handler again.
				SetBool(PrefsKey.GUIDE_EXTRA_S, false);
			};
			Player.RegisterPropertyChanged("ExtraWordCount", onExtraWordCountChanged);
		}

		#endregion

		#region 读写 PlayerPrefs

		/// <summary>
		/// 设置关键句键值为 InValue 的 int 值。
		/// </summary>
		public void SetInt(string InKey, int InValue)
		{
			// UpdateOrInsert lets a key be set whether or not its row exists yet.
			LocalSQLite3Operate.UpdateOrInsert(new PlayerPrefsData(InKey).SetInt(InValue));
		}

		/// <summary>
		/// 获取关键句键值为 InKey 的 int 值。
		/// </summary>
		public int GetInt(string InKey, int InDefaultValue = 0)
		{
			// The stored value is read only when a row for the key exists; otherwise the caller's
			// default is returned.
			return LocalSQLite3Operate.ValueExists<PlayerPrefsData>(InKey)
					? LocalSQLite3Operate.SelectTbyId<PlayerPrefsData>(InKey).GetInt() : InDefaultValue;
		}

		/// <summary>
		/// 累加
		/// </summary>
		public void AddInt(string InKey,int InDefaultValue=1)
        {
			// Reads the current value (0 when absent) and adds InDefaultValue: on a missing key,
			// AddInt(k) stores 1 and a second call stores 2.
			LocalSQLite3Operate.UpdateOrInsert(new PlayerPrefsData(InKey).SetInt(GetInt(InKey)+InDefaultValue));
        }

		/// <summary>
		/// 设置关键句键值为 InValue 的 string 值。
		/// </summary>
		public void SetString(string InKey, string InValue)
		{
			LocalSQLite3Operate.UpdateOrInsert(new PlayerPrefsData(InKey).SetString(InValue));
		}

		/// <summary>
		/// 获取关键句键值为 InKey 的 string 值。
		/// </summary>
		public string GetString(string InKey, string InDefaultValue = null)
		{
			// Existence is checked against the PrefsKey column before the row is read, so a
			// missing key returns InDefaultValue.
			return LocalSQLite3Operate.ValueExists(nameof(PlayerPrefsData), nameof(PlayerPrefsData.PrefsKey), InKey) 
					? LocalSQLite3Operate.SelectTbyId<PlayerPrefsData>(InKey).GetString() : InDefaultValue;
		}

		/// <summary>
		/// 设置关键句键值为 InValue 的 bool 值。
		/// </summary>
		public void SetBool(string InKey, bool InValue)
		{
			LocalSQLite3Operate.UpdateOrInsert(new PlayerPrefsData(InKey).SetBool(InValue));
		}

		/// <summary>
		/// 获取关键句键值为 InKey 的 bool 值。
		/// </summary>
		public bool GetBool(string InKey, bool InDefaultValue = false)
		{
			// Same lookup as GetInt; callers pass true as the default where a missing flag must
			// mean "not done yet".
			return LocalSQLite3Operate.ValueExists<PlayerPrefsData>(InKey)
					? LocalSQLite3Operate.SelectTbyId<PlayerPrefsData>(InKey).GetBool() : InDefaultValue;
		}

		#endregion



		/// <summary>
		/// 查询静态数据。(如果 <paramref name="InIsStoreToPool"/> 为真，则会将夺取的数据存放在数据池中。)
		/// </summary>
		public T SelectConfigById<T>(int InId, bool InIsStoreToPool = true) where T : SyncBase, new()
		{
			// Pooled path: a pool miss loads the row from the configuration database and caches it
			// under the same id.
			if (InIsStoreToPool)
			{
				T config = configPool.SelectConfigById<T>(InId);
				if (config == null)
				{
					//从数据库加载
					config = ConfigSQLite3Operate.SelectTbyId<T>(InId);
					configPool.InsertConfig(InId, config);
				}
				return config;
			}

			// Bypasses the pool, so each call reads the database again.
			return ConfigSQLite3Operate.SelectTbyId<T>(InId);
		}

		/// <summary>
		/// 根据条件获取数据。
		/// </summary>
		public T[] SelectConfigArrayT<T>(string[] InPropertyNames, string[] InOperators
									, object[] InExpectedValues, string[] InConnectOperators = null) 
																			where T : SyncBase, new()
		{
			return ConfigSQLite3Operate.SelectArrayT<T>(InPropertyNames, InOperators
											, InExpectedValues, InConnectOperators);
		}

		/// <summary>
		/// 通过 id 获取配置表中相应的描述。
		/// </summary>
		public string SelectDescribeById(int InId)
		{
			SQLite3TableDataTmp.DescribeConfigEN describeConfig = ConfigSQLite3Operate
						.SelectTbyId<SQLite3TableDataTmp.DescribeConfigEN>(InId);
			// A missing description row yields an empty string instead of null.
			return describeConfig == null ? string.Empty : describeConfig.Describe;
		}

		#region 动态数据更新操作

		/// <summary>
		/// 更新玩家数据。
		/// </summary>
		public void UpdatePlayerData()
		{
			// Writes the whole in-memory Player back to its existing row.
			LocalSQLite3Operate.UpdateT(Player);
		}

		/// <summary>
		/// 更新道具数据。
		/// </summary>
		public void UpdatePropData(IDictionary<int, PropLocalData> InPropData)
		{
			foreach (KeyValuePair<int, PropLocalData> kvp in InPropData)
			{
				// UpdateOrInsert adds props that have no row yet as well as updating existing
				// ones.
				LocalSQLite3Operate.UpdateOrInsert(kvp.Value);
			}
		}

		/// <summary>
		/// 跟新动态数据。
		/// </summary>
		public void UpdateDynamicData(IDictionary<int, DiscountLocalData> InSyncBases)
		{
			foreach (KeyValuePair<int, DiscountLocalData> kvp in InSyncBases)
			{
				LocalSQLite3Operate.UpdateOrInsert(kvp.Value);
			}
		}

		/// <summary>
		/// 更新关卡数据。
		/// </summary>
		public void UpdateRewardGold(int InLevelId, int InRewardGold)
		{
			// Builds the SQL text directly from the two integers: UpdateRewardGold(5, 120) runs
			// "UPDATE LevelLocalData SET RewardGold = 120 WHERE Level = 5".
			LocalSQLite3Operate.Update("UPDATE " + nameof(LevelLocalData) + " SET " 
				+ nameof(LevelLocalData.RewardGold) + " = " + InRewardGold + " WHERE " 
				+ nameof(LevelLocalData.Level) + " = " + InLevelId);
		}

		#endregion

		/// <summary>
		/// 关闭数据库。
		/// </summary>
		public void CloseDb()
		{
			// Called from GameManager.OnApplicationQuit; no database member may be used after
			// this.
			LocalSQLite3Operate.CloseDb();
			ConfigSQLite3Operate.CloseDb();
			LexiconSQLite3Operate.CloseDb();
		}
	}
}
