// Stand-in for the Unity engine's colliders (Collider, BoxCollider, Collider2D, BoxCollider2D, CircleCollider2D): shapes placed by their Transform, with world bounds and point tests.
namespace UnityEngine
{
    public class Collider : Component
    {
        static Collider() { EngineHost.PhysicsStep += Physics.TriggerStep; }

        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }
        public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }

        /// <summary>
        /// Only BoxCollider overrides this, so Physics ray tests in this stub hit no other collider
        /// type, while Unity tests each collider's real shape.
        /// </summary>
        internal virtual bool Intersect(Ray ray, out float distance, out Vector3 normal) { distance = 0f; normal = Vector3.zero; return false; }

        internal bool Live { get { return this != null && enabled && gameObject.activeInHierarchy; } }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;

        public override Bounds bounds
        {
            get
            {
                Vector3 h = size * 0.5f;
                Bounds b = new Bounds(transform.TransformPoint(center - h), Vector3.zero);
                for (int i = 1; i < 8; i++)
                    b.Encapsulate(transform.TransformPoint(center + new Vector3((i & 1) != 0 ? -h.x : h.x, (i & 2) != 0 ? -h.y : h.y, (i & 4) != 0 ? -h.z : h.z)));
                return b;
            }
        }

        internal override bool Intersect(Ray ray, out float distance, out Vector3 normal)
        {
            Vector3 o = transform.InverseTransformPoint(ray.origin);
            Vector3 d = transform.InverseTransformPoint(ray.origin + ray.direction) - o;
            Vector3 min = center - size * 0.5f, max = center + size * 0.5f;
            float t;
            int axis;
            normal = Vector3.zero;
            distance = 0f;
            if (!Physics.Slab(o, d, min, max, out t, out axis)) return false;
            Vector3 local = o + d * t;
            Vector3 n = Vector3.zero;
            if (axis >= 0) n[axis] = d[axis] > 0f ? -1f : 1f;
            Vector3 hit = transform.TransformPoint(local);
            distance = Vector3.Distance(ray.origin, hit);
            normal = transform.TransformDirection(n).normalized;
            return true;
        }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger { get; set; }
        public Vector2 offset { get; set; }
        public virtual Bounds bounds { get { return new Bounds(transform.TransformPoint(offset), Vector3.zero); } }
        public virtual bool OverlapPoint(Vector2 point) { return false; }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = Vector2.one;

        public override Bounds bounds
        {
            get
            {
                Vector2 h = size * 0.5f;
                Bounds b = new Bounds(transform.TransformPoint(offset - h), Vector3.zero);
                b.Encapsulate(transform.TransformPoint(offset + h));
                b.Encapsulate(transform.TransformPoint(offset + new Vector2(h.x, -h.y)));
                b.Encapsulate(transform.TransformPoint(offset + new Vector2(-h.x, h.y)));
                return b;
            }
        }

        public override bool OverlapPoint(Vector2 point)
        {
            Vector3 local = transform.InverseTransformPoint(new Vector3(point.x, point.y, transform.position.z));
            return Mathf.Abs(local.x - offset.x) <= size.x * 0.5f && Mathf.Abs(local.y - offset.y) <= size.y * 0.5f;
        }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius { get; set; } = 0.5f;

        private float WorldRadius { get { Vector3 s = transform.lossyScale; return radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Abs(s.y)); } }

        public override Bounds bounds { get { float r = WorldRadius; return new Bounds(transform.TransformPoint(offset), new Vector3(r * 2f, r * 2f, 0f)); } }

        public override bool OverlapPoint(Vector2 point)
        {
            Vector3 c = transform.TransformPoint(offset);
            return (new Vector2(c.x, c.y) - point).sqrMagnitude <= WorldRadius * WorldRadius;
        }
    }
}
