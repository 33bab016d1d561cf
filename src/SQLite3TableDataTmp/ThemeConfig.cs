/*
 * Holds one theme row: an int Id plus five strings for BgTop, BgBottom, CloseBtn, CharColor and
 * SelectCellBg, numbered by Sync indices 0 to 5. The six-argument constructor fills them all; with
 * the empty constructor the five strings stay null until set.
 */
using Framework.Reflection.Sync;
using Framework.Reflection.SQLite3Helper;

namespace SQLite3TableDataTmp
{
    public class ThemeConfig : SyncBase
    {
       
        public ThemeConfig()
        {
        }
        
        public ThemeConfig(int InId,string InBgTop,string InBgBottom,string InCloseBtn,string InCharColor,string InSelectCellBg)
        {
            this.Id = InId;
            this.BgTop = InBgTop;
            this.BgBottom = InBgBottom;
            this.CloseBtn = InCloseBtn;
            this.CharColor = InCharColor;
            this.SelectCellBg = InSelectCellBg;
        }
        
        /// <summary>
        /// Only Id carries the Unique and NotNull constraint and a private setter; the five string
        /// properties stay publicly writable.
        /// </summary>
        [SQLite3Constraint(SQLite3Constraint.Unique | SQLite3Constraint.NotNull)]
        [Sync(0)]
        public int Id
        {
            get;
            private set;
        }
        
        [Sync(1)]
        public string BgTop
        {
            get;
            set;
        }
        
        [Sync(2)]
        public string BgBottom
        {
            get;
            set;
        }
        
        [Sync(3)]
        public string CloseBtn
        {
            get;
            set;
        }
        
        [Sync(4)]
        public string CharColor
        {
            get;
            set;
        }
        
        [Sync(5)]
        public string SelectCellBg
        {
            get;
            set;
        }

        public override string ToString()
        {
            // CharColor is printed as stored text, with no parsing into a color value.
            return "ThemeConfig : Id = " + Id + ", BgTop = " + BgTop + ", BgBottom = " + BgBottom + ", CloseBtn = " + CloseBtn + ", CharColor = " + CharColor + ", SelectCellBg = " + SelectCellBg;
        }
    }
}
