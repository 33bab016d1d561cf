namespace SQLite3TableDataTmp
{
    public enum IapConfigEnum
    {
        /// <summary>
        /// Each value is a column index: id is 0, textBG is 7.
        /// </summary>
        id = 0,
        price,              //(float) 价格
        porpid,             //(int) 道具ID
        number,             //(int) 对应道具数量
        originalPrice,      //(float) 原价
        sell,               //(float) 打折
        DescribeID,         //(int) 对应描述表ID
        textBG,             //(string) 提示背景图片
    }
}
