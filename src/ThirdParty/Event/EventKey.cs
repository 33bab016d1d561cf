namespace ThirdParty.Event
{
    /// <summary>
    /// Values follow declaration order: E_GameStart is 0, E_ShowGift 3.
    /// </summary>
    public enum EventKey
    {
        E_GameStart,         //第一次点击开始 OnNormalLevelSelect

        E_LevelSuccess,
        E_LevelBegin,        //每个关卡开始 OnNormalLevelSelect

        E_ShowGift,          //显示 [The right choice!] 弹窗时 PopUpGiftShow
    }
}
