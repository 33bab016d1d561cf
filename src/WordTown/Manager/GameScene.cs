namespace WordTown.Manager
{
    /// <summary>
    /// Values are the scenes' build indices; Invalid is no scene.
    /// </summary>
    public enum GameScene
    {
        Invalid = -1,
        Launch = 0,
        Login = 1,
        Game = 2,
    }
}
