/*
 * Describes one shop entry with sixteen properties mixing int, float and string types, numbered by
 * Sync indices 0 to 15 in declaration order. The sixteen-argument constructor assigns them one to
 * one in that same order, and the empty constructor leaves numbers at zero and strings null. Only
 * ID is constrained and read-only from outside, while every other property stays publicly
 * settable.
 */
using Framework.Reflection.Sync;
using Framework.Reflection.SQLite3Helper;

namespace SQLite3TableDataTmp
{
    public class ShopConfig : SyncBase
    {
       
        public ShopConfig()
        {
        }
        
        public ShopConfig(int InID,float InPrice,string InPorpID,string InCount,float InOriginalPrice,int InSellRepeat,int InDescribeID,int InTextBG,int InType,int InOnlyOne,int InClasify,int InLimitTime,int InGiftName,string InGiftIcon,int InLevel,int InNeedGold)
        {
            this.ID = InID;
            // Price and OriginalPrice are floats while the other numeric properties are ints, so
            // prices keep fractions such as 0.99.
            this.Price = InPrice;
            // PorpID and Count are strings rather than ints, so any structure inside them is left
            // to whoever reads these values.
            this.PorpID = InPorpID;
            this.Count = InCount;
            this.OriginalPrice = InOriginalPrice;
            this.SellRepeat = InSellRepeat;
            this.DescribeID = InDescribeID;
            this.TextBG = InTextBG;
            this.Type = InType;
            this.OnlyOne = InOnlyOne;
            this.Clasify = InClasify;
            this.LimitTime = InLimitTime;
            this.GiftName = InGiftName;
            this.GiftIcon = InGiftIcon;
            this.Level = InLevel;
            this.NeedGold = InNeedGold;
        }
        
        /// <summary>
        /// ID is the only property flagged Unique and NotNull and the only one with a private
        /// setter.
        /// </summary>
        [SQLite3Constraint(SQLite3Constraint.Unique | SQLite3Constraint.NotNull)]
        [Sync(0)]
        public int ID
        {
            get;
            private set;
        }
        
        [Sync(1)]
        public float Price
        {
            get;
            set;
        }
        
        [Sync(2)]
        public string PorpID
        {
            get;
            set;
        }
        
        [Sync(3)]
        public string Count
        {
            get;
            set;
        }
        
        [Sync(4)]
        public float OriginalPrice
        {
            get;
            set;
        }
        
        [Sync(5)]
        public int SellRepeat
        {
            get;
            set;
        }
        
        [Sync(6)]
        public int DescribeID
        {
            get;
            set;
        }
        
        [Sync(7)]
        public int TextBG
        {
            get;
            set;
        }
        
        [Sync(8)]
        public int Type
        {
            get;
            set;
        }
        
        [Sync(9)]
        public int OnlyOne
        {
            get;
            set;
        }
        
        [Sync(10)]
        public int Clasify
        {
            get;
            set;
        }
        
        [Sync(11)]
        public int LimitTime
        {
            get;
            set;
        }
        
        [Sync(12)]
        public int GiftName
        {
            get;
            set;
        }
        
        [Sync(13)]
        public string GiftIcon
        {
            get;
            set;
        }
        
        [Sync(14)]
        public int Level
        {
            get;
            set;
        }
        
        [Sync(15)]
        public int NeedGold
        {
            get;
            set;
        }

        public override string ToString()
        {
            // Concatenates all sixteen properties as name = value pairs; a null string such as an
            // unset GiftIcon appears as empty text, and the floats use the current culture's
            // number format.
            return "ShopConfig : ID = " + ID + ", Price = " + Price + ", PorpID = " + PorpID + ", Count = " + Count + ", OriginalPrice = " + OriginalPrice + ", SellRepeat = " + SellRepeat + ", DescribeID = " + DescribeID + ", TextBG = " + TextBG + ", Type = " + Type + ", OnlyOne = " + OnlyOne + ", Clasify = " + Clasify + ", LimitTime = " + LimitTime + ", GiftName = " + GiftName + ", GiftIcon = " + GiftIcon + ", Level = " + Level + ", NeedGold = " + NeedGold;
        }
    }
}
