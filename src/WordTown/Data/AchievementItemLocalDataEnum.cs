/*
 * Declares four achievement item names whose implicit values run 0 to 3.
 */
namespace WordTown.Data
{
    public enum AchievementItemLocalDataEnum
    {
        Id,
        Repeatable,
        ReachTimes,
        Clamped
    }

}
