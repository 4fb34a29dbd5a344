// Stand-in for Unity's Input: the host presses buttons and keys (down for one frame), holds axes and names
// the connected joysticks; the game reads them as it reads Unity's input manager.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode { J, K, L, M, N, O }

    public static class Input
    {
        static readonly HashSet<string> buttonsDown = new HashSet<string>();
        static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        static string[] joysticks = new string[0];

        static string Checked(string name) => name ?? throw new ArgumentException("Input Button or Axis is not setup (null name)");

        public static bool GetButtonDown(string buttonName) => buttonsDown.Contains(Checked(buttonName));
        public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);
        public static float GetAxis(string axisName) => axes.TryGetValue(Checked(axisName), out var v) ? v : 0;
        public static float GetAxisRaw(string axisName) => GetAxis(axisName);
        public static string[] GetJoystickNames() => (string[])joysticks.Clone();
        public static bool anyKeyDown => buttonsDown.Count > 0 || keysDown.Count > 0;

        // Host: a key (KeyCode name) or a button is down for the next frame.
        public static void Press(string name)
        {
            if (Enum.TryParse<KeyCode>(name, out var key)) keysDown.Add(key);
            else buttonsDown.Add(name);
        }

        // Host: holds an axis at a value until changed.
        public static void Hold(string axis, float value) => axes[axis] = value;

        // Host: the connected joysticks, as Unity names them.
        public static void SetJoystickNames(params string[] names) => joysticks = (string[])names.Clone();

        internal static void EndFrame()
        {
            buttonsDown.Clear();
            keysDown.Clear();
        }

        internal static void Reset()
        {
            EndFrame();
            axes.Clear();
            joysticks = new string[0];
        }
    }
}
