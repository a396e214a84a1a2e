// Stand-in for the Unity engine: Physics.Raycast against the world bounds of the enabled colliders on active objects.
namespace UnityEngine
{
    public static partial class Physics
    {
        public const int DefaultRaycastLayers = ~(1 << 2);

        public static bool Raycast(Ray ray, out RaycastHit hitInfo) { return Raycast(ray, out hitInfo, Mathf.Infinity, DefaultRaycastLayers); }
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance) { return Raycast(ray, out hitInfo, maxDistance, DefaultRaycastLayers); }
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = default(RaycastHit);
            bool found = false;
            foreach (Collider c in Object.FindObjectsOfType<Collider>())
            {
                if (!c.enabled || (layerMask & (1 << c.gameObject.layer)) == 0) continue;
                // Each collider counts as its axis-aligned world box, so a ray can hit a sphere's
                // box corners, unlike Unity, which tests the real shape.
                Bounds b = c.bounds;
                if (!b.IntersectRay(ray, out float d) || d < 0f || d > maxDistance || found && d >= hitInfo.distance) continue;
                Vector3 p = ray.GetPoint(d), n = Vector3.zero, rel = p - b.center;
                int axis = 0;
                float best = -1f;
                for (int i = 0; i < 3; i++)
                {
                    float f = b.extents[i] > 0f ? Mathf.Abs(rel[i]) / b.extents[i] : 1f;
                    if (f > best) { best = f; axis = i; }
                }
                n[axis] = rel[axis] >= 0f ? 1f : -1f;
                hitInfo = new RaycastHit { point = p, normal = n, distance = d, collider = c };
                found = true;
            }
            return found;
        }
    }
}
