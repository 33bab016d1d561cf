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
            string path = FilePath;
            if (!File.Exists(path)) return;
            foreach (var pair in JObject.Parse(File.ReadAllText(path)))
            {
                JTokenType type = pair.Value.Type;
                values[pair.Key] = type == JTokenType.Integer ? (int)pair.Value
                    : type == JTokenType.Float ? (float)pair.Value : (object)(string)pair.Value;
            }
        }

        private static Dictionary<string, object> Values
        {
            get
            {
                if (values == null) Load();
                return values;
            }
        }

        private static T Get<T>(string InKey, T InDefault)
        {
            object value;
            return Values.TryGetValue(InKey, out value) && value is T typed ? typed : InDefault;
        }

        private static void Set(string InKey, object InValue)
        {
            Values[InKey] = InValue;
            Save();
        }

        public static int GetInt(string InKey, int InDefault = 0) { return Get(InKey, InDefault); }
        public static float GetFloat(string InKey, float InDefault = 0f) { return Get(InKey, InDefault); }
        public static string GetString(string InKey, string InDefault = "") { return Get(InKey, InDefault); }
        public static void SetInt(string InKey, int InValue) { Set(InKey, InValue); }
        public static void SetFloat(string InKey, float InValue) { Set(InKey, InValue); }
        public static void SetString(string InKey, string InValue) { Set(InKey, InValue ?? string.Empty); }
        public static bool HasKey(string InKey) { return Values.ContainsKey(InKey); }

        public static void DeleteKey(string InKey)
        {
            if (Values.Remove(InKey)) Save();
        }

        public static void DeleteAll()
        {
            Values.Clear();
            Save();
        }

        public static void Save()
        {
            File.WriteAllText(FilePath, JsonConvert.SerializeObject(Values, Formatting.Indented));
        }
    }
}
