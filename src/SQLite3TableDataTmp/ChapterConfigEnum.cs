namespace SQLite3TableDataTmp
{
    //--table：Chapter，remark：章节配置
    public enum ChapterConfigEnum
    {
        /// <summary>
        /// Values are column indexes matching the Chapter table order, so keep both in step.
        /// </summary>
        Id = 0,
        ChapterId,      //(int) 章节id
        RewardId,       //(int) 奖励道具id
        RewardNum,      //(int) 数量
        GroupId,    //(int) 分组id
        LevelCount, //(int) 关卡数量
        StartLevelId,       //(int) 起始关卡ID,0表示此章节还未开始
        ThemeId,    //(int) 皮肤id
        MapIcon,    //(string) 章节对应世界地图的图标
        BgName,     //(string) 章节背景图
    }
}
