// Stand-in for the legacy UnityEngine.Input class (Unity engine). It reads key, button, axis and mouse
// states that the host's typed commands or a test set for the coming frame; they are cleared after it.
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace UnityEngine
{
    public static class Input
    {
        static readonly HashSet<string> down = new HashSet<string>();
        static readonly HashSet<string> held = new HashSet<string>();
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        static Input() => Engine.FrameEnded += () => { down.Clear(); held.Clear(); axes.Clear(); mouseScrollDelta = Vector2.zero; };

        public static string KeyName(KeyCode key)
        {
            string n = key.ToString();
            if (n.Length == 1) return n.ToLowerInvariant();
            if (n.StartsWith("Alpha")) return n.Substring(5);
            if (n.StartsWith("JoystickButton")) return "joystick button " + n.Substring(14);
            if (n.StartsWith("Mouse")) return "mouse " + n.Substring(5);
            if (n.EndsWith("Arrow")) return n.Substring(0, n.Length - 5).ToLowerInvariant();
            return Regex.Replace(n, "(?<=[a-z])([A-Z0-9])", " $1").ToLowerInvariant();
        }

        // ---- set by the host or a test, for the coming frame ----
        /// <summary>Presses a key (KeyCode name as Unity spells it: "a", "space", "joystick button 0", "mouse 0") or a button ("Fire1") for one frame.</summary>
        public static void Press(string keyOrButton) { down.Add(keyOrButton); held.Add(keyOrButton); }
        public static void Press(KeyCode key) => Press(KeyName(key));
        public static void SetAxis(string axisName, float value) => axes[axisName] = value;
        public static void SetMousePosition(Vector3 position) => mousePosition = position;

        public static bool GetKey(string name) => held.Contains(name);
        public static bool GetKeyDown(KeyCode key) => down.Contains(KeyName(key));
        public static bool GetKeyDown(string name) => down.Contains(name);
        public static bool GetButtonDown(string buttonName) => down.Contains(buttonName);
        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float v) ? v : 0f;
        public static bool GetMouseButton(int button) => held.Contains("mouse " + button);
        public static bool anyKey => held.Count > 0;
        public static bool anyKeyDown => down.Count > 0;
        public static Vector3 mousePosition { get; private set; }
        public static Vector2 mouseScrollDelta { get; set; }
    }
}
