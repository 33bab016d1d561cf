public enum LexiconEnum
{
    Word,
    Coca,
}

public enum ThemeImgType
{
    Gradient,
    SpriteIcon,
    ImgColor,
}

//道具来源
public enum PropFrom
{
    /// <summary>
    /// Append new sources at the end so existing numeric values stay unchanged.
    /// </summary>
    DailyReward,    //每日无限道具
    UserGuide,      //新手引导
    Turnable,       //转盘
    Item,           //游戏道具
    Chapter,        //章节完成
    Letters,        //单词条
    ExtraWord,      //额外奖励
    Shop,           //Shop
    FbLogin,        //FBLogin
    Achievement,    //成就
    SlotMachine,    //Splin活动次数
    WatchAds,       //看广告
    Hallowmas,      //万灵节返回奖励道具Bingo/Boss
}
