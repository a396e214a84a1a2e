// Stand-in for Unity's Input: touches, scripted by the player or a test (SetTouches) and read by the game as the
// device's; they stay until set again.
namespace UnityEngine
{
    public static partial class Input
    {
        static Touch[] s_touches = new Touch[0];

        /// <summary>The fingers on the screen from now on (until set again).</summary>
        public static void SetTouches(params Touch[] touches) { s_touches = touches ?? new Touch[0]; }

        public static int touchCount { get { return s_touches.Length; } }
        public static Touch[] touches { get { return (Touch[])s_touches.Clone(); } }
        public static Touch GetTouch(int index) { return s_touches[index]; }
    }
}
