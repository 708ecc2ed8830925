// Stand-in for the Unity engine: keyboard Input; the host presses a key for one frame with Input.Press.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode { Escape = 27, A = 97 }

    public static class Input
    {
        static HashSet<KeyCode> sPressed = new HashSet<KeyCode>(), sNow = new HashSet<KeyCode>();

        // Stand-in only: the key is down (and up) during the next frame.
        public static void Press(string name) { sPressed.Add(Key(name)); }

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

        public static bool GetKeyDown(string name) { return sNow.Contains(Key(name)); }
        public static bool GetKeyUp(KeyCode key) { return sNow.Contains(key); }

        // Unity's key names ("a", "escape") or the KeyCode names.
        static KeyCode Key(string name) { return Enum.Parse<KeyCode>(name, true); }
    }
}
