// Stand-in for the Unity engine's native player (no Unity counterpart): the host program and the tests drive
// the engine stand-in through this class: screen, folders, scenes, frames, input, IMGUI, pause and quit.
using System;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class EngineHost
    {
        public static void SetScreen(int InWidth, int InHeight)
        {
            Screen.width = InWidth;
            Screen.height = InHeight;
        }

        // InDataFolder holds Resources/ and StreamingAssets/; the persistent folder is created when missing.
        public static void SetFolders(string InDataFolder, string InPersistentDataPath)
        {
            Application.DataFolder = InDataFolder;
            Application.SetPersistentDataPath(InPersistentDataPath);
            Resources.ClearCache();
        }

        public static void RegisterScene(int InBuildIndex, string InName, Action InCreate)
        {
            SceneManager.Register(InBuildIndex, InName, InCreate);
        }

        // One frame: scene loads, Start, Update, coroutines, LateUpdate, OnGUI, end-of-frame destroys.
        public static void Step(float InDeltaTime = 1f / 30f)
        {
            Engine.Frame(InDeltaTime);
        }

        public static void StepSeconds(float InSeconds)
        {
            int frames = (int)Math.Ceiling(InSeconds * 30f - 1e-3f);
            for (int i = 0; i < frames; i++) Step(1f / 30f);
        }

        public static void PointerDown(GameObject InTarget) { PointerInput.Down(InTarget); }

        public static void PointerEnter(GameObject InTarget) { PointerInput.Enter(InTarget); }

        public static void PointerUp() { PointerInput.Up(); }

        public static void Click(GameObject InTarget)
        {
            if (PointerInput.Down(InTarget)) PointerInput.Up(true);
        }

        public static void SetTouchCount(int InCount) { Input.touchCount = InCount; }

        public static void GuiButton(string InLabel, int InNth = 0)
        {
            GUI.QueuedButtons.Add(new KeyValuePair<string, int>(InLabel, InNth));
        }

        public static void GuiType(int InNth, string InText) { GUI.QueuedTexts[InNth] = InText; }

        public static void Pause(bool InPaused)
        {
            foreach (MonoBehaviour mb in Engine.LiveBehaviours()) Engine.Send(mb, "OnApplicationPause", InPaused);
        }

        public static void Quit()
        {
            foreach (MonoBehaviour mb in Engine.LiveBehaviours()) Engine.Send(mb, "OnApplicationQuit");
        }

        // For tests: destroys every object (kept ones too) and clears scenes, time, input and caches.
        public static void Reset()
        {
            Engine.Reset();
            SceneManager.Reset();
            Time.Reset();
            Input.Reset();
            PointerInput.Reset();
            Resources.ClearCache();
            GUI.QueuedButtons.Clear();
            GUI.QueuedTexts.Clear();
            GUI.Drawn.Clear();
            AndroidJavaObject.ClearMessages();
        }

        public static IList<GameObject> Roots { get { return Engine.Roots.ToArray(); } }

        public static GameObject FindById(int InInstanceId)
        {
            foreach (GameObject go in Engine.SceneObjects(false))
            {
                if (go.GetInstanceID() == InInstanceId) return go;
            }
            return null;
        }

        public static IList<string> GuiLabels { get { return GUI.Drawn.ToArray(); } }
    }
}
