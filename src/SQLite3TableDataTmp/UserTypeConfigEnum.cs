/*
 * Column indices for user type rows: Id is 0 and Value is 1.
 */
namespace SQLite3TableDataTmp
{
    public enum UserTypeConfigEnum
    {
        Id = 0,
        Value,
    }
}
