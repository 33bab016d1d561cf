/*
 * Zero-based column indices for the spin display table, in this order: id, minimum and maximum
 * level, wrong answers, hours since the last popup, and daily maximum.
 */
namespace SQLite3TableDataTmp
{
    public enum SpinShowConfigEnum
    {
        //--id,remark：ID
        id,
        //--MinLevel,remark：可出现的游戏最小关卡
        MinLevel,
        //--MaxLevel,remark：可出现的游戏最大关卡
        MaxLevel,
        //--wrongTimes,remark：出现答错的次数
        wrongTimes,
        //--timeInterval,remark：距离上次弹出时间间隔（小时）
        timeInterval,
        //--maxTimes,remark：每天出现次数
        maxTimes,
    }
}
