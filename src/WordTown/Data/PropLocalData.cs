/*
 * Synced record of one prop's id and held count; PlayerData changes Count through OnSyncOne with
 * PropLocalDataEnum.Count.
 */
#region Using

using Framework.Reflection.Sync;

#endregion

namespace WordTown.Data
{
	public class PropLocalData : SyncBase
	{
		public PropLocalData ()
		{
		}

		public PropLocalData (int InId, int InCount)
		{
			Id    = InId;
			Count = InCount;
		}

		[Sync (0)]
		public int Id { get; private set; }

		[Sync (1)]
		public int Count { get; private set; }
	}
}
