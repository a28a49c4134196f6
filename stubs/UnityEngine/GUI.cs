// Stand-in for the Unity engine's immediate-mode GUI and input (assembly UnityEngine): not the engine.
// One OnGUI pass a frame; controls are numbered in the order the pass draws them, from 0.
using System.Collections.Generic;

namespace UnityEngine
{
    public struct Rect
    {
        // Where a control goes on the screen; nothing is rendered here, so it is not kept.
        public Rect(float x, float y, float width, float height) { }
    }

    public enum KeyCode
    {
        H = 104,
    }

    public static class Input
    {
        /// <summary>
        /// Host side: the keys pressed in the next frame.
        /// </summary>
        public static readonly HashSet<KeyCode> KeysDown = new HashSet<KeyCode>();

        public static bool GetKeyDown(KeyCode key) => KeysDown.Contains(key);
    }

    public static class GUI
    {
        /// <summary>
        /// Host side: what the last pass drew, one line a control, such as "TextField 1.5".
        /// </summary>
        public static readonly List<string> Drawn = new List<string>();

        /// <summary>
        /// Host side: the text that the player leaves in a text field in the next pass, by control number.
        /// </summary>
        public static readonly Dictionary<int, string> Typed = new Dictionary<int, string>();

        /// <summary>
        /// Host side: the toggles and buttons that the player clicks in the next pass, by control number.
        /// </summary>
        public static readonly HashSet<int> Clicked = new HashSet<int>();

        public static void Box(Rect position, string text) => Drawn.Add("Box " + text);

        public static void Label(Rect position, string text) => Drawn.Add("Label " + text);

        public static string TextField(Rect position, string text)
        {
            Typed.TryGetValue(Drawn.Count, out string typed);
            text = typed ?? text;
            Drawn.Add("TextField " + text);
            return text;
        }

        public static bool Toggle(Rect position, bool value, string text)
        {
            value ^= Clicked.Contains(Drawn.Count);
            Drawn.Add($"Toggle {value} {text}".TrimEnd());
            return value;
        }

        public static bool Button(Rect position, string text)
        {
            bool clicked = Clicked.Contains(Drawn.Count);
            Drawn.Add("Button " + text);
            return clicked;
        }
    }
}
