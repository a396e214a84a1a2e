// Stand-in for the Unity engine: Input. The player or a test scripts fingers, mouse and keys through the
// Begin/Move/EndTouch, SetMousePosition, Press/Release, Tap, Click and TypeText calls; what is scripted shows in
// Input.* from the next frame on, one frame's worth at a time, as a device's events would.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static partial class Input
    {
        static readonly List<Touch> s_touches = new List<Touch>();
        static readonly List<Action> s_pending = new List<Action>();
        static readonly HashSet<KeyCode> s_held = new HashSet<KeyCode>(), s_down = new HashSet<KeyCode>(), s_up = new HashSet<KeyCode>();
        static Vector3 s_mouse;
        static string s_typed = "";

        static Input()
        {
            Player.OnFrameStart += NextFrame;
            Player.ResetHooks += () => { Clear(); Player.OnFrameStart += NextFrame; };
        }
        static void Clear() { s_touches.Clear(); s_pending.Clear(); s_held.Clear(); s_down.Clear(); s_up.Clear(); s_mouse = Vector3.zero; s_typed = ""; }

        // Ended fingers leave, the others stand still unless this frame's events move them.
        static void NextFrame()
        {
            s_touches.RemoveAll(t => t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled);
            for (int i = 0; i < s_touches.Count; i++)
            {
                Touch t = s_touches[i];
                t.phase = TouchPhase.Stationary; t.deltaPosition = Vector2.zero; t.deltaTime = Time.deltaTime;
                s_touches[i] = t;
            }
            s_down.Clear(); s_up.Clear(); s_typed = "";
            var events = s_pending.ToArray();
            s_pending.Clear();
            foreach (var e in events) e();
        }

        static void ChangeTouch(int fingerId, Func<Touch, Touch> change)
        {
            int i = s_touches.FindIndex(t => t.fingerId == fingerId);
            if (i >= 0) s_touches[i] = change(s_touches[i]);
        }

        public static void BeginTouch(int fingerId, Vector2 position)
        {
            s_pending.Add(() => s_touches.Add(new Touch { fingerId = fingerId, position = position, phase = TouchPhase.Began, tapCount = 1, deltaTime = Time.deltaTime }));
        }
        public static void MoveTouch(int fingerId, Vector2 position)
        {
            s_pending.Add(() => ChangeTouch(fingerId, t =>
            {
                t.deltaPosition += position - t.position;
                t.position = position;
                if (t.phase != TouchPhase.Began) t.phase = TouchPhase.Moved;
                return t;
            }));
        }
        public static void EndTouch(int fingerId) { s_pending.Add(() => ChangeTouch(fingerId, t => { t.phase = TouchPhase.Ended; return t; })); }

        public static void SetMousePosition(Vector3 position) { s_pending.Add(() => s_mouse = position); }
        public static void PressKey(KeyCode key) { s_pending.Add(() => { if (s_held.Add(key)) s_down.Add(key); }); }
        public static void ReleaseKey(KeyCode key) { s_pending.Add(() => { if (s_held.Remove(key)) s_up.Add(key); }); }
        /// <summary>Down at the next frame, up at the one after.</summary>
        public static void TapKey(KeyCode key) { s_pending.Add(() => { if (s_held.Add(key)) s_down.Add(key); ReleaseKey(key); }); }
        /// <summary>Moves the mouse to a screen point (pixels, y up) and clicks the button there.</summary>
        public static void Click(Vector2 position, int button = 0) { SetMousePosition(position); TapKey(KeyCode.Mouse0 + button); }
        /// <summary>Text typed during the next frame ('\b' deletes a character).</summary>
        public static void TypeText(string text) { s_pending.Add(() => s_typed += text); }
        public static void PressMouseButton(int button) { PressKey(KeyCode.Mouse0 + button); }
        public static void ReleaseMouseButton(int button) { ReleaseKey(KeyCode.Mouse0 + button); }

        public static int touchCount { get { return s_touches.Count; } }
        public static Touch[] touches { get { return s_touches.ToArray(); } }
        public static Touch GetTouch(int index) { return s_touches[index]; }
        public static Vector3 mousePosition { get { return s_mouse; } }
        /// <summary>The characters typed this frame.</summary>
        public static string inputString { get { return s_typed; } }
        public static bool GetMouseButton(int button) { return s_held.Contains(KeyCode.Mouse0 + button); }
        public static bool GetMouseButtonDown(int button) { return s_down.Contains(KeyCode.Mouse0 + button); }
        public static bool GetMouseButtonUp(int button) { return s_up.Contains(KeyCode.Mouse0 + button); }
        public static bool GetKey(KeyCode key) { return s_held.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return s_down.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return s_up.Contains(key); }
    }
}
