namespace SQLite3TableDataTmp
{
    public enum DailyGiftConfigEnum
    {
        /// <summary>
        /// Column indexes by position: id is 0, days is 4.
        /// </summary>
        id = 0,
        prop,           //(int) 道具
        number,         //(int) 数量
        Probability,    //(int) 概率
        days,           //(int) 连续登录天数
    }
}
