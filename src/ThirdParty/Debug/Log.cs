namespace ThirdParty.Debug
{
    /// <summary>
    /// The game's log calls, written to the engine log. Inside ThirdParty.* the name Debug is this
    /// namespace, so the engine class is named in full.
    /// </summary>
    public static class Log
    {
        public static void Info(string InMessage)
        {
            UnityEngine.Debug.Log(InMessage);
        }

        public static void Warning(string InMessage)
        {
            UnityEngine.Debug.LogWarning(InMessage);
        }

        public static void Error(string InMessage)
        {
            UnityEngine.Debug.LogError(InMessage);
        }
    }
}
