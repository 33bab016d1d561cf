// Stand-in for the Unity engine's scene management (UnityEngine.SceneManagement); plain, written from what
// src/ calls. Scenes are not written: the host registers, per build index, what a scene creates.
// A load happens at the start of the next frame; a single load first destroys every object not kept by
// DontDestroyOnLoad.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single = 0, Additive = 1 }

    public struct Scene
    {
        public int buildIndex { get; internal set; }
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        private sealed class PendingLoad
        {
            public int BuildIndex;
            public LoadSceneMode Mode;
            public AsyncOperation Operation;
        }

        private static readonly Dictionary<int, KeyValuePair<string, Action>> scenes = new Dictionary<int, KeyValuePair<string, Action>>();
        private static readonly List<PendingLoad> pending = new List<PendingLoad>();
        private static Scene active = new Scene { buildIndex = -1, name = string.Empty };

        internal static void Register(int InBuildIndex, string InName, Action InCreate)
        {
            scenes[InBuildIndex] = new KeyValuePair<string, Action>(InName, InCreate);
        }

        public static Scene GetActiveScene() { return active; }

        public static void LoadScene(int InBuildIndex)
        {
            LoadSceneAsync(InBuildIndex, LoadSceneMode.Single);
        }

        public static AsyncOperation LoadSceneAsync(int InBuildIndex, LoadSceneMode InMode)
        {
            if (!scenes.ContainsKey(InBuildIndex))
            {
                Debug.LogError("Scene with build index " + InBuildIndex + " couldn't be loaded because it has not been added to the build settings.");
                return null;
            }
            AsyncOperation operation = new AsyncOperation();
            pending.Add(new PendingLoad { BuildIndex = InBuildIndex, Mode = InMode, Operation = operation });
            return operation;
        }

        // Called at the start of a frame; a load held by allowSceneActivation waits.
        internal static void RunPendingLoads()
        {
            foreach (PendingLoad load in pending.ToArray())
            {
                if (!load.Operation.allowSceneActivation) continue;
                pending.Remove(load);
                var scene = scenes[load.BuildIndex];
                if (load.Mode == LoadSceneMode.Single)
                {
                    foreach (GameObject root in Engine.Roots.ToArray())
                    {
                        if (!root.m_KeepOnLoad) Engine.DestroyNow(root);
                    }
                    active = new Scene { buildIndex = load.BuildIndex, name = scene.Key };
                }
                try
                {
                    scene.Value?.Invoke();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
                load.Operation.Complete();
            }
        }

        internal static void Reset()
        {
            scenes.Clear();
            pending.Clear();
            active = new Scene { buildIndex = -1, name = string.Empty };
        }
    }
}
