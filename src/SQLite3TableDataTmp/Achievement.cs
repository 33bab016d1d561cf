/// <summary>
/// Members take values by declaration order, so new conditions go after TimesIncredible and before
/// Count.
/// </summary>
public enum AchievementConditionType
{
    TimesGood,                  // 连击 才思敏捷 "Good"
    TimesWonderful,             // 连击 出类拔萃 "Wonderful"
    TimesAwesome,               // 连击 神矣谓矣 "Awesome"
    TimesPerfect,               // 连击 无与伦比 "Perfect"
    TimesAmazing,               // 连击 惊叹不已 "Amazing"
    TimesIncredible,            // 连击 好到难以置信（连击或额外词语）“Incredible”

    /// <summary>
    /// Count stays last so it equals the number of conditions, six here.
    /// </summary>
    Count
}

namespace SQLite3TableDataTmp
{
    public enum AchievementConfigEnum
    {
        Id = 0,
        Condition,          //(AchievementConditionType) 成就条件枚举
        Time,               //(int) 满足条件的时间或次数
        CarryoutTime,       //(int) 当前进度
        PropId,             //(int) 对应的道具ID
        PropNum,            //(int) 道具数量
        Front,              //(int) 前置成就ID
        type,               //(int) 显示的成就分类，策划填写显示的优先级
    }
}
