// Stand-in for the Unity engine's Application, Debug and script attributes (UnityEngine); plain, written from
// what src/ calls. The log goes to the console.
using System;
using System.IO;

namespace UnityEngine
{
    /// <summary>
    /// Gives fixed version and identifier strings, unlike Unity, which takes them from the build
    /// settings; paths come from host-set folders, and OpenURL only prints the URL.
    /// </summary>
    public static class Application
    {
        // The folder holding Resources/ and StreamingAssets/ (the game's output folder).
        internal static string DataFolder { get; set; } = AppContext.BaseDirectory;

        public static string streamingAssetsPath { get { return Path.Combine(DataFolder, "StreamingAssets"); } }
        public static string persistentDataPath { get; private set; }

        internal static void SetPersistentDataPath(string InPath)
        {
            Directory.CreateDirectory(InPath);
            persistentDataPath = InPath;
            PlayerPrefs.Load();
        }

        public static string version { get { return "1.0.0"; } }
        public static string identifier { get { return "com.example.wordtown"; } }
        public static int targetFrameRate { get; set; } = -1;

        public static void OpenURL(string InUrl)
        {
            Console.WriteLine("OpenURL " + InUrl);
        }
    }

    public static class Debug
    {
        public static void Log(object InMessage) { Console.WriteLine(InMessage); }
        public static void LogWarning(object InMessage) { Console.WriteLine("[Warning] " + InMessage); }
        public static void LogError(object InMessage) { Console.WriteLine("[Error] " + InMessage); }
        public static void LogException(Exception InException) { Console.WriteLine("[Exception] " + InException); }
    }

    public sealed class SerializeField : Attribute { }

    public sealed class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string InHeader) { }
    }

    public sealed class ExecuteInEditMode : Attribute { }
}
