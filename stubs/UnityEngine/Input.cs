// Stand-in for Unity's Input: key and axis state set by the host (EngineHost.SetKey/SetAxis). GetKeyDown/GetKeyUp
// are true only in the frame in which the state changed.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        private static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> up = new HashSet<KeyCode>();
        private static readonly Dictionary<KeyCode, bool> pending = new Dictionary<KeyCode, bool>();
        private static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        public static float GetAxis(string axisName)
        {
            float v;
            return axes.TryGetValue(axisName, out v) ? v : 0f;
        }
        public static bool GetKey(KeyCode key) { return held.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return up.Contains(key); }

        // The mouse buttons are held as the keys Mouse0, Mouse1... would be: by button number.
        private static readonly HashSet<int> mouseHeld = new HashSet<int>();
        private static readonly HashSet<int> mouseDown = new HashSet<int>();
        private static readonly HashSet<int> mouseUp = new HashSet<int>();
        private static readonly Dictionary<int, bool> mousePending = new Dictionary<int, bool>();
        public static Vector3 mousePosition { get; internal set; }

        // A joystick's name stands at its index while it is connected (an empty name once it is gone).
        internal static string[] joystickNames = new string[0];
        public static string[] GetJoystickNames() { return (string[])joystickNames.Clone(); }
        public static bool GetMouseButtonDown(int button) { return mouseDown.Contains(button); }
        public static bool GetMouseButtonUp(int button) { return mouseUp.Contains(button); }
        internal static void SetMouseButton(int button, bool pressed) { mousePending[button] = pressed; }

        internal static void SetKey(KeyCode key, bool pressed) { pending[key] = pressed; }
        internal static void SetAxis(string name, float value) { axes[name] = value; }

        // At the start of a frame: the key changes set since the last frame take effect.
        internal static void BeginFrame()
        {
            down.Clear();
            up.Clear();
            foreach (KeyValuePair<KeyCode, bool> change in pending)
            {
                if (change.Value && held.Add(change.Key)) down.Add(change.Key);
                if (!change.Value && held.Remove(change.Key)) up.Add(change.Key);
            }
            pending.Clear();
            mouseDown.Clear();
            mouseUp.Clear();
            foreach (KeyValuePair<int, bool> change in mousePending)
            {
                if (change.Value && mouseHeld.Add(change.Key)) mouseDown.Add(change.Key);
                if (!change.Value && mouseHeld.Remove(change.Key)) mouseUp.Add(change.Key);
            }
            mousePending.Clear();
        }

        internal static void Reset()
        {
            held.Clear(); down.Clear(); up.Clear(); pending.Clear(); axes.Clear();
            mouseHeld.Clear(); mouseDown.Clear(); mouseUp.Clear(); mousePending.Clear(); mousePosition = Vector3.zero;
            joystickNames = new string[0];
        }
    }
}
