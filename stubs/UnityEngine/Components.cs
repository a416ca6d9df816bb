// Stand-in for Unity's physics (UnityEngine): BoxCollider as an axis-aligned box, Physics.Raycast against the active ones.
using System.Linq;

namespace UnityEngine
{
    public partial class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;
    }

    public static partial class Physics
    {
        // The nearest box in front of the ray on a layer of layerMask (box rotation ignored; a ray starting inside a box misses it).
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = default;
            bool any = false;
            foreach (var b in EngineHost.SceneObjects(true).Where(g => (layerMask & (1 << g.layer)) != 0).SelectMany(g => g.GetComponents<BoxCollider>()))
            {
                Vector3 c = b.transform.TransformPoint(b.center), h = Vector3.Scale(b.size, b.transform.lossyScale) * 0.5f;
                float near = float.NegativeInfinity, far = maxDistance;
                for (int i = 0; i < 3; i++)
                {
                    float o = ray.origin[i], d = ray.direction[i], lo = c[i] - Mathf.Abs(h[i]), hi = c[i] + Mathf.Abs(h[i]);
                    if (d == 0f) { if (o < lo || o > hi) far = float.NegativeInfinity; continue; }
                    float t0 = (lo - o) / d, t1 = (hi - o) / d;
                    near = Mathf.Max(near, Mathf.Min(t0, t1)); far = Mathf.Min(far, Mathf.Max(t0, t1));
                }
                if (near < 0f || near > far || (any && near >= hitInfo.distance)) continue;
                any = true;
                hitInfo = new RaycastHit { point = ray.GetPoint(near), distance = near };
            }
            return any;
        }
    }
}
