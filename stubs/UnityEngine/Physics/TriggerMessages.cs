// Stand-in for the Unity engine's trigger events. Each frame (after LateUpdate), two enabled colliders
// on active objects, at least one of them a trigger, whose world bounds overlap are touching: the
// behaviours on each side get OnTriggerEnter(other collider) on the first frame, OnTriggerStay on the
// frames after, and OnTriggerExit when the bounds part. A pair that ends because a side was destroyed,
// deactivated or disabled gets no exit, as in Unity.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    internal static class TriggerMessages
    {
        static HashSet<(Collider, Collider)> s_touching = new HashSet<(Collider, Collider)>();

        static TriggerMessages() { Player.ResetHooks += () => s_touching.Clear(); }

        static bool Active(Collider c) { return Object.IsAlive(c) && c.enabled && c.gameObject.activeInHierarchy; }

        internal static void Step()
        {
            var colliders = Player.SceneObjects().Where(go => go.activeInHierarchy)
                .SelectMany(go => go.GetComponents<Collider>()).Where(c => c.enabled).ToList();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider a = colliders[i], b = colliders[j];
                    if (!(a.isTrigger || b.isTrigger) || a.gameObject == b.gameObject) continue;
                    if (a.bounds.Intersects(b.bounds)) now.Add(s_touching.Contains((b, a)) ? (b, a) : (a, b));
                }
            var before = s_touching;
            s_touching = now;
            foreach (var p in now)
            {
                string message = before.Contains(p) ? "OnTriggerStay" : "OnTriggerEnter";
                Send(p.Item1, p.Item2, message);
                Send(p.Item2, p.Item1, message);
            }
            foreach (var p in before)
                if (!now.Contains(p) && Active(p.Item1) && Active(p.Item2))
                {
                    Send(p.Item1, p.Item2, "OnTriggerExit");
                    Send(p.Item2, p.Item1, "OnTriggerExit");
                }
        }

        static void Send(Collider to, Collider other, string message)
        {
            if (!Active(to)) return;
            foreach (var b in to.gameObject.GetComponents<MonoBehaviour>()) Player.SendMessageTo(b, message, other);
        }
    }
}
