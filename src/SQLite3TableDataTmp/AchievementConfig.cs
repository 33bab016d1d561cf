/*
 * Plain record for one row of the achievement table: eight integer columns, with Id marked unique
 * and not null. The Sync indices 0 to 7 follow the order of the full constructor's parameters and
 * of the ToString output. A new column therefore needs a new index and an entry in all three
 * places.
 */
using Framework.Reflection.SQLite3Helper;
using Framework.Reflection.Sync;
using ThirdParty.Debug;

namespace SQLite3TableDataTmp
{
    /// <summary>
    /// 成就系统表
    /// </summary>
    public class AchievementConfig : SyncBase
    {
        /// <summary>
        /// Leaves every column at 0 until it is assigned.
        /// </summary>
        public AchievementConfig()
            : base()
        { }

        public AchievementConfig(int InId, int InCondition, int InTime, int InCarryoutTime, int InPropId, int InPropNum, int InFront, int Intype)
        {
            Id = InId;
            Condition = InCondition;
            Time = InTime;
            CarryoutTime = InCarryoutTime;
            PropId = InPropId;
            PropNum = InPropNum;
            Front = InFront;
            type = Intype;
        }

        /// <summary>
        /// Id has a private setter, so outside this class it is read-only through normal access.
        /// </summary>
        [SQLite3Constraint(SQLite3Constraint.Unique | SQLite3Constraint.NotNull), Sync(0)]
        public int Id { get; private set; }

        [Sync(1)]
        public int Condition { get; set; }

        [Sync(2)]
        public int Time { get; set; }

        [Sync(3)]
        public int CarryoutTime { get; set; }

        [Sync(4)]
        public int PropId { get; set; }

        [Sync(5)]
        public int PropNum { get; set; }

        [Sync(6)]
        public int Front { get; set; }

        [Sync(7)]
        public int type { get; set; } 

        public override string ToString()
        {
            return "AchievementConfig : Id = " + Id + ", Condition = " + Condition + ", Time = " + Time + ", CarryoutTime = " + CarryoutTime + ", PropId = " + PropId + ", PropNum = " + PropNum + ", Front = " + Front + ", type = " + type;
        }
    }
}
