// Stand-in for the Unity engine: Physics. A ray hits the nearest enabled collider of an active object in the layer
// mask, tested against the collider's world bounds.
using System.Linq;

namespace UnityEngine
{
    public static partial class Physics
    {
        public const int DefaultRaycastLayers = -5;

        public static bool Raycast(Ray ray, out RaycastHit hitInfo) { return Raycast(ray, out hitInfo, float.PositiveInfinity, DefaultRaycastLayers); }
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance) { return Raycast(ray, out hitInfo, maxDistance, DefaultRaycastLayers); }
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = default(RaycastHit);
            bool hit = false;
            foreach (var go in Player.SceneObjects().Where(g => g.activeInHierarchy && (layerMask & (1 << g.layer)) != 0))
                foreach (var c in go.GetComponents<Collider>())
                {
                    if (!c.enabled || !c.bounds.IntersectRay(ray, out float d) || d > maxDistance || hit && d >= hitInfo.distance) continue;
                    hitInfo = new RaycastHit { collider = c, distance = d, point = ray.GetPoint(d) };
                    hit = true;
                }
            return hit;
        }
    }
}
