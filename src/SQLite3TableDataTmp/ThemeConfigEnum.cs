/*
 * Zero-based column indices for theme rows: Id, top and bottom background colours, close button,
 * text cell colour, and selected cell background.
 */
namespace SQLite3TableDataTmp
{
    public enum ThemeConfigEnum
    {
        //--Id,remark：
        Id,
        //--BgTop,remark：背景颜色(上)
        BgTop,
        //--BgBottom,remark：背景颜色(下)
        BgBottom,
        //--CloseBtn,remark：关卡结束按钮
        CloseBtn,
        //--CharColor,remark：文字格颜色
        CharColor,
        //--SelectCellBg,remark：选中文字格背景
        SelectCellBg,
    }
}
