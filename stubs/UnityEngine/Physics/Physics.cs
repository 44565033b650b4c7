// Stand-in for the Unity engine's Physics and RaycastHit: ray and box casts against the live colliders, and the trigger pass (enter/stay/exit by overlapping bounds) run each physics step.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public Vector3 point { get; internal set; }
        public Vector3 normal { get; internal set; }
        public float distance { get; internal set; }
        public Transform transform { get { return collider != null ? collider.transform : null; } }
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = -5;
        private static readonly Dictionary<long, KeyValuePair<Collider, Collider>> s_Touching = new Dictionary<long, KeyValuePair<Collider, Collider>>();

        public static bool queriesHitTriggers { get; set; } = true;

        private static List<Collider> Colliders(int layerMask)
        {
            List<Collider> list = new List<Collider>();
            foreach (Collider c in Object.FindObjectsOfType<Collider>())
                if (c.Live && ((1 << c.gameObject.layer) & layerMask) != 0 && (queriesHitTriggers || !c.isTrigger)) list.Add(c);
            return list;
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            RaycastHit hit;
            return Raycast(new Ray(origin, direction), out hit, maxDistance, layerMask);
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            return Raycast(new Ray(origin, direction), out hitInfo, maxDistance, layerMask);
        }

        public static bool Raycast(Ray ray, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            RaycastHit hit;
            return Raycast(ray, out hit, maxDistance, layerMask);
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            RaycastHit[] hits = RaycastAll(ray, maxDistance, layerMask);
            hitInfo = hits.Length > 0 ? hits[0] : default(RaycastHit);
            return hits.Length > 0;
        }

        /// <summary>
        /// Hits are sorted nearest first here; Unity gives RaycastAll results in no set order.
        /// </summary>
        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            List<RaycastHit> hits = new List<RaycastHit>();
            foreach (Collider c in Colliders(layerMask))
            {
                float d;
                Vector3 n;
                // A ray that starts inside a box gets distance 0 from Slab and counts as a hit,
                // whereas Unity's raycasts skip colliders that contain the ray's origin.
                if (c.Intersect(ray, out d, out n) && d <= maxDistance)
                    hits.Add(new RaycastHit { collider = c, distance = d, normal = n, point = ray.origin + ray.direction * d });
            }
            hits.Sort((a, b) => a.distance.CompareTo(b.distance));
            return hits.ToArray();
        }

        public static int RaycastNonAlloc(Ray ray, RaycastHit[] results, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            return Fill(RaycastAll(ray, maxDistance, layerMask), results);
        }

        // The cast box is swept as the axis-aligned box around it; colliders are taken by their bounds.
        public static RaycastHit[] BoxCastAll(Vector3 center, Vector3 halfExtents, Vector3 direction, Quaternion orientation, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            Vector3 ext = Vector3.zero;
            for (int i = 0; i < 8; i++)
                ext = Vector3.Max(ext, Abs(orientation * new Vector3((i & 1) != 0 ? -halfExtents.x : halfExtents.x, (i & 2) != 0 ? -halfExtents.y : halfExtents.y, (i & 4) != 0 ? -halfExtents.z : halfExtents.z)));
            Vector3 dir = direction.normalized;
            List<RaycastHit> hits = new List<RaycastHit>();
            foreach (Collider c in Colliders(layerMask))
            {
                Bounds b = c.bounds;
                float t;
                int axis;
                if (!Slab(center, dir, b.min - ext, b.max + ext, out t, out axis) || t > maxDistance) continue;
                Vector3 n = Vector3.zero;
                if (axis >= 0) n[axis] = dir[axis] > 0f ? -1f : 1f;
                hits.Add(new RaycastHit { collider = c, distance = t, normal = n, point = t > 0f ? b.ClosestPoint(center + dir * t) : Vector3.zero });
            }
            hits.Sort((a, b) => a.distance.CompareTo(b.distance));
            return hits.ToArray();
        }

        public static int BoxCastNonAlloc(Vector3 center, Vector3 halfExtents, Vector3 direction, RaycastHit[] results, Quaternion orientation, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            return Fill(BoxCastAll(center, halfExtents, direction, orientation, maxDistance, layerMask), results);
        }

        public static int BoxCastNonAlloc(Vector3 center, Vector3 halfExtents, Vector3 direction, RaycastHit[] results)
        {
            return BoxCastNonAlloc(center, halfExtents, direction, results, Quaternion.identity);
        }

        private static int Fill(RaycastHit[] hits, RaycastHit[] results)
        {
            int n = Math.Min(hits.Length, results.Length);
            Array.Copy(hits, results, n);
            return n;
        }

        private static Vector3 Abs(Vector3 v) { return new Vector3(Mathf.Abs(v.x), Mathf.Abs(v.y), Mathf.Abs(v.z)); }

        // Ray against an axis-aligned box: entry distance (0 when the origin is inside) and the axis of the entry face (-1 inside).
        internal static bool Slab(Vector3 o, Vector3 d, Vector3 min, Vector3 max, out float t, out int axis)
        {
            float tMin = 0f, tMax = float.PositiveInfinity;
            t = 0f;
            axis = -1;
            for (int i = 0; i < 3; i++)
            {
                if (Mathf.Abs(d[i]) < 1e-8f)
                {
                    if (o[i] < min[i] || o[i] > max[i]) return false;
                    continue;
                }
                float t1 = (min[i] - o[i]) / d[i], t2 = (max[i] - o[i]) / d[i];
                if (t1 > t2) { float s = t1; t1 = t2; t2 = s; }
                if (t1 > tMin) { tMin = t1; axis = i; }
                tMax = Math.Min(tMax, t2);
                if (tMin > tMax) return false;
            }
            t = tMin;
            return true;
        }

        internal static void TriggerStep()
        {
            List<Collider> all = new List<Collider>();
            foreach (Collider c in Object.FindObjectsOfType<Collider>()) if (c.Live) all.Add(c);
            HashSet<long> now = new HashSet<long>();
            for (int i = 0; i < all.Count; i++)
                for (int j = i + 1; j < all.Count; j++)
                {
                    Collider a = all[i], b = all[j];
                    // Pairs are tested by overlap of their axis-aligned bounds and need no
                    // Rigidbody, whereas Unity tests the real shapes and sends trigger messages
                    // only when at least one of the two has a Rigidbody.
                    if ((!a.isTrigger && !b.isTrigger) || a.gameObject == b.gameObject || !a.bounds.Intersects(b.bounds)) continue;
                    long key = Key(a, b);
                    now.Add(key);
                    bool stay = s_Touching.ContainsKey(key);
                    s_Touching[key] = new KeyValuePair<Collider, Collider>(a, b);
                    Send(a, b, stay ? "OnTriggerStay" : "OnTriggerEnter");
                }
            foreach (long key in new List<long>(s_Touching.Keys))
            {
                if (now.Contains(key)) continue;
                KeyValuePair<Collider, Collider> pair = s_Touching[key];
                s_Touching.Remove(key);
                if (pair.Key.Live && pair.Value.Live) Send(pair.Key, pair.Value, "OnTriggerExit");
            }
        }

        private static long Key(Collider a, Collider b)
        {
            int x = a.GetInstanceID(), y = b.GetInstanceID();
            return x < y ? ((long)x << 32) | (uint)y : ((long)y << 32) | (uint)x;
        }

        private static void Send(Collider a, Collider b, string message)
        {
            if (a.Live && b.Live) a.gameObject.SendMessage(message, b, SendMessageOptions.DontRequireReceiver);
            if (a.Live && b.Live) b.gameObject.SendMessage(message, a, SendMessageOptions.DontRequireReceiver);
        }
    }
}
