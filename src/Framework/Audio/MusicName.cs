namespace Framework.Audio
{
    /// <summary>
    /// Background music; each name is also its bundle file and asset name under StreamingAssets/Audio/.
    /// </summary>
    public enum MusicName
    {
        main_bgm,
        game_bgm,
    }
}
