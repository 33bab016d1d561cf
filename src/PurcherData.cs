/*
 * Synced record of an auto-incremented Id and a Count, with Sync indices 0 and 1 identifying each
 * property to the sync framework.
 */
using Framework.Reflection.SQLite3Helper;
using Framework.Reflection.Sync;

public class PurcherData : SyncBase
{
	public PurcherData ()
	{
	}

	public PurcherData (int InId, int InCount)
	{
		Id    = InId;
		Count = InCount;
	}

	[SQLite3Constraint (SQLite3Constraint.AutoIncrement)]
	[Sync (0)]
	public int Id { get; private set; }

	[Sync (1)]
	public int Count { get; private set; }
}
