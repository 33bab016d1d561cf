/*
 * Plain record for one row of the in-app purchase table: id, two float prices, two string columns
 * porpid and number, and three integer columns, with id unique and not null. Sync indices 0 to 7
 * follow the full constructor's parameter order and the ToString output.
 */
using Framework.Reflection.SQLite3Helper;
using Framework.Reflection.Sync;
using ThirdParty.Debug;

namespace SQLite3TableDataTmp
{
    ///内购表
    public class IapConfig : SyncBase
    {
        public IapConfig()
            : base()
        { }

        public IapConfig(int Inid, float Inprice, string Inporpid, string Innumber, float InoriginalPrice, int Insell, int InDescribeID, int IntextBG)
        {
            id = Inid;
            price = Inprice;
            porpid = Inporpid;
            number = Innumber;
            originalPrice = InoriginalPrice;
            sell = Insell;
            DescribeID = InDescribeID;
            textBG = IntextBG;
        }

        [SQLite3Constraint(SQLite3Constraint.Unique | SQLite3Constraint.NotNull), Sync(0)]
        public int id { get; private set; }

        /// <summary>
        /// price and originalPrice are floats, while number is a string rather than an integer, so
        /// any numeric use of number needs parsing first.
        /// </summary>
        [Sync(1)]
        public float price { get; set; }

        [Sync(2)]
        public string porpid { get; set; }

        [Sync(3)]
        public string number { get; set; }

        [Sync(4)]
        public float originalPrice { get; set; }

        [Sync(5)]
        public int sell { get; set; }

        [Sync(6)]
        public int DescribeID { get; set; }

        [Sync(7)]
        public int textBG { get; set; }

        public override string ToString()
        {
            return "IapConfig : id = " + id + ", price = " + price + ", porpid = " + porpid + ", number = " + number + ", originalPrice = " + originalPrice + ", sell = " + sell + ", DescribeID = " + DescribeID + ", textBG = " + textBG;
        }
    }
}
