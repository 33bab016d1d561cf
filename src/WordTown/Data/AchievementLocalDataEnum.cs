namespace WordTown.Data
{
    /// <summary>
    /// 单个成就数据列名
    /// Single achievement column 
    /// </summary>
    public enum AchievementLocalDataEnum
    {
        /// <summary>
        /// Values are implicit indexes, with Id as 0 and RecordTime as 1, so reordering them remaps
        /// saved columns.
        /// </summary>
        Id,
        RecordTime
    }
}
