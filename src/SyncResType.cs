/// <summary>
/// PlayerData's [Sync(n)] indices, for PlayerData.OnSyncOne.
/// </summary>
public static class SyncResType
{
    public const int EXTRA_REWARD_ID = 2;
    public const int EXTRA_WORD_COUNT = 3;
}
