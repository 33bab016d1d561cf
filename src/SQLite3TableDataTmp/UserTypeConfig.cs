/*
 * Pairs a constrained, read-only int Id with a publicly settable float Value; both are filled by
 * the two-argument constructor and listed by ToString.
 */
using Framework.Reflection.Sync;
using Framework.Reflection.SQLite3Helper;

namespace SQLite3TableDataTmp
{
    public class UserTypeConfig : SyncBase
    {
       
        public UserTypeConfig()
        {
        }
        
        public UserTypeConfig(int InId,float InValue)
        {
            this.Id = InId;
            this.Value = InValue;
        }
        
        /// <summary>
        /// Unique and NotNull are combined into a single flag value for Id.
        /// </summary>
        [SQLite3Constraint(SQLite3Constraint.Unique | SQLite3Constraint.NotNull)]
        [Sync(0)]
        public int Id
        {
            get;
            private set;
        }
        
        [Sync(1)]
        public float Value
        {
            get;
            set;
        }

        public override string ToString()
        {
            return "UserTypeConfig : Id = " + Id + ", Value = " + Value;
        }
    }
}
