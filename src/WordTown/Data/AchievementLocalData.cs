/*
 * Keeps a player's achievement progress in two dictionaries keyed by achievement Id: daily
 * entries, flagged Repeatable, and normal ones. InitByNewData or InitByRecordData must run first,
 * since they set the DataManager used for writes and create the dictionaries the getters read. New
 * data draws two random daily entries and one entry per matching normal config, inserting each
 * item into the local store. Recorded data is split back by its Repeatable flag, and the daily set
 * is replaced when RecordTime is an earlier day.
 */
using System;
using System.Collections.Generic;
using Framework.Reflection.Sync;
using Framework.Tools;
using UnityEngine;
using ThirdParty.Debug;

using WordTown.Manager;
using WordTown.Type;

namespace WordTown.Data
{
    public class AchievementLocalData : SyncBase
    {
        private DataManager mDataManager;

        [Sync(0)]
        public int Id { get; private set; }

        /// <summary>
        /// 记录更新时间，每天更新一次！
        /// </summary>
        [Sync(1)]
        public string RecordTime { get; private set; }

        /// <summary>
        /// 每日成就
        /// </summary>
        private Dictionary<int, AchievementItemLocalData> mTodayQuests;

        /// <summary>
        /// 普通成就
        /// </summary>
        private Dictionary<int, AchievementItemLocalData> mQuests;

        public AchievementLocalData()
        {
            // Stamps today's date in the current culture's short format; InitByRecordData parses
            // it back with Convert.ToDateTime, which also uses the current culture.
            this.RecordTime = DateTime.Today.ToShortDateString();
        }

        public void InitByNewData(DataManager pDataManager)
        {
            // Must be assigned before the two SetNew calls, which insert every new item through
            // this manager.
            this.mDataManager = pDataManager;
            this.SetNewTodayQuests();
            this.SetNewQuests();
        }

        public void InitByRecordData(DataManager pDataManager, Dictionary<int, AchievementItemLocalData> pQuests)
        {
            this.mDataManager = pDataManager;
            this.mQuests = new Dictionary<int, AchievementItemLocalData>();
            this.mTodayQuests = new Dictionary<int, AchievementItemLocalData>();
            // Items are routed by their Repeatable flag, the same flag SetNewTodayQuests sets true
            // and SetNewQuests sets false, so a record rebuilds the same split.
            foreach (KeyValuePair<int, AchievementItemLocalData> kv in pQuests)
            {
                if (kv.Value.Repeatable)
                {
                    this.mTodayQuests.Add(kv.Key, kv.Value);
                }
                else
                {
                    this.mQuests.Add(kv.Key, kv.Value);
                }
            }

            // 每天更新
            int lDiffDay = (DateTime.Today - Convert.ToDateTime(this.RecordTime)).Days;
            // Days counts whole days from RecordTime to today: recorded yesterday gives 1 and
            // triggers the refresh, while recorded today gives 0 and a future date gives a
            // negative value, so both keep the old daily set.
            if (lDiffDay > 0)
            {
                foreach (var lTodayQuest in mTodayQuests.Values)
                {
                    this.mDataManager.LocalSQLite3Operate.DeleteT(lTodayQuest);
                }
                this.SetNewTodayQuests();
            }
        }

        private void SetNewTodayQuests()
        {
            // The dictionary is replaced before the config check, so with too few configs the
            // daily set ends up empty rather than stale.
            this.mTodayQuests = new Dictionary<int, AchievementItemLocalData>();
            SQLite3TableDataTmp.AchievementConfig[] lAchievementConfigArray =
                Singleton<DataManager>.Instance.SelectConfigArrayT<SQLite3TableDataTmp.AchievementConfig>(new string[] { "type" }, new string[] { "==" }, new object[] { 1 }, null);
            // At least two type 1 configs are needed because exactly two distinct daily entries
            // are drawn below.
            if (lAchievementConfigArray == null || lAchievementConfigArray.Length < 2)
            {
                Log.Error("Daily achievement config wrong!");
                return;
            }

            int lConfigLength = lAchievementConfigArray.Length;
            SQLite3TableDataTmp.AchievementConfig[] lSaveDailyAchievementConfigs = new SQLite3TableDataTmp.AchievementConfig[2];
            // Draws two entries without repeats, because Random.Range excludes its upper bound and
            // the picked slot is overwritten with the last still-valid entry. With 5 configs, i =
            // 0 picks from indexes 0..4, say 2, and copies index 4 into slot 2; i = 1 then picks
            // from 0..3, which no longer holds the first pick.
            for (int i = 0; i < 2; i++)
            {
                int lValidConfigCount = lConfigLength- i;
                int lIndex = UnityEngine.Random.Range(0, lValidConfigCount);
                lSaveDailyAchievementConfigs[i] = lAchievementConfigArray[lIndex];
                lAchievementConfigArray[lIndex] = lAchievementConfigArray[lValidConfigCount - 1];
            }

            for (int i = 0; i < lSaveDailyAchievementConfigs.Length; i++)
            {
                SQLite3TableDataTmp.AchievementConfig lConfig = lSaveDailyAchievementConfigs[i];
                AchievementItemLocalData lLocalData = new AchievementItemLocalData(lConfig.Id, true, 0, false);
                this.mTodayQuests.Add(lLocalData.Id, lLocalData);
                this.mDataManager.LocalSQLite3Operate.InsertT(lLocalData);
            }
        }

        private void SetNewQuests()
        {
            this.mQuests = new Dictionary<int, AchievementItemLocalData>();
            // Selects configs whose type is 0 and whose Front is 0, joined with AND; an empty
            // result logs an error and leaves mQuests empty.
            SQLite3TableDataTmp.AchievementConfig[] lAchievementConfigArray =
                Singleton<DataManager>.Instance.SelectConfigArrayT<SQLite3TableDataTmp.AchievementConfig>(new string[] { "type", "Front" },
                    new string[] { "==", "==" },
                    new object[] { 0, 0 },
                    new string[] { "AND" });
            if (lAchievementConfigArray == null || lAchievementConfigArray.Length == 0)
            {
                Log.Error("Achievement config wrong!");
                return;
            }

            for (int i = 0; i < lAchievementConfigArray.Length; i++)
            {
                SQLite3TableDataTmp.AchievementConfig lConfig = lAchievementConfigArray[i];
                AchievementItemLocalData lLocalData = new AchievementItemLocalData(lConfig.Id, false, 0, false);
                // Dictionary.Add throws on a repeated key, so two configs sharing an Id would stop
                // the loop after earlier items were already inserted.
                this.mQuests.Add(lLocalData.Id, lLocalData);
                this.mDataManager.LocalSQLite3Operate.InsertT(lLocalData);
            }
        }

        /// <summary>
        /// 获取每日成就数据
        /// </summary>
        /// <returns></returns>
        public List<AchievementItemLocalData> GetTodayQuests()
        {
            // Builds a new list on each call, but its items are the same objects held in the
            // dictionary; pass a changed item to UpdateData to write it back.
            List<AchievementItemLocalData> lAchievementItemLocalDatas = new List<AchievementItemLocalData>();
            foreach (var lQuest in this.mTodayQuests.Values)
            {
                lAchievementItemLocalDatas.Add(lQuest);
            }
            return lAchievementItemLocalDatas;
        }

        /// <summary>
        /// 获取系统成就数据
        /// </summary>
        /// <returns></returns>
        public List<AchievementItemLocalData> GetQuests()
        {
            List<AchievementItemLocalData> lAchievementItemLocalDatas = new List<AchievementItemLocalData>();
            foreach (var lQuest in this.mQuests.Values)
            {
                lAchievementItemLocalDatas.Add(lQuest);
            }
            return lAchievementItemLocalDatas;
        }

        public void UpdateData(AchievementItemLocalData pData)
        {
            // Rows are matched by the item's Id, so changes made with AddReachTimes or
            // ChangeClampedState are written back by calling this.
            this.mDataManager.LocalSQLite3Operate.UpdateTByKeyValue(pData.Id, pData);
        }
    }
}
