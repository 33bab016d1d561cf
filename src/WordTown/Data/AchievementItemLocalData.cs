/*
 * Tracks one achievement's local progress: its Id, whether it is Repeatable, how many times it was
 * reached and whether it was Clamped. All four properties have private setters, so after
 * construction only AddReachTimes and ChangeClampedState change state.
 */
using Framework.Reflection.Sync;

namespace WordTown.Data
{
    public class AchievementItemLocalData : SyncBase
    {
        // ==================================== 属性 ==================================== //

        [Sync(0)]
        public int Id { get; private set; }

        /// <summary>
        /// 是否可重置
        /// </summary>
        [Sync(1)]
        public bool Repeatable { get; private set; }
        
        /// <summary>
        /// 达成次数
        /// </summary>
        [Sync(2)]
        public int ReachTimes { get; private set; }
        
        /// <summary>
        /// 成就是否结算过
        /// </summary>
        [Sync(3)]
        public bool Clamped { get; private set; }

        public AchievementItemLocalData()
        {

        }

        public AchievementItemLocalData(int pId, bool pRepeatable, int pReachTimes, bool pClamped)
        {
            this.Id = pId;
            this.Repeatable = pRepeatable;
            this.ReachTimes = pReachTimes;
            this.Clamped = pClamped;
        }

        /// <summary>
        /// Adds pTimes with no upper bound; a negative argument lowers the total.
        /// </summary>
        public void AddReachTimes(int pTimes)
        {
            this.ReachTimes += pTimes;
        }

        /// <summary>
        /// Clamped only moves from false to true here; nothing in this class sets it back.
        /// </summary>
        public void ChangeClampedState()
        {
            this.Clamped = true;
        }
    }
}
