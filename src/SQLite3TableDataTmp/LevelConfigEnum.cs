namespace SQLite3TableDataTmp
{
    public enum LevelConfigEnum
    {
        /// <summary>
        /// Values are column indexes, from Id at 0 to Theme at 4.
        /// </summary>
        Id = 0,
        LevelId,        //(int) 关卡id
        WordId,         //(string) 词条id的集合
        ChapterId,      //(int) 章节id
        Theme,          //(int) 皮肤id
    }
}
