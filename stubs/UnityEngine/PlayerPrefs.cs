// Stand-in for the Unity engine's PlayerPrefs (UnityEngine); plain, written from what src/ calls.
// Kept in Application.persistentDataPath/PlayerPrefs.json, loaded when the path is set, saved on each change.
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        private static Dictionary<string, object> values;

        private static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

        internal static void Load()
        {
            values = new Dictionary<string, object>();
            if (!File.Exists(FilePath)) return;
            foreach (var pair in JObject.Parse(File.ReadAllText(FilePath)))
            {
                values[pair.Key] = pair.Value.Type == JTokenType.Integer ? (int)pair.Value : (object)(string)pair.Value;
            }
        }

        private static T Get<T>(string InKey, T InDefault)
        {
            object value;
            return values.TryGetValue(InKey, out value) && value is T typed ? typed : InDefault;
        }

        private static void Set(string InKey, object InValue)
        {
            values[InKey] = InValue;
            // The whole file is rewritten on every set, where Unity keeps changes in memory until
            // PlayerPrefs.Save or quit.
            File.WriteAllText(FilePath, JsonConvert.SerializeObject(values, Formatting.Indented));
        }

        public static int GetInt(string InKey, int InDefault) { return Get(InKey, InDefault); }
        public static string GetString(string InKey, string InDefault) { return Get(InKey, InDefault); }
        public static void SetInt(string InKey, int InValue) { Set(InKey, InValue); }
        public static void SetString(string InKey, string InValue) { Set(InKey, InValue ?? string.Empty); }
    }
}
