// Stand-in for the Unity engine's AssetBundle (UnityEngine); plain, written from what src/ calls.
// A bundle file is a JSON object, asset name -> asset (built by AssetFactory as the caller's type asks).
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    public sealed class AssetBundle : Object
    {
        private JObject assets;

        public static AssetBundle LoadFromFile(string InPath)
        {
            if (!File.Exists(InPath))
            {
                Debug.LogError("Unable to open archive file: " + InPath);
                return null;
            }
            return new AssetBundle { assets = JObject.Parse(File.ReadAllText(InPath)), name = Path.GetFileName(InPath) };
        }

        public string[] GetAllAssetNames()
        {
            return new List<string>(((IDictionary<string, JToken>)assets).Keys).ToArray();
        }

        public T LoadAsset<T>(string InName) where T : Object
        {
            JToken json = assets[InName];
            return json == null ? null : (T)AssetFactory.Create(typeof(T), InName, json);
        }

        // Assets already loaded stay alive either way; the bundle can no longer load.
        public void Unload(bool InUnloadAllLoadedObjects)
        {
            assets = null;
            m_Destroyed = true;
        }
    }
}
