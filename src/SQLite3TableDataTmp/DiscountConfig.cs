/*
 * Plain record for one row of the discount table: Id, Rebate and Time, all integers, with Id
 * unique and not null and Sync indices 0 to 2 in constructor order.
 */
using Framework.Reflection.SQLite3Helper;
using Framework.Reflection.Sync;
using ThirdParty.Debug;

namespace SQLite3TableDataTmp
{
    /// <summary>
    /// “折扣表”属性
    /// </summary>
    public class DiscountConfig : SyncBase
    {
        public DiscountConfig()
            : base()
        { }

        public DiscountConfig(int InId, int InRebate, int InTime)
        {
            Id = InId;
            Rebate = InRebate;
            Time = InTime;
        }

        /// <summary>
        /// Only this class can assign Id through normal access.
        /// </summary>
        [SQLite3Constraint(SQLite3Constraint.Unique | SQLite3Constraint.NotNull), Sync(0)]
        public int Id { get; private set; }

        [Sync(1)]
        public int Rebate { get; set; }

        [Sync(2)]
        public int Time { get; set; }

        public override string ToString()
        {
            return "DiscountConfig : Id = " + Id + ", Rebate = " + Rebate + ", Time = " + Time;
        }
    }
}
