/*
 * Declares three level names whose implicit integer values run 0 to 2.
 */
namespace WordTown.Data
{
    public enum LevelLocalDataEnum
    {
        Level,
        ExtraWord,
        RewardGold
    }
}
