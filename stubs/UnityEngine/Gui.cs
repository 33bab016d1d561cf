// Stand-in for the Unity engine's immediate-mode GUI (UnityEngine: GUI, GUILayout, GUISkin);
// plain, written from what src/ calls. Nothing is drawn: each OnGUI pass records what it drew (labels as
// text, buttons as "[label]", text fields as "{text}"), a button is pressed and a field typed in when the
// host asks for it (EngineHost.GuiButton / GuiType) in the next pass.
using System.Collections.Generic;

namespace UnityEngine
{
    // Styles are not drawn, so a skin holds none.
    public sealed class GUISkin : ScriptableObject { }

    public sealed class GUILayoutOption
    {
        internal GUILayoutOption() { }
    }

    public class GUI
    {
        public delegate void WindowFunction(int InId);

        internal static readonly List<string> Drawn = new List<string>();
        internal static readonly List<KeyValuePair<string, int>> QueuedButtons = new List<KeyValuePair<string, int>>();
        internal static readonly Dictionary<int, string> QueuedTexts = new Dictionary<int, string>();
        private static List<KeyValuePair<string, int>> pressing = new List<KeyValuePair<string, int>>();
        private static Dictionary<int, string> typing = new Dictionary<int, string>();
        private static readonly Dictionary<string, int> buttonCounts = new Dictionary<string, int>();
        private static int fieldCount;

        public static GUISkin skin { get; set; }

        public static Rect Window(int InId, Rect InRect, WindowFunction InFunction, string InTitle)
        {
            if (!string.IsNullOrEmpty(InTitle)) Drawn.Add(InTitle);
            InFunction(InId);
            return InRect;
        }

        public static void DragWindow(Rect InPosition) { }

        internal static void BeginPass()
        {
            Drawn.Clear();
            buttonCounts.Clear();
            fieldCount = 0;
            pressing = new List<KeyValuePair<string, int>>(QueuedButtons);
            typing = new Dictionary<int, string>(QueuedTexts);
            QueuedButtons.Clear();
            QueuedTexts.Clear();
        }

        internal static bool Button(string InLabel)
        {
            Drawn.Add("[" + InLabel + "]");
            int nth;
            buttonCounts.TryGetValue(InLabel, out nth);
            buttonCounts[InLabel] = nth + 1;
            return pressing.Remove(new KeyValuePair<string, int>(InLabel, nth));
        }

        internal static string TextField(string InText)
        {
            string typed;
            if (typing.TryGetValue(fieldCount++, out typed)) InText = typed;
            Drawn.Add("{" + InText + "}");
            return InText;
        }
    }

    public class GUILayout
    {
        public static bool Button(string InText, params GUILayoutOption[] InOptions) { return GUI.Button(InText); }
        public static string TextField(string InText, params GUILayoutOption[] InOptions) { return GUI.TextField(InText); }
        public static void Label(string InText, params GUILayoutOption[] InOptions) { GUI.Drawn.Add(InText); }
        public static void Space(float InPixels) { }
        public static void BeginHorizontal(params GUILayoutOption[] InOptions) { }
        public static void EndHorizontal() { }
        public static GUILayoutOption Width(float InWidth) { return new GUILayoutOption(); }
    }
}
