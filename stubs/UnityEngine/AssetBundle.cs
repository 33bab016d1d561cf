// Stand-in for the Unity engine's AssetBundle (UnityEngine); plain, written from what src/ calls.
// A bundle file is a JSON object, asset name -> asset (built by AssetFactory as the caller's type asks).
using System;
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
            List<string> names = new List<string>();
            foreach (var pair in assets) names.Add(pair.Key);
            return names.ToArray();
        }

        public T LoadAsset<T>(string InName) where T : Object
        {
            return LoadAsset(InName, typeof(T)) as T;
        }

        // Looks the name up exactly, then ignoring case, as bundle names are case-insensitive.
        public Object LoadAsset(string InName, Type InType)
        {
            if (assets == null) return null;
            JToken json = assets.GetValue(InName) ?? assets.GetValue(InName, StringComparison.OrdinalIgnoreCase);
            return json == null ? null : AssetFactory.Create(InType, InName, json);
        }

        // Assets already loaded stay alive either way; the bundle can no longer load.
        public void Unload(bool InUnloadAllLoadedObjects)
        {
            assets = null;
            m_Destroyed = true;
        }
    }
}
