// Stand-in for Unity's UI: the canvas update at the end of each frame: layout groups place their children,
// then dirty graphics rebuild their meshes.
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public static class CanvasUpdateRegistry
    {
        static readonly List<LayoutGroup> s_layouts = new List<LayoutGroup>();
        static readonly List<Graphic> s_dirty = new List<Graphic>();
        static bool s_hooked;

        static CanvasUpdateRegistry() { Player.ResetHooks += () => { s_hooked = false; s_layouts.Clear(); s_dirty.Clear(); }; }

        static void Hook()
        {
            if (s_hooked) return;
            s_hooked = true;
            Player.OnFrameEnd += PerformUpdate;
        }

        public static void RegisterGraphic(Graphic g) { Hook(); if (!s_dirty.Contains(g)) s_dirty.Add(g); }
        internal static void RegisterLayout(LayoutGroup l) { Hook(); if (!s_layouts.Contains(l)) s_layouts.Add(l); }
        internal static void UnregisterLayout(LayoutGroup l) { s_layouts.Remove(l); }

        static void PerformUpdate()
        {
            // Registered layout groups lay out again every frame here, whereas Unity rebuilds a
            // layout only once it is marked dirty.
            foreach (var l in s_layouts.ToArray())
                if (Object.IsAlive(l) && l.isActiveAndEnabled) l.CalculateLayout();
            var dirty = s_dirty.ToArray();
            s_dirty.Clear();
            foreach (var g in dirty)
                if (Object.IsAlive(g) && g.isActiveAndEnabled) g.Rebuild();
        }
    }
}
