/*
 * Loads and caches game assets: theme sprites from per-theme asset bundles, prefabs and sprite
 * atlases from Resources, and single assets from arbitrary bundles. Init must run before anything
 * else; it creates the pools and loads the theme of the chapter that holds the player's current
 * level. Objects implementing ITheme register for theme changes. UpdateTheme swaps the sprite set
 * and then passes the new theme config to each registered object. Each bundle opened here is
 * unloaded with false after its assets are read, so the loaded assets stay alive.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Framework.Tools;
using UnityEngine;
using UnityEngine.U2D;
using WordTown.Manager;
using ThirdParty.Debug;

namespace WordTown.ResourcesAPI
{
    /// <summary>
    /// 资源管理
    /// </summary>
    public class ResourcesManager : Singleton<ResourcesManager>
    {
        private Dictionary<string, SpriteAtlas> atlasPools;

        private string themeAbPath;

        private Dictionary<uint, ITheme> themeDict;

        private Dictionary<string, Sprite> themeSprite;

        public void Init(int InSpritePoolsCapacity = 10)
        {
            atlasPools = new Dictionary<string, SpriteAtlas>(InSpritePoolsCapacity);
            prefabPool = new Dictionary<string, GameObject>(InSpritePoolsCapacity);
            themeDict = new Dictionary<uint, ITheme>(216);
            themeSprite = new Dictionary<string, Sprite>(18);
            themeAbPath = Path.Combine(Application.streamingAssetsPath, "Prop");

            // Resolves the starting theme in two lookups: the current level's config gives its
            // chapter, and the chapter's config gives the theme id.
            var levelCfg = Singleton<DataManager>.Instance.SelectConfigById<SQLite3TableDataTmp.LevelConfig>(DataManager.Player.CurrentLevel, true);
            var chapterCfg = Singleton<DataManager>.Instance.SelectConfigById<SQLite3TableDataTmp.ChapterConfig>(levelCfg.ChapterId, true);
            LoadTheme(chapterCfg.ThemeId);
        }

        /// <summary>
        /// 当前主题配置
        /// </summary>
        public SQLite3TableDataTmp.ThemeConfig ThemeCfg { get; private set; }
        /// <summary>
        /// 加载主题资源
        /// </summary>
        /// <param name="InThemeId"></param>
        private void LoadTheme(int InThemeId)
        {
            // ThemeCfg is null before the first load. After that, asking for the theme that is
            // already loaded does nothing and keeps the existing sprites.
            if (null != ThemeCfg && ThemeCfg.Id == InThemeId)
            {
                return;
            }

            ThemeCfg = Singleton<DataManager>.Instance.SelectConfigById<SQLite3TableDataTmp.ThemeConfig>(InThemeId, true);

            // The previous theme's sprites are destroyed, including their assets (second argument
            // true), before the new set replaces them.
            if (null != themeSprite)
            {
                foreach (var item in themeSprite)
                {
                    UnityEngine.Object.DestroyImmediate(item.Value, true);
                }

                themeSprite.Clear();
            }

            // The bundle file is named after the theme id inside StreamingAssets/Prop, e.g. Prop/3
            // for theme 3. Every asset in it is loaded as a Sprite and keyed by the sprite's own
            // name, so two sprites with the same name make Dictionary.Add throw.
            AssetBundle ab = AssetBundle.LoadFromFile(Path.Combine(themeAbPath, InThemeId.ToString()));
            string[] assetAry = ab.GetAllAssetNames();

            for (int i = 0, length = assetAry.Length; i < length; i++)
            {
                Sprite sp = ab.LoadAsset<Sprite>(assetAry[i]);
                themeSprite.Add(sp.name, sp);
            }

            ab.Unload(false);
        }
        /// <summary>
        /// 获取主题相关sprite
        /// </summary>
        /// <param name="InSpriteName"></param>
        /// <returns></returns>
        public Sprite GetThemeSprite(string InSpriteName)
        {
            // Returns null for a name that is not in the current theme's set.
            Sprite sp = null;

            themeSprite.TryGetValue(InSpriteName, out sp);

            return sp;
        }

        /// <summary>
        /// Static counter shared by all instances. The first registration gets key 1, and each one
        /// after that gets the next integer.
        /// </summary>
        private static uint themeKey = 0;
        /// <summary>
        /// 需要修改主题的UI组件请注册
        /// 如果销毁时无法卸载请调用UnRegisterTheme
        /// </summary>
        public void RegisterTheme(ITheme InTheme)
        {
            // The key is written into the ITheme itself so that UnRegisterTheme can find its entry
            // later.
            InTheme.Key = ++themeKey;
            themeDict.Add(InTheme.Key, InTheme);
        }
        /// <summary>
        /// 卸载主题
        /// </summary>
        /// <param name="InTheme"></param>
        public void UnRegisterTheme(ITheme InTheme)
        {
            // Unknown or already removed keys are ignored.
            if (themeDict.ContainsKey(InTheme.Key))
            {
                themeDict.Remove(InTheme.Key);
            }
        }

        /// <summary>
        ///更新主题信息
        /// </summary>
        /// <param name="InThemeId"></param>
        public void UpdateTheme(int InThemeId)
        {
            // If the id matches the loaded theme, LoadTheme returns early, but every registered
            // object is still notified with the current config.
            LoadTheme(InThemeId);

            foreach (var item in themeDict)
            {
                item.Value.UpdateTheme(ThemeCfg);
            }
        }

        /// <summary>
        /// 加载资源
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="InPath"></param>
        /// <returns></returns>
        public T Load<T>(string InPath) where T : UnityEngine.Object
        {
            // No caching here; each call goes straight to Resources.Load.
            return Resources.Load<T>(InPath);
        }

        private Dictionary<string, GameObject> prefabPool;
        /// <summary>
        /// 加载预制体
        /// </summary>
        /// <param name="InPrefabPath"></param>
        /// <param name="InParent"></param>
        /// <param name="InStoreToPool"></param>
        /// <returns></returns>
        public GameObject LoadPrefab(string InPrefabPath, Transform InParent = null, bool InStoreToPool = true)
        {
            // With pooling, the loaded prefab is cached by path, including a null result, so a
            // missing prefab is reported on every call without another load. Each call returns a
            // fresh instance, parented to InParent when one is given.
            GameObject prefab;

            if (InStoreToPool)
            {
                if (!prefabPool.TryGetValue(InPrefabPath, out prefab))
                {
                    prefab = Resources.Load<GameObject>(InPrefabPath);
                    prefabPool.Add(InPrefabPath, prefab);
                }

                if (null == prefab)
                {
                    Log.Warning(InPrefabPath + " Not Found!");
                    return null;
                }

                return null == InParent ? GameObject.Instantiate(prefab) : GameObject.Instantiate(prefab, InParent);
            }

            // Without pooling, the prefab is loaded from Resources on every call and never stored.
            prefab = Resources.Load<GameObject>(InPrefabPath);

            if (null == prefab)
            {
                Log.Warning(InPrefabPath + " Not Found!");
                return null;
            }

            return null == InParent ? GameObject.Instantiate(prefab) : GameObject.Instantiate(prefab, InParent);
        }

        /// <summary>
        /// 使用Coroutine加载AB包中的资源, 加载成功后回调
        /// </summary>
        /// <param name="InAbPath">ab包路径</param>
        /// <param name="InAbName">资源名</param>
        /// <param name="InLoadAction">回掉方法</param>
        /// <returns></returns>
        public IEnumerator LoadAssetBundle<T>(string InAbPath, string InAbName, Action<T> InLoadAction) where T : UnityEngine.Object
        {
            // The callback runs synchronously before the first yield, and only when the asset
            // exists. The bundle is unloaded at the following end of frame, and the loaded asset
            // stays usable.
            AssetBundle ab = AssetBundle.LoadFromFile(InAbPath);

            T asset = ab.LoadAsset<T>(InAbName);

            if (null == asset)
            {
                Debug.LogError(InAbPath + " Not found!");
            }
            else
            {
                InLoadAction(asset);
            }

            yield return new WaitForEndOfFrame();
            ab.Unload(false);
        }

        /// <summary>
        /// 读取本体资源
        /// </summary>
        /// <param name="InAbPath"></param>
        /// <param name="InAbName"></param>
        /// <returns></returns>
        public T LoadAssetBundle<T>(string InAbPath, string InAbName) where T : UnityEngine.Object
        {
            // Synchronous variant: it unloads the bundle before returning, and returns the asset,
            // or null after logging an error.
            var ab = AssetBundle.LoadFromFile(InAbPath);
            var item = ab.LoadAsset<T>(InAbName);

            if (null == item)
            {
                Debug.LogError(InAbPath + " Not found!");
            }

            ab.Unload(false);

            return item;
        }

        /// <summary>
        /// Loads from Resources on every call; LoadSprite adds the caching on top.
        /// </summary>
        public SpriteAtlas GetSpriteAtlas(string InPath)
        {
            return Resources.Load<SpriteAtlas>(InPath);
        }

        /// <summary>
        /// 加载图集资源
        /// </summary>
        /// <param name="InAtlasPath"></param>
        /// <param name="InSpriteName"></param>
        /// <returns></returns>
        public Sprite LoadSprite(string InAtlasPath, string InSpriteName)
        {
            SpriteAtlas spriteAtlas;

            // An atlas found in Resources goes into the pool on its first use.
            if (!atlasPools.ContainsKey(InAtlasPath) && null != (spriteAtlas = GetSpriteAtlas(InAtlasPath)))
            {
                atlasPools.Add(InAtlasPath, spriteAtlas);
            }

            // A present key with a null value means the atlas object was destroyed. A missing key
            // means no such atlas is in Resources.
            if (atlasPools.TryGetValue(InAtlasPath, out spriteAtlas))
            {
                if (null == spriteAtlas)
                {
                    Log.Error(InAtlasPath + " deleted.");
                    return null;
                }

                return spriteAtlas.GetSprite(InSpriteName);
            }

            Log.Error("Please init first!");
            return null;
        }
    }
}
