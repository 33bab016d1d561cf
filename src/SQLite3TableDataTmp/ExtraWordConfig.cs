/*
 * Plain record for one row of the extra-word table: integer Id, MinWordNum and Gold plus a float
 * WordNum, with Id unique and not null and Sync indices 0 to 3 in constructor order.
 */
using Framework.Reflection.SQLite3Helper;
using Framework.Reflection.Sync;

namespace SQLite3TableDataTmp
{
    public class ExtraWordConfig : SyncBase
    {
        public ExtraWordConfig()
            : base()
        { }

        public ExtraWordConfig(int InId, int InMinWordNum, float InWordNum, int InGold)
        {
            Id = InId;
            MinWordNum = InMinWordNum;
            WordNum = InWordNum;
            Gold = InGold;
        }

        [SQLite3Constraint(SQLite3Constraint.Unique | SQLite3Constraint.NotNull), Sync(0)]
        public int Id { get; private set; }

        [Sync(1)]
        public int MinWordNum { get; set; }

        /// <summary>
        /// WordNum is the only float column here, so it can hold a value such as 1.5, while the
        /// other columns hold whole numbers.
        /// </summary>
        [Sync(2)]
        public float WordNum { get; set; }

        [Sync(3)]
        public int Gold { get; set; }

        public override string ToString()
        {
            return "ExtraWordConfig : Id = " + Id + ", MinWordNum = " + MinWordNum + ", WordNum = " + WordNum + ", Gold = " + Gold;
        }
    }
}
