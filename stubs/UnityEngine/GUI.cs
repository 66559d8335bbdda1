// Stand-in for Unity's engine (UnityEngine): immediate-mode GUI and GUILayout, shown as text. Not the real engine.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// What OnGUI draws is kept per object for the screen listing. A Button is pressed in the frame
    /// after the host clicked its label; a TextField returns the host's typed text in that frame.
    /// </summary>
    public static class GUI
    {
        internal static GameObject owner;
        internal static List<KeyValuePair<GameObject, string>> shown = new List<KeyValuePair<GameObject, string>>();
        static List<KeyValuePair<GameObject, string>> drawing = new List<KeyValuePair<GameObject, string>>();
        internal static HashSet<string> buttons = new HashSet<string>(), clicks = new HashSet<string>();
        static HashSet<string> drawnButtons = new HashSet<string>(), clicksNow = new HashSet<string>();
        internal static string typed;
        static string typedNow;

        public static Color contentColor { get; set; } = Color.white;

        internal static void BeginFrame()
        {
            drawing = new List<KeyValuePair<GameObject, string>>();
            drawnButtons = new HashSet<string>();
            lock (clicks)
            {
                clicksNow = new HashSet<string>(clicks);
                clicks.Clear();
            }
            typedNow = typed;
            typed = null;
        }

        internal static void EndFrame()
        {
            shown = drawing;
            buttons = drawnButtons;
            owner = null;
        }

        internal static void Show(string text)
        {
            if (owner != null)
            {
                drawing.Add(new KeyValuePair<GameObject, string>(owner, text));
            }
        }

        /// <summary>
        /// Position is ignored here, and the text only goes to the per-object listing; Unity draws
        /// the label inside that rectangle.
        /// </summary>
        public static void Label(Rect position, string text)
        {
            Show(text);
        }

        public static bool Button(Rect position, string text)
        {
            Show("[" + text + "]");
            drawnButtons.Add(text);
            return clicksNow.Contains(text);
        }

        public static string TextField(Rect position, string text, int maxLength)
        {
            string t = typedNow ?? text ?? "";
            if (t.Length > maxLength)
            {
                t = t.Substring(0, maxLength);
            }
            Show("<" + t + ">");
            return t;
        }

        public static string TextField(Rect position, string text)
        {
            return TextField(position, text, int.MaxValue);
        }
    }

    public sealed class GUILayoutOption
    {
    }

    public static class GUILayout
    {
        public static void Label(string text, params GUILayoutOption[] options)
        {
            GUI.Label(default(Rect), text);
        }

        public static bool Button(string text, params GUILayoutOption[] options)
        {
            return GUI.Button(default(Rect), text);
        }

        public static string TextField(string text, params GUILayoutOption[] options)
        {
            return GUI.TextField(default(Rect), text);
        }

        /// <summary>
        /// Empty here, so no area or layout group is opened or closed, while in Unity BeginArea
        /// starts an area that EndArea must close.
        /// </summary>
        public static void BeginArea(Rect screenRect)
        {
        }

        public static void EndArea()
        {
        }
    }
}
