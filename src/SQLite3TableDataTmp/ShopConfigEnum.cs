namespace SQLite3TableDataTmp
{
    /// <summary>
    /// 15为可操作数量
    /// </summary>
    public enum ShopConfigEnum
    {
        //--ID,remark：配置ID
        ID,
        //--Price,remark：价格
        Price,
        //--PorpID,remark：道具ID
        PorpID,
        //--Count,remark：道具数量
        Count,
        //--OriginalPrice,remark：原价
        OriginalPrice,
        //--SellRepeat,remark：优惠百分比
        SellRepeat,
        //--DescribeID,remark：语言配置DESCID
        DescribeID,
        //--TextBG,remark：文字背景
        TextBG,
        //--Type,remark：商店类型
        Type,
        //--OnlyOne,remark：只可购买一次商品
        OnlyOne,
        //--Clasify,remark：商店分类
        Clasify,
        //--LimitTime,remark：限时购买时间（小时）
        LimitTime,
        //--GiftName,remark：礼包名称
        GiftName,
        //--GiftIcon,remark：礼包图标
        GiftIcon,
        //--Level,remark：等级
        Level,
        //--NeedGold,remark：需要的金币数量
        NeedGold,
    }
}
