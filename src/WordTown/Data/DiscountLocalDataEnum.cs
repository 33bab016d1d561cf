/*
 * Declares three discount names whose implicit integer values run 0 to 2.
 */
namespace WordTown.Data
{
    public enum DiscountLocalDataEnum
    {
        Id,
        Count,
        BeginTime
    }
}
