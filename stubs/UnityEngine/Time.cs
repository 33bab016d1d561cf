// Stand-in for the Unity engine's Time, Screen and Input (UnityEngine); plain, written from what src/ calls.
// Time runs only when the host steps frames; input is what the host delivers.
namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float realtimeSinceStartup { get; private set; }
        public static int frameCount { get; private set; }

        internal static void Advance(float InDeltaTime)
        {
            frameCount++;
            deltaTime = InDeltaTime;
            time += InDeltaTime;
            realtimeSinceStartup += InDeltaTime;
        }

        internal static void Reset()
        {
            time = deltaTime = realtimeSinceStartup = 0f;
            frameCount = 0;
        }
    }

    public enum ScreenOrientation { Portrait = 1 }

    public static class Screen
    {
        public static int width { get; internal set; } = 720;
        public static int height { get; internal set; } = 1280;
        public static ScreenOrientation orientation { get; set; } = ScreenOrientation.Portrait;
        public static bool autorotateToPortrait { get; set; } = true;
        public static bool autorotateToPortraitUpsideDown { get; set; } = true;
        public static bool autorotateToLandscapeLeft { get; set; } = true;
        public static bool autorotateToLandscapeRight { get; set; } = true;
    }

    public static class Input
    {
        private static bool released;
        private static int upFrame = -1;

        public static int touchCount { get; internal set; }

        public static bool GetMouseButtonUp(int InButton) { return InButton == 0 && upFrame == Time.frameCount; }

        // A release from the host shows in the frame that follows it.
        internal static void Release() { released = true; }

        internal static void BeginFrame()
        {
            if (released) upFrame = Time.frameCount;
            released = false;
        }

        internal static void Reset()
        {
            released = false;
            upFrame = -1;
            touchCount = 0;
        }
    }
}
