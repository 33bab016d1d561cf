/*
 * Describes one configuration row bounded by MinLevel and MaxLevel, with wrongTimes, timeInterval
 * and maxTimes counts, all stored as ints under Sync indices 0 to 5. The six-argument constructor
 * sets each property, and the empty one leaves every value at zero.
 */
using Framework.Reflection.Sync;
using Framework.Reflection.SQLite3Helper;

namespace SQLite3TableDataTmp
{
    public class SpinShowConfig : SyncBase
    {
       
        public SpinShowConfig()
        {
        }
        
        public SpinShowConfig(int Inid,int InMinLevel,int InMaxLevel,int InwrongTimes,int IntimeInterval,int InmaxTimes)
        {
            this.id = Inid;
            this.MinLevel = InMinLevel;
            this.MaxLevel = InMaxLevel;
            this.wrongTimes = InwrongTimes;
            this.timeInterval = IntimeInterval;
            this.maxTimes = InmaxTimes;
        }
        
        /// <summary>
        /// The lowercase id is the constrained, read-only key here; its Unique and NotNull flags
        /// are combined with a bitwise OR.
        /// </summary>
        [SQLite3Constraint(SQLite3Constraint.Unique | SQLite3Constraint.NotNull)]
        [Sync(0)]
        public int id
        {
            get;
            private set;
        }
        
        [Sync(1)]
        public int MinLevel
        {
            get;
            set;
        }
        
        [Sync(2)]
        public int MaxLevel
        {
            get;
            set;
        }
        
        [Sync(3)]
        public int wrongTimes
        {
            get;
            set;
        }
        
        [Sync(4)]
        public int timeInterval
        {
            get;
            set;
        }
        
        [Sync(5)]
        public int maxTimes
        {
            get;
            set;
        }

        public override string ToString()
        {
            // Prints property names exactly as declared, including the lowercase ones.
            return "SpinShowConfig : id = " + id + ", MinLevel = " + MinLevel + ", MaxLevel = " + MaxLevel + ", wrongTimes = " + wrongTimes + ", timeInterval = " + timeInterval + ", maxTimes = " + maxTimes;
        }
    }
}
