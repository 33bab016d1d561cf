/*
 * Holds the player's synced progress (current level, extra reward id, extra word count and extra
 * words), along with prop counts and discount data handed in by a DataManager. InitPlayerData must
 * run before the other members are used, because DataMgr and both dictionaries are set only there.
 * Gold is the prop with id ConfigData.GOLD_ID, so balance, credit and debit all go through
 * GetPropCount, AddProp and UseProp, which write the whole prop dictionary back through
 * DataMgr.UpdatePropData. One LevelData is cached at a time, and finishing a level advances
 * PlayLevel and, past CurrentLevel, syncs the new CurrentLevel.
 */
#region Using

using System.Collections.Generic;
using Framework.Audio;
using Framework.Reflection.Sync;
using Framework.Tools;
using SQLite3TableDataTmp;
using WordTown.Core;
using WordTown.Manager;
using WordTown.UI;
using WordTown.UIController;
using ThirdParty.Debug;
using ThirdParty.FbAPI;

#endregion

namespace WordTown.Data
{
	public class PlayerData : SyncBase
	{
		public PlayerData ()
		{
			Id              = 0;
			// Assigned here because the field is readonly; CurrentLevelBegin reinitialises it at
			// each level start.
			levelStartRecordData = new RecordData ();
		}

		/// <summary>
		/// Keyed by prop id. This is the same dictionary object the caller passed to
		/// InitPlayerData, so changes made here are visible to that caller.
		/// </summary>
		private Dictionary<int, PropLocalData> propDataDict;

		private Dictionary<int, DiscountLocalData> dynamicDataDict;

		[Sync (0)]
		public int Id { get; private set; }

		[Sync (1)]
		public int CurrentLevel { get; private set; }

		[Sync (2)]
		public int ExtraRewardId { get; private set; }

		[Sync (3)]
		public int ExtraWordCount { get; private set; }

		[Sync (4)]
		public string ExtraWord { get; private set; }

		/// <summary>
		/// Cache of the most recently requested level, returned as-is by GetCurrentLevel.
		/// </summary>
		private LevelData currentLevelData;

		/// <summary>
		/// 当前选择的关卡数
		/// </summary>
		public int PlayLevel;

		public DataManager DataMgr { get; private set; }

		public LevelData GetLevelDataByLevelId (int InId)
		{
			// A new LevelData, which reloads configs and the map, is built only when nothing is
			// cached or the id differs; the same id only refreshes the saved state through
			// UpdateLevel.
			if (currentLevelData == null)
			{
				currentLevelData = new LevelData (this, InId);
			}
			else if (currentLevelData.LevelId != InId)
			{
				currentLevelData = new LevelData (this, InId);
			}
			else
			{
				currentLevelData.UpdateLevel ();
			}

			return currentLevelData;
		}

		public LevelData GetCurrentLevel ()
		{
			// Null until GetLevelDataByLevelId has been called.
			return currentLevelData;
		}

		public void InitPlayerData (DataManager InDataMgr, Dictionary<int, PropLocalData> InPropDataDict, Dictionary<int, DiscountLocalData> InDynamicDataDict)
		{
			DataMgr         = InDataMgr;
			// PlayLevel starts from whatever CurrentLevel holds at this point.
			PlayLevel       = CurrentLevel;

			propDataDict    = InPropDataDict;
			dynamicDataDict = InDynamicDataDict;
		}

		public void InitPlayerData (DataManager InDataMgr, int InLevel, int InExtraRewardId, int InExtraWordCount, Dictionary<int, PropLocalData> InPropDataDict, Dictionary<int, DiscountLocalData> InDynamicDataDict)
		{
			DataMgr          = InDataMgr;
			CurrentLevel     = InLevel;
			PlayLevel        = InLevel;
			ExtraRewardId    = InExtraRewardId;
			ExtraWordCount   = InExtraWordCount;

			propDataDict     = InPropDataDict;
			dynamicDataDict  = InDynamicDataDict;
		}

		/// <summary>
		/// 查询钱数。
		/// </summary>
		public int GetBalance ()
		{
			return GetPropCount (ConfigData.GOLD_ID);
		}

		/// <summary>
		/// 充值。
		/// </summary>
		public void CreditBalance (int InValue, PropFrom InPropFrom)
		{
			AddProp (ConfigData.GOLD_ID, InValue, InPropFrom);
		}

		/// <summary>
		/// 预支付扣费。
		/// </summary>
		public bool DebitBalance (int InValue)
		{
			// Gold is an ordinary prop, so a failed debit changes nothing. The first failure opens
			// a guide window whose callback opens the shop, and later failures open the shop
			// directly.
			bool isSuc = UseProp (ConfigData.GOLD_ID, InValue);

			if (isSuc)
			{
				FbManager.Instance.SpentCredits ();
			}
			else
			{
				//记录走出第一笔金币不够
				if (DataMgr.GetBool (PrefsKey.GUIDE_GOLD_NOT_ENOUGH_S, true))
				{
					UiGuideCommon guideWindow = MonoSingleton<UiController>.Instance.OpenUI (UiName.UI_GUIDE_COMMON_S) as UiGuideCommon;
					guideWindow.Init (20035, -1, () =>
					{
						MonoSingleton<UiController>.Instance.OpenUI (UiName.UI_SHOP_S);
					});
					DataMgr.SetBool (PrefsKey.GUIDE_GOLD_NOT_ENOUGH_S, false);
				}
				else
				{
					MonoSingleton<UiController>.Instance.OpenUI (UiName.UI_SHOP_S);
				}

				//财务分析
				LevelData.AnalyzeData.NoMoney ();
			}

			return isSuc;
		}

		/// <summary>
		/// 获取道具数量
		/// </summary>
		public int GetPropCount (int InPropId)
		{
			// A prop with no entry counts as 0.
			return propDataDict.TryGetValue (InPropId, out var propSync) ? propSync.Count : 0;
		}

		/// <summary>
		/// 监听道具数量变化
		/// </summary>
		public void RegisterPropCountChanged (int InPropId, DlgtPropertyChanged InPropertyChangedFunc)
		{
			// A zero-count entry is created so a listener can attach before the player owns the
			// prop; this entry is not persisted here.
			if (!propDataDict.TryGetValue (InPropId, out var propSync))
			{
				propSync = new PropLocalData (InPropId, 0);
				propDataDict.Add (InPropId, propSync);
			}
			propSync.RegisterPropertyChanged (nameof (PropLocalData.Count), InPropertyChangedFunc);
		}

		/// <summary>
		/// 卸载道具数量监听
		/// </summary>
		public void UnRegisterPropCountChanged (int InPropId, DlgtPropertyChanged InPropertyChangedFunc)
		{
			if (propDataDict.TryGetValue (InPropId, out var propSync))
			{
				propSync.UnRegisterPropertyChanged (nameof (PropLocalData.Count), InPropertyChangedFunc);
			}
		}

		/// <summary>
		/// 获得道具
		/// </summary>
		public void AddProp (int InPropId, int InAddValue, PropFrom InPropFrom)
		{
			// Analytics and the sound fire before the count changes.
			FbManager.Instance.OnGetProp (InPropId, InAddValue, InPropFrom.ToString ());
			
			BQAnalyReport.PutGetProp (InPropId, InAddValue, InPropFrom);
			
			MonoSingleton<AudioManager>.Instance.PlaySound (AudioName.get_prop);

			if (propDataDict.TryGetValue (InPropId, out var propSync))
			{
				// An existing entry gets its new count through OnSyncOne with
				// PropLocalDataEnum.Count.
				propSync.OnSyncOne ((int)PropLocalDataEnum.Count, propSync.Count + InAddValue);
				propDataDict [InPropId] = propSync;
			}
			else
			{
				propSync = new PropLocalData (InPropId, InAddValue);
				propDataDict.Add (InPropId, propSync);
				// A new entry raises its change by hand, from 0 to InAddValue.
				propSync.OnPropertyChanged (nameof (PropLocalData.Count), 0, InAddValue);
			}

			DataMgr.UpdatePropData (propDataDict);
		}

		/// <summary>
		/// 使用道具
		/// </summary>
		public bool UseProp (int InPropId, int InUseValue = 1)
		{
			// Fails without any change when the prop is missing or short; for example, a count of
			// 3 with a use of 5 returns false, while a use of exactly 3 succeeds and leaves 0.
			if (propDataDict.TryGetValue (InPropId, out var propSync) && propSync.Count >= InUseValue)
			{
				propSync.OnSyncOne ((int)PropLocalDataEnum.Count, propSync.Count - InUseValue);
				DataMgr.UpdatePropData (propDataDict);
				FbManager.Instance.OnUseProp (InPropId, InUseValue);
				
				BQAnalyReport.PutUseProp (InPropId, InUseValue);
				
				return true;
			}

			return false;
		}

		/// <summary>
		/// 直接购买道具
		/// </summary>
		/// <returns> </returns>
		public bool BuyPropAndUse (int InPropId, int InPrice = -1)
		{
			// A price of -1 means the configured price is used. Only gold is debited here; no prop
			// count changes.
			if (InPrice == -1)
			{
				PropConfig propConfig = DataMgr.SelectConfigById<PropConfig> (InPropId, true);
				if (DebitBalance (propConfig.Price))
				{
					return true;
				}
			}
			else
			{
				if (DebitBalance (InPrice))
				{
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// 本地购买多个。
		/// </summary>
		public void BuyProp (int InPropId, System.Action <bool> InBuyCallback, int InCount = 1, int InPrice = -1)
		{
			if (InPrice == -1)
			{
				PropConfig propConfig = DataMgr.SelectConfigById<PropConfig> (InPropId, true);
				// The total cost is the count times the price; for example, 3 at 50 debits 150
				// gold and then adds 3 props from PropFrom.Item. When the debit fails, the
				// callback gets false after DebitBalance has already opened its guide or shop UI.
				if (DebitBalance (InCount * propConfig.Price))
				{
					AddProp (InPropId, InCount, PropFrom.Item);
					InBuyCallback (true);
					return;
				}
			}
			else
			{
				if (DebitBalance (InCount * InPrice))
				{
					AddProp (InPropId, InCount, PropFrom.Item);
					InBuyCallback (true);
					return;
				}
			}

			InBuyCallback (false);
		}

		/// <summary>
		/// 获取动态数据。
		/// </summary>
		public DiscountLocalData GetDiscountData (int InId)
		{
			// Null when there is no entry for the id.
			return dynamicDataDict.TryGetValue (InId, out var dynamicData) ? dynamicData : null;
		}

		/// <summary>
		/// 设置动态数据。
		/// </summary>
		public void SetDynamicData (int InId, DiscountLocalData InDiscountData)
		{
			if (dynamicDataDict.ContainsKey (InId))
			{
				dynamicDataDict[InId] = InDiscountData;
			}
			else
			{
				// Adds or replaces the entry, then hands the whole dictionary to DataMgr for
				// saving.
				dynamicDataDict.Add (InId, InDiscountData);
			}
			DataMgr.UpdateDynamicData (dynamicDataDict);
		}

		/*-----------硬币统计分析开始------------*/
		private readonly RecordData levelStartRecordData;

		/// <summary>
		/// 开始游戏。
		/// </summary>
		public void CurrentLevelBegin ()
		{
			levelStartRecordData.Init ();
		}

		/// <summary>
		/// 完成游戏。
		/// </summary>
		public void CurrentLevelFinished ()
		{
			// PlayLevel always advances, but CurrentLevel moves only past the furthest level. With
			// CurrentLevel 5, finishing level 5 makes PlayLevel 6 and syncs CurrentLevel to 6,
			// while replaying level 2 only makes PlayLevel 3.
			PlayLevel++;
			
			if (PlayLevel > CurrentLevel)
			{
				RecordData tempData = new RecordData ();
				tempData.GetDifferenceValue (levelStartRecordData);
				OnSyncOne ((int)PlayerDataEnum.CurrentLevel, PlayLevel);
			}
		}
		/*-----------硬币统计分析结束------------*/

		/// <summary>
		/// 数据有所改动的回调
		/// </summary>
		public override void OnSyncOne (int InIndex, object InValue)
		{
			// Every synced change is also saved through DataMgr, so DataMgr must be set before any
			// OnSyncOne call.
			base.OnSyncOne (InIndex, InValue);
			DataMgr.UpdatePlayerData ();
		}

		/// <summary>
		/// 添加额外奖励的单词组
		/// </summary>
		public void AddExtraWord (string InExtraWord)
		{
			// Words are joined with '|'; "cat" followed by "dog" gives "cat|dog". The property is
			// set directly rather than through OnSyncOne, so it is saved explicitly below.
			if (string.IsNullOrEmpty (ExtraWord))
			{
				ExtraWord = InExtraWord;
			}
			else
			{
				ExtraWord = ExtraWord + "|" + InExtraWord;
			}
			
			DataMgr.UpdatePlayerData ();
		}

		/// <summary>
		/// 清理额外奖励的单词组
		/// </summary>
		public void ClearExtraWord ()
		{
			ExtraWord = string.Empty;
			DataMgr.UpdatePlayerData ();
		}

		/// <summary>
		/// 获取额外奖励的单词
		/// </summary>
		public string[] GetExtraWord ()
		{
			// Returns null, not an empty array, when no words are stored.
			return string.IsNullOrEmpty (ExtraWord) ? null : ExtraWord.Split ('|');
		}

		/// <summary>
		/// 转成string表达
		/// </summary>
		public override string ToString ()
		{
			return "CurLevel = " + CurrentLevel +
			       ", Extra word = " + ExtraWordCount + ", Select level = " + PlayLevel;
		}
	}
}
