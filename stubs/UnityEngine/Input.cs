// Stand-in for UnityEngine.Input and KeyCode (engine stand-in, see README): keys are pressed by the host
// (Engine.PressKey); a pressed key is down on the next frame and released on the frame after.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode { None = 0, Escape = 27, Alpha1 = 49, Alpha2 = 50 }

    public static class Input
    {
        static readonly List<KeyCode> s_pressed = new List<KeyCode>();
        static readonly HashSet<KeyCode> s_down = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> s_up = new HashSet<KeyCode>();

        public static bool GetKeyDown(KeyCode key) { return s_down.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return s_up.Contains(key); }

        internal static void Press(KeyCode key) { s_pressed.Add(key); }

        internal static void NextFrame()
        {
            s_up.Clear();
            s_up.UnionWith(s_down);
            s_down.Clear();
            s_down.UnionWith(s_pressed);
            s_pressed.Clear();
        }
    }
}
