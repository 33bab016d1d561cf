/*
 * Plain record for one row of the daily gift table: five integer columns whose lower-case names
 * stand as written, with id unique and not null. Sync indices 0 to 4 follow the constructor's
 * parameter order.
 */
using Framework.Reflection.SQLite3Helper;
using Framework.Reflection.Sync;
using ThirdParty.Debug;

namespace SQLite3TableDataTmp
{
    /// <summary>
    /// 每日奖励配置表
    /// </summary>
    public class DailyGiftConfig : SyncBase
    {
        public DailyGiftConfig()
            : base()
        { }

        public DailyGiftConfig(int Inid, int Inprop, int Innumber, int InProbability, int Indays)
        {
            id = Inid;
            prop = Inprop;
            number = Innumber;
            Probability = InProbability;
            days = Indays;
        }


        /// <summary>
        /// id has a private setter, so only this class can set it through normal access.
        /// </summary>
        [SQLite3Constraint(SQLite3Constraint.Unique | SQLite3Constraint.NotNull), Sync(0)]
        public int id { get; private set; }

        [Sync(1)]
        public int prop { get; set; }

        [Sync(2)]
        public int number { get; set; }

        [Sync(3)]
        public int Probability { get; set; }

        [Sync(4)]
        public int days { get; set; }

        public override string ToString()
        {
            return "DailyGiftConfig : id = " + id + ", prop = " + prop + ", number = " + number + ", Probability = " + Probability + ", days = " + days;
        }
    }
}
