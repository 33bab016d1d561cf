/*
 * Holds one row of level configuration linking a level id, word id, chapter id and theme string.
 * Every property is assigned by the five-argument constructor, while the parameterless one leaves
 * the ints at zero and Theme null.
 */
using Framework.Reflection.Sync;
using Framework.Reflection.SQLite3Helper;

namespace SQLite3TableDataTmp
{
    public class LevelConfig : SyncBase
    {
       
        public LevelConfig()
        {
        }
        
        public LevelConfig(int InId,int InLevelId,int InWordId,int InChapterId,string InTheme)
        {
            this.Id = InId;
            this.LevelId = InLevelId;
            this.WordId = InWordId;
            this.ChapterId = InChapterId;
            this.Theme = InTheme;
        }
        
        /// <summary>
        /// Id combines the Unique and NotNull flags in one value and, unlike the other properties,
        /// has a private setter, so outside code can set it only through the constructor.
        /// </summary>
        [SQLite3Constraint(SQLite3Constraint.Unique | SQLite3Constraint.NotNull)]
        [Sync(0)]
        public int Id
        {
            get;
            private set;
        }
        
        [Sync(1)]
        public int LevelId
        {
            get;
            set;
        }
        
        [Sync(2)]
        public int WordId
        {
            get;
            set;
        }
        
        [Sync(3)]
        public int ChapterId
        {
            get;
            set;
        }
        
        [Sync(4)]
        public string Theme
        {
            get;
            set;
        }

        public override string ToString()
        {
            return "LevelConfig : Id = " + Id + ", LevelId = " + LevelId + ", WordId = " + WordId + ", ChapterId = " + ChapterId + ", Theme = " + Theme;
        }
    }
}
