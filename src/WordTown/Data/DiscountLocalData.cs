/*
 * Records a discount's Id, a running Count and a BeginTime string; private setters leave only the
 * constructor, AddCount and TimeUp to change them.
 */
using Framework.Reflection.Sync;

namespace WordTown.Data
{
    public class DiscountLocalData : SyncBase
    {
        [Sync(0)]
        public int Id { get; private set; }

        [Sync(1)]
        public int Count { get; private set; }

        [Sync(2)]
        public string BeginTime { get; private set; }

        public DiscountLocalData()
        {

        }

        public DiscountLocalData(int InId, int InCount)
        {
            this.Id = InId;
            this.Count = InCount;
            this.BeginTime = string.Empty;
        }

        public void AddCount(int InCount)
        {
            this.Count += InCount;
        }

        public void TimeUp()
        {
            // Count goes back to zero and BeginTime back to empty, the value the constructor also
            // starts it with.
            this.Count = 0;
            this.BeginTime = string.Empty;
        }

        public override string ToString()
        {
            return "Id = " + this.Id + ", Count = " + this.Count + ", " + this.BeginTime;
        }
    }
}
