// Stand-in for Unity's Input: axes, buttons and keys set by the host (Input.SetAxis / Input.SetButton).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        private static readonly Dictionary<string, float> s_Axes = new Dictionary<string, float>();
        private static readonly HashSet<string> s_Held = new HashSet<string>();
        private static readonly HashSet<string> s_Down = new HashSet<string>();
        private static readonly HashSet<string> s_Up = new HashSet<string>();

        // Stand-in only: sets an axis value read by GetAxis/GetAxisRaw until changed.
        public static void SetAxis(string name, float value) => s_Axes[name] = value;

        // Stand-in only: presses or releases a button or key (KeyCode names, e.g. "Escape");
        // GetButtonDown/GetKeyDown (Up) answer true until the end of the next frame.
        public static void SetButton(string name, bool down)
        {
            string key = Enum.TryParse(name, true, out KeyCode kc) ? kc.ToString() : name;
            if (down ? s_Held.Add(key) : s_Held.Remove(key)) (down ? s_Down : s_Up).Add(key);
        }

        /// <summary>
        /// An axis that was never set gives 0 here. Likewise, GetButton and GetKey(string) give
        /// false for an unknown name. Unity throws an ArgumentException for an axis, button or key
        /// name that is not set up.
        /// </summary>
        public static float GetAxis(string axisName) => s_Axes.TryGetValue(axisName, out var v) ? v : 0f;
        /// <summary>
        /// Returns the same stored value as GetAxis, with no smoothing on either. In Unity, GetAxis
        /// smooths its input and GetAxisRaw does not.
        /// </summary>
        public static float GetAxisRaw(string axisName) => GetAxis(axisName);

        public static bool GetButton(string buttonName) => s_Held.Contains(buttonName);
        public static bool GetButtonDown(string buttonName) => s_Down.Contains(buttonName);

        public static bool GetKey(KeyCode key) => s_Held.Contains(key.ToString());
        public static bool GetKeyDown(KeyCode key) => s_Down.Contains(key.ToString());
        public static bool GetKeyUp(KeyCode key) => s_Up.Contains(key.ToString());
        public static bool GetKey(string name) => s_Held.Contains(KeyName(name));
        public static bool GetKeyDown(string name) => s_Down.Contains(KeyName(name));
        public static bool GetKeyUp(string name) => s_Up.Contains(KeyName(name));

        private static string KeyName(string name) => Enum.TryParse(name, true, out KeyCode kc) ? kc.ToString() : name;

        internal static void EndFrame()
        {
            s_Down.Clear();
            s_Up.Clear();
        }

        internal static void ResetAll()
        {
            s_Axes.Clear();
            s_Held.Clear();
            EndFrame();
        }
    }

    public enum KeyCode
    {
        None = 0,
        Backspace = 8,
        Tab = 9,
        Return = 13,
        Escape = 27,
        Space = 32,
        UpArrow = 273,
        DownArrow = 274,
        RightArrow = 275,
        LeftArrow = 276,
        PageUp = 280,
        PageDown = 281
    }
}
