// Stand-in for Unity's Input: keys, mouse buttons, mouse position and typed text, scripted by the player
// or a test. A scripted press goes down at the next frame; GetKeyDown/GetMouseButtonDown hold for that one
// frame, GetKey/GetMouseButton until the frame of the release.
using System.Collections.Generic;

namespace UnityEngine
{
    public static partial class Input
    {
        // Per key and mouse button: the frame it goes down and the frame it comes up.
        static readonly Dictionary<KeyCode, (int down, int up)> s_keys = new Dictionary<KeyCode, (int, int)>();
        static readonly Dictionary<int, (int down, int up)> s_mouse = new Dictionary<int, (int, int)>();
        static string s_typed = "";
        static int s_typedFrame = -1;

        static Input() { Player.ResetHooks += ResetKeysAndMouse; }

        static void ResetKeysAndMouse()
        {
            s_keys.Clear(); s_mouse.Clear(); s_typed = ""; s_typedFrame = -1;
            mousePosition = Vector3.zero;
        }

        static int Next { get { return Time.frameCount + 1; } }
        static bool IsDown((int down, int up) s) { return s.down == Time.frameCount; }
        static bool IsHeld((int down, int up) s) { return s.down <= Time.frameCount && Time.frameCount < s.up; }
        static bool IsUp((int down, int up) s) { return s.up == Time.frameCount; }

        // --- scripting (the player or a test) ---

        /// <summary>The key goes down at the next frame and stays held until ReleaseKey.</summary>
        public static void PressKey(KeyCode key) { s_keys[key] = (Next, int.MaxValue); }
        /// <summary>The key comes up at the next frame (or the frame after it went down).</summary>
        public static void ReleaseKey(KeyCode key)
        {
            if (s_keys.TryGetValue(key, out var s)) s_keys[key] = (s.down, System.Math.Max(Next, s.down + 1));
        }
        /// <summary>Down at the next frame, up at the one after.</summary>
        public static void TapKey(KeyCode key) { PressKey(key); ReleaseKey(key); }

        public static void PressMouse(int button) { s_mouse[button] = (Next, int.MaxValue); }
        public static void ReleaseMouse(int button)
        {
            if (s_mouse.TryGetValue(button, out var s)) s_mouse[button] = (s.down, System.Math.Max(Next, s.down + 1));
        }
        /// <summary>Moves the mouse to a screen point (pixels, y up) and clicks the button there.</summary>
        public static void Click(Vector2 position, int button = 0) { mousePosition = position; PressMouse(button); ReleaseMouse(button); }
        /// <summary>Text typed during the next frame ('\b' deletes a character).</summary>
        public static void TypeText(string text)
        {
            if (s_typedFrame != Next) s_typed = "";
            s_typed += text;
            s_typedFrame = Next;
        }

        // --- what the game reads ---

        public static bool GetKeyDown(KeyCode key) { return s_keys.TryGetValue(key, out var s) && IsDown(s); }
        public static bool GetKey(KeyCode key) { return s_keys.TryGetValue(key, out var s) && IsHeld(s); }
        public static bool GetKeyUp(KeyCode key) { return s_keys.TryGetValue(key, out var s) && IsUp(s); }
        public static bool GetMouseButtonDown(int button) { return s_mouse.TryGetValue(button, out var s) && IsDown(s); }
        public static bool GetMouseButton(int button) { return s_mouse.TryGetValue(button, out var s) && IsHeld(s); }
        public static bool GetMouseButtonUp(int button) { return s_mouse.TryGetValue(button, out var s) && IsUp(s); }
        /// <summary>The mouse position in screen pixels, origin at the bottom left.</summary>
        public static Vector3 mousePosition { get; set; }
        /// <summary>The characters typed this frame.</summary>
        public static string inputString { get { return s_typedFrame == Time.frameCount ? s_typed : ""; } }
    }
}
