/*
 * Declares two prop names whose implicit integer values are 0 and 1.
 */
namespace WordTown.Data
{
    public enum PropLocalDataEnum
    {
        Id,
        Count
    }
}
