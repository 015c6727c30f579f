// Stand-in for Unity's physics and renderer components (UnityEngine): Collider, BoxCollider, SphereCollider,
// CharacterController, Rigidbody, Renderer, MeshRenderer, SpriteRenderer, TextMesh, Physics.Raycast.
// Colliders are axis-aligned world boxes; StubPlayer sends the trigger messages from their overlaps each fixed step.
using System;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;

        // world box: the transformed local box's corners, axis-aligned
        internal virtual void Box(out Vector3 min, out Vector3 max) { Corners(new Vector3(0, 0, 0), new Vector3(1, 1, 1), out min, out max); }
        internal void Corners(Vector3 center, Vector3 size, out Vector3 min, out Vector3 max)
        {
            min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
            max = new Vector3(float.MinValue, float.MinValue, float.MinValue);
            for (int i = 0; i < 8; i++)
            {
                Vector3 p = transform.TransformPoint(new Vector3(center.x + size.x * ((i & 1) - 0.5f), center.y + size.y * ((i >> 1 & 1) - 0.5f), center.z + size.z * ((i >> 2 & 1) - 0.5f)));
                min = new Vector3(Math.Min(min.x, p.x), Math.Min(min.y, p.y), Math.Min(min.z, p.z));
                max = new Vector3(Math.Max(max.x, p.x), Math.Max(max.y, p.y), Math.Max(max.z, p.z));
            }
        }
        public Bounds bounds
        {
            get { Vector3 min, max; Box(out min, out max); return new Bounds((min + max) * 0.5f, max - min); }
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = new Vector3(1, 1, 1);
        internal override void Box(out Vector3 min, out Vector3 max) { Corners(center, size, out min, out max); }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
        /// <summary>
        /// A cube of side 2·radius, scaled per axis, stands in for Unity's true sphere, so it
        /// reaches further at the corners.
        /// </summary>
        internal override void Box(out Vector3 min, out Vector3 max) { Corners(center, new Vector3(2 * radius, 2 * radius, 2 * radius), out min, out max); }
    }

    public class CharacterController : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
        public float height = 2f;
        internal override void Box(out Vector3 min, out Vector3 max) { Corners(center, new Vector3(2 * radius, height, 2 * radius), out min, out max); }
        /// <summary>
        /// Unity's Move stops at colliders and returns CollisionFlags. Here the motion is simply
        /// added to the position, with no collision and nothing returned.
        /// </summary>
        public void Move(Vector3 motion) { transform.position = transform.position + motion; }
    }

    public class Rigidbody : Component
    {
        public bool isKinematic;
        public bool useGravity = true;
        public bool freezeRotation;
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Bounds bounds { get { return new Bounds(transform.position, transform.lossyScale); } }
    }

    public class MeshRenderer : Renderer { }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = new Color(1f, 1f, 1f, 1f);
    }

    public class TextMesh : Component
    {
        public string text = "";
        public Color color = new Color(1f, 1f, 1f, 1f);
    }

    public static class Physics
    {
        // The nearest enabled collider box on an active object that the ray enters within maxDistance (slab test).
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = new RaycastHit();
            float best = float.MaxValue;
            foreach (Component c in StubPlayer.all)
            {
                Collider col = c as Collider;
                if (col == null || !col.enabled || c.destroyed || !c.gameObject.activeInHierarchy) continue;
                Vector3 min, max;
                col.Box(out min, out max);
                // Because near starts at 0, a ray whose origin lies inside a box hits it at
                // distance 0. Unity does not report colliders that the ray starts inside.
                float near = 0f, far = maxDistance;
                if (!Slab(ray.origin.x, ray.direction.x, min.x, max.x, ref near, ref far)
                    || !Slab(ray.origin.y, ray.direction.y, min.y, max.y, ref near, ref far)
                    || !Slab(ray.origin.z, ray.direction.z, min.z, max.z, ref near, ref far)
                    || near >= best) continue;
                best = near;
                hitInfo.collider = col;
                hitInfo.distance = near;
                hitInfo.point = ray.origin + ray.direction * near;
            }
            return best != float.MaxValue;
        }

        static bool Slab(float o, float d, float min, float max, ref float near, ref float far)
        {
            if (d == 0f) return o >= min && o <= max;
            float t1 = (min - o) / d, t2 = (max - o) / d;
            near = Math.Max(near, Math.Min(t1, t2));
            far = Math.Min(far, Math.Max(t1, t2));
            return near <= far;
        }
    }
}
