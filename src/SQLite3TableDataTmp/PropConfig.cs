/*
 * Describes one prop entry as seven ints, from Id through ExpiryDate, numbered by Sync indices 0
 * to 6 in declaration order. The seven-argument constructor fills every property, and the empty
 * constructor leaves all of them at zero, so ToString then prints zeros throughout.
 */
using Framework.Reflection.Sync;
using Framework.Reflection.SQLite3Helper;

namespace SQLite3TableDataTmp
{
    public class PropConfig : SyncBase
    {

        public PropConfig()
        {

        }

        public PropConfig(int InId, int InNameId, int InDescribeId, int InPrice, int InValue, int InExtras, int InExpiryDate)
        {
            this.Id = InId;
            this.NameId = InNameId;
            this.DescribeId = InDescribeId;
            this.Price = InPrice;
            this.Value = InValue;
            this.Extras = InExtras;
            this.ExpiryDate = InExpiryDate;
        }

        /// <summary>
        /// Id alone is flagged Unique and NotNull and has a private setter, so after construction
        /// only the other six properties can be reassigned from outside.
        /// </summary>
        [SQLite3Constraint(SQLite3Constraint.Unique | SQLite3Constraint.NotNull)]
        [Sync(0)]
        public int Id
        {
            get;
            private set;
        }

        [Sync(1)]
        public int NameId
        {
            get;
            set;
        }

        [Sync(2)]
        public int DescribeId
        {
            get;
            set;
        }

        [Sync(3)]
        public int Price
        {
            get;
            set;
        }

        [Sync(4)]
        public int Value
        {
            get;
            set;
        }

        [Sync(5)]
        public int Extras
        {
            get;
            set;
        }

        [Sync(6)]
        public int ExpiryDate
        {
            get;
            set;
        }

        /// <summary>
        /// Lists each property as name = value, comma separated, for logging.
        /// </summary>
        public override string ToString()
        {
            return "PropConfig : Id = " + Id + ", NameId = " + NameId + ", DescribeId = " + DescribeId + ", Price = " + Price + ", Value = " + Value + ", Extras = " + Extras + ", ExpiryDate = " + ExpiryDate;
        }
    }
}
