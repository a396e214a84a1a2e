// Stand-in for the Unity engine: GL. Clearing draws nothing; a native plug-in's render event is called with its id,
// as the render thread would.
using System;

namespace UnityEngine
{
    public static partial class GL
    {
        public static void Clear(bool clearDepth, bool clearColor, Color backgroundColor) { }
        public static void Clear(bool clearDepth, bool clearColor, Color backgroundColor, float depth) { }

        public static unsafe void IssuePluginEvent(IntPtr callback, int eventID)
        {
            if (callback == IntPtr.Zero) return;
            ((delegate* unmanaged<int, void>)callback)(eventID);
        }
    }
}
