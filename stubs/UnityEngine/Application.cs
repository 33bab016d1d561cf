// Stand-in for the Unity engine's Application, Debug and script attributes (UnityEngine); plain, written from
// what src/ calls. The log goes to the console.
using System;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        private static string persistentPath;

        // The folder holding Resources/ and StreamingAssets/ (the game's output folder).
        internal static string DataFolder { get; set; } = AppContext.BaseDirectory;

        public static string dataPath { get { return DataFolder; } }
        public static string streamingAssetsPath { get { return Path.Combine(DataFolder, "StreamingAssets"); } }

        public static string persistentDataPath
        {
            get
            {
                if (persistentPath == null) SetPersistentDataPath(Path.Combine(DataFolder, "PersistentData"));
                return persistentPath;
            }
        }

        internal static void SetPersistentDataPath(string InPath)
        {
            Directory.CreateDirectory(InPath);
            persistentPath = InPath;
            PlayerPrefs.Load();
        }

        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
        public static bool isEditor { get { return false; } }
        public static NetworkReachability internetReachability { get { return NetworkReachability.ReachableViaLocalAreaNetwork; } }
        public static string version { get { return "1.0.0"; } }
        public static string identifier { get { return "com.example.wordtown"; } }
        public static int targetFrameRate { get; set; } = -1;

        public static void OpenURL(string InUrl)
        {
            Console.WriteLine("OpenURL " + InUrl);
        }

        // The player would end here; the host decides when its loop stops.
        public static void Quit()
        {
            Console.WriteLine("Application.Quit");
            EngineHost.Quit();
        }
    }

    public enum RuntimePlatform { WindowsEditor = 7, Android = 11 }

    public enum NetworkReachability { NotReachable = 0, ReachableViaCarrierDataNetwork = 1, ReachableViaLocalAreaNetwork = 2 }

    public static class Debug
    {
        public static void Log(object InMessage) { Console.WriteLine(InMessage); }
        public static void Log(object InMessage, Object InContext) { Log(InMessage); }
        public static void LogWarning(object InMessage) { Console.WriteLine("[Warning] " + InMessage); }
        public static void LogWarning(object InMessage, Object InContext) { LogWarning(InMessage); }
        public static void LogError(object InMessage) { Console.WriteLine("[Error] " + InMessage); }
        public static void LogError(object InMessage, Object InContext) { LogError(InMessage); }
        public static void LogException(Exception InException) { Console.WriteLine("[Exception] " + InException); }
        public static void LogFormat(string InFormat, params object[] InArgs) { Log(string.Format(InFormat, InArgs)); }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public class HeaderAttribute : Attribute
    {
        public readonly string header;
        public HeaderAttribute(string InHeader) { header = InHeader; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExecuteInEditMode : Attribute { }
}
