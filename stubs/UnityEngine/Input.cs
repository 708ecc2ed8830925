// Stand-in for the Unity engine: keyboard Input; the host presses a key for one frame with Input.Press.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Delete = 127, UpArrow = 273, DownArrow, RightArrow, LeftArrow
    }

    public static class Input
    {
        static HashSet<KeyCode> sPressed = new HashSet<KeyCode>(), sNow = new HashSet<KeyCode>();

        // Stand-in only: the key is down (and up) during the next frame.
        public static void Press(KeyCode key) { sPressed.Add(key); }
        public static void Press(string name) { Press(Key(name)); }

        internal static void NextFrame()
        {
            sNow = sPressed;
            sPressed = new HashSet<KeyCode>();
        }

        internal static void Clear()
        {
            sNow.Clear();
            sPressed.Clear();
        }

        public static bool GetKey(KeyCode key) { return sNow.Contains(key); }
        public static bool GetKey(string name) { return sNow.Contains(Key(name)); }
        public static bool GetKeyDown(KeyCode key) { return sNow.Contains(key); }
        public static bool GetKeyDown(string name) { return sNow.Contains(Key(name)); }
        public static bool GetKeyUp(KeyCode key) { return sNow.Contains(key); }
        public static bool GetKeyUp(string name) { return sNow.Contains(Key(name)); }

        // Unity's key names: "a", "1", "escape", "space", "up"...
        static KeyCode Key(string name)
        {
            if (name.Length == 1 && char.IsDigit(name[0])) return KeyCode.Alpha0 + (name[0] - '0');
            if (name == "up" || name == "down" || name == "left" || name == "right") name += "arrow";
            return (KeyCode)Enum.Parse(typeof(KeyCode), name.Replace(" ", ""), true);
        }
    }
}
