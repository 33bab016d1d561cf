/*
 * Plain record for one row of the chapter table: eight integer columns plus two strings for the
 * map icon and background name, with Id unique and not null. Sync indices 0 to 9 match the order
 * of the full constructor's parameters and of ToString. A new column needs an index, a parameter
 * and a ToString entry in that same order.
 */
using Framework.Reflection.SQLite3Helper;
using Framework.Reflection.Sync;
using ThirdParty.Debug;

namespace SQLite3TableDataTmp
{
    /// <summary>
    /// “章节表配置数据”
    /// </summary>
    public class ChapterConfig : SyncBase
    {
        /// <summary>
        /// After this constructor the strings stay null and the integers 0, and ToString prints a
        /// null string as empty text.
        /// </summary>
        public ChapterConfig()
            : base()
        { }

        public ChapterConfig(int InId, int InChapterId, int InRewardId, int InRewardNum, int InGroupId, int InLevelCount, int InStartLevelId, int InThemeId, string InMapIcon, string InBgName)
        {
            Id = InId;
            ChapterId = InChapterId;
            RewardId = InRewardId;
            RewardNum = InRewardNum;
            GroupId = InGroupId;
            LevelCount = InLevelCount;
            StartLevelId = InStartLevelId;
            ThemeId = InThemeId;
            MapIcon = InMapIcon;
            BgName = InBgName;
        }

        /// <summary>
        /// Only this class can set Id, while every other column is publicly settable.
        /// </summary>
        [SQLite3Constraint(SQLite3Constraint.Unique | SQLite3Constraint.NotNull), Sync(0)]
        public int Id { get; private set; }

        [Sync(1)]
        public int ChapterId { get; set; }

        [Sync(2)]
        public int RewardId { get; set; }

        [Sync(3)]
        public int RewardNum { get; set; }

        [Sync(4)]
        public int GroupId { get; set; }

        [Sync(5)]
        public int LevelCount { get; set; }

        [Sync(6)]
        public int StartLevelId { get; set; }

        [Sync(7)]
        public int ThemeId { get; set; }

        [Sync(8)]
        public string MapIcon { get; set; }

        [Sync(9)]
        public string BgName { get; set; }

        public override string ToString()
        {
            return "ChapterConfig : Id = " + Id + ", ChapterId = " + ChapterId + ", RewardId = " + RewardId + ", RewardNum = " + RewardNum + ", GroupId = " + GroupId + ", LevelCount = " + LevelCount + ", StartLevelId = " + StartLevelId + ", ThemeId = " + ThemeId + ", MapIcon = " + MapIcon + ", BgName = " + BgName;
        }
    }
}
