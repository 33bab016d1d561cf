using System;
using Framework.Reflection.SQLite3Helper;
using Framework.Tools;
using ThirdParty.Debug;
using WordTown.Data;

namespace WordTown.Manager
{
    /// <summary>
    /// Keeps the player's achievements in Dynamic.db; the dailies are drawn again once a day.
    /// </summary>
    public class AchievementData : Singleton<AchievementData>
    {
        public AchievementLocalData LocalData { get; private set; }

        /// <summary>
        /// The first launch creates the tables and draws; later launches restore, and on a new day
        /// the day of the new draw is saved.
        /// </summary>
        public void Init()
        {
            Log.Info("AchievementData init.");
            DataManager dataMgr = DataManager.Instance;
            SQLite3Operate localOperate = dataMgr.LocalSQLite3Operate;

            if (!localOperate.TableExists(nameof(AchievementLocalData)))
            {
                localOperate.CreateTable<AchievementLocalData>();
                localOperate.CreateTable<AchievementItemLocalData>();

                LocalData = new AchievementLocalData();
                localOperate.InsertT(LocalData);
                LocalData.InitByNewData(dataMgr);
                return;
            }

            LocalData = localOperate.SelectTbyId<AchievementLocalData>(0);
            // Same test as InitByRecordData, which redraws the dailies on a later day.
            bool isNewDay = (DateTime.Today - Convert.ToDateTime(LocalData.RecordTime)).Days > 0;
            LocalData.InitByRecordData(dataMgr, localOperate.SelectDictT<AchievementItemLocalData>());
            if (isNewDay)
            {
                LocalData.OnSyncOne((int)AchievementLocalDataEnum.RecordTime, DateTime.Today.ToShortDateString());
                localOperate.UpdateT(LocalData);
            }
        }
    }
}
