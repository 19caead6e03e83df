// Stand-in for Unity's immediate-mode GUILayout. Nothing is drawn: the host queues a button
// click by its text, or typed text by the label drawn before a field, for the next OnGUI pass.
using System.Collections.Generic;

namespace UnityEngine
{
    public class GUILayoutOption { }

    public static class GUILayout
    {
        static readonly HashSet<string> clicks = new HashSet<string>();
        static readonly Dictionary<string, string> typed = new Dictionary<string, string>();
        static string lastLabel;
        static List<string> drawing = new List<string>();

        // What the last OnGUI pass drew: buttons and toggles by text, fields as "label: text".
        public static List<string> Drawn = new List<string>();

        public static void QueueClick(string text) { clicks.Add(text); }
        public static void QueueText(string label, string text) { typed[label.Trim()] = text; }

        internal static void EndFrame()
        {
            clicks.Clear();
            typed.Clear();
            Drawn = drawing;
            drawing = new List<string>();
            lastLabel = null;
        }

        public static bool Button(string text, params GUILayoutOption[] options)
        {
            drawing.Add(text);
            return clicks.Remove(text);
        }

        public static void Label(string text, params GUILayoutOption[] options)
        {
            lastLabel = text;
        }

        public static string TextField(string text, params GUILayoutOption[] options)
        {
            if (lastLabel != null && typed.TryGetValue(lastLabel.Trim(), out var value))
            {
                typed.Remove(lastLabel.Trim());
                text = value;
            }
            drawing.Add(lastLabel?.Trim() + ": " + text);
            return text;
        }

        public static bool Toggle(bool value, string text, params GUILayoutOption[] options)
        {
            drawing.Add(text);
            return clicks.Remove(text) ? !value : value;
        }

        public static float HorizontalSlider(float value, float leftValue, float rightValue, params GUILayoutOption[] options)
        {
            return Mathf.Clamp(value, leftValue, rightValue);
        }

        public static int SelectionGrid(int selected, string[] texts, int xCount, params GUILayoutOption[] options)
        {
            // Each cell is drawn and clicked as a button of its text.
            for (int i = 0; i < texts.Length; i++)
            {
                if (Button(texts[i])) selected = i;
            }
            return selected;
        }

        public static void BeginHorizontal(params GUILayoutOption[] options) { }
        public static void EndHorizontal() { }
        public static void BeginVertical(params GUILayoutOption[] options) { }
        public static void EndVertical() { }
        public static GUILayoutOption Width(float width) { return new GUILayoutOption(); }
        public static GUILayoutOption Height(float height) { return new GUILayoutOption(); }
        public static GUILayoutOption MinWidth(float width) { return new GUILayoutOption(); }
    }
}
