// Stand-in for the Unity engine's Time, Screen and Input (UnityEngine); plain, written from what src/ calls.
// Time runs only when the host steps frames; input is what the host delivers.
namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float realtimeSinceStartup { get; private set; }
        public static int frameCount { get; private set; }
        public static float timeScale { get; set; } = 1f;

        internal static void Advance(float InDeltaTime)
        {
            frameCount++;
            unscaledDeltaTime = InDeltaTime;
            deltaTime = InDeltaTime * timeScale;
            time += deltaTime;
            unscaledTime += InDeltaTime;
            realtimeSinceStartup += InDeltaTime;
        }

        internal static void Reset()
        {
            time = deltaTime = unscaledTime = unscaledDeltaTime = realtimeSinceStartup = 0f;
            frameCount = 0;
            timeScale = 1f;
        }
    }

    public enum ScreenOrientation { Unknown = 0, Portrait = 1, PortraitUpsideDown = 2, LandscapeLeft = 3, LandscapeRight = 4, AutoRotation = 5 }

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
        private static bool pressed;
        private static int downFrame = -1, upFrame = -1, queuedDown, queuedUp;

        public static int touchCount { get; internal set; }
        public static Vector3 mousePosition { get; internal set; }

        public static bool GetMouseButton(int InButton) { return InButton == 0 && pressed; }
        public static bool GetMouseButtonDown(int InButton) { return InButton == 0 && downFrame == Time.frameCount; }
        public static bool GetMouseButtonUp(int InButton) { return InButton == 0 && upFrame == Time.frameCount; }

        // A press or release from the host shows in the frame that follows it.
        internal static void Press(bool InDown, Vector3 InPosition)
        {
            pressed = InDown;
            mousePosition = InPosition;
            if (InDown) queuedDown++;
            else queuedUp++;
        }

        internal static void BeginFrame()
        {
            if (queuedDown > 0) downFrame = Time.frameCount;
            if (queuedUp > 0) upFrame = Time.frameCount;
            queuedDown = queuedUp = 0;
        }

        internal static void Reset()
        {
            pressed = false;
            downFrame = upFrame = -1;
            queuedDown = queuedUp = 0;
            touchCount = 0;
            mousePosition = Vector3.zero;
        }
    }
}
