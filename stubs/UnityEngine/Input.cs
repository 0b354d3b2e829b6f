// Stand-in for the game engine's UnityEngine.Input: there is no device, so nothing is pressed or touched unless a
// test sets it through Input.SetKey / SetMouseButton / SetTouches / mousePosition (no registry serves the engine).
// Key and button "down"/"up" last for the frame in which they were set.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Input
    {
        private static readonly HashSet<KeyCode> Held = new HashSet<KeyCode>();
        private static readonly Dictionary<KeyCode, int> Down = new Dictionary<KeyCode, int>();
        private static readonly Dictionary<KeyCode, int> Up = new Dictionary<KeyCode, int>();
        private static readonly HashSet<string> HeldButtons = new HashSet<string>();
        private static readonly Dictionary<string, int> UpButtons = new Dictionary<string, int>();
        private static Touch[] _touches = new Touch[0];

        public static Vector3 mousePosition { get; set; }
        public static bool multiTouchEnabled { get; set; } = true;
        public static int touchCount { get { return _touches.Length; } }
        public static Touch[] touches { get { return (Touch[])_touches.Clone(); } }

        public static void SetKey(KeyCode key, bool pressed)
        {
            if (pressed && Held.Add(key)) Down[key] = Time.frameCount + 1;
            if (!pressed && Held.Remove(key)) Up[key] = Time.frameCount + 1;
        }

        public static void SetButton(string buttonName, bool pressed)
        {
            if (pressed) HeldButtons.Add(buttonName);
            else if (HeldButtons.Remove(buttonName)) UpButtons[buttonName] = Time.frameCount + 1;
        }

        public static void SetMouseButton(int button, bool pressed) { SetKey(KeyCode.Mouse0 + button, pressed); }

        public static void SetTouches(params Touch[] touches) { _touches = touches ?? new Touch[0]; }

        private static bool Now(Dictionary<KeyCode, int> d, KeyCode k) { int f; return d.TryGetValue(k, out f) && f == Time.frameCount; }

        public static bool GetKey(KeyCode key) { return Held.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return Now(Down, key); }
        public static bool GetKeyUp(KeyCode key) { return Now(Up, key); }
        public static bool GetMouseButtonDown(int button) { return GetKeyDown(KeyCode.Mouse0 + button); }
        public static bool GetButtonUp(string buttonName) { int f; return UpButtons.TryGetValue(buttonName, out f) && f == Time.frameCount; }
        public static Touch GetTouch(int index) { return _touches[index]; }

        /// <summary>
        /// This clears held keys, buttons and touches until a test sets them again; Unity zeroes
        /// input for one frame only.
        /// </summary>
        public static void ResetInputAxes()
        {
            Held.Clear();
            Down.Clear();
            Up.Clear();
            HeldButtons.Clear();
            UpButtons.Clear();
            _touches = new Touch[0];
        }
    }
}
