// Stand-in for Unity's 2D physics: Rigidbody2D, the 2D colliders (each kept as an axis-aligned box),
// Physics2D (gravity, the fixed step, Raycast), RaycastHit2D, ForceMode2D, RigidbodyConstraints2D
// and Collision.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode2D
    {
        Force,
        Impulse
    }

    [Flags]
    public enum RigidbodyConstraints2D
    {
        None = 0,
        FreezePositionX = 1,
        FreezePositionY = 2,
        FreezePosition = 3,
        FreezeRotation = 4,
        FreezeAll = 7
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float angularVelocity;
        public float drag;
        public float gravityScale = 1;
        public float mass = 1;
        public RigidbodyConstraints2D constraints;
        Vector2 force;

        /// <summary>
        /// The rotation about z in degrees, kept on the transform.
        /// </summary>
        public float rotation
        {
            get => transform.eulerAngles.z;
            set
            {
                Vector3 e = transform.eulerAngles;
                transform.eulerAngles = new Vector3(e.x, e.y, value);
            }
        }

        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
        {
            if (mode == ForceMode2D.Impulse) velocity += force / mass;
            else this.force += force;
        }

        bool Frozen(RigidbodyConstraints2D flag)
        {
            return (constraints & flag) != 0;
        }

        /// <summary>
        /// How easily a push moves the body along x (axis 0) or y (axis 1): none when that axis is frozen.
        /// </summary>
        internal float InverseMass(int axis)
        {
            return Frozen(axis == 0 ? RigidbodyConstraints2D.FreezePositionX : RigidbodyConstraints2D.FreezePositionY) ? 0 : 1 / mass;
        }

        internal void Integrate(float dt)
        {
            velocity += (Physics2D.gravity * gravityScale + force / mass) * dt;
            force = Vector2.zero;
            velocity *= 1 / (1 + drag * dt);
            if (Frozen(RigidbodyConstraints2D.FreezePositionX)) velocity.x = 0;
            if (Frozen(RigidbodyConstraints2D.FreezePositionY)) velocity.y = 0;
            transform.position += (Vector3)(velocity * dt);
            if (Frozen(RigidbodyConstraints2D.FreezeRotation)) angularVelocity = 0;
            else if (angularVelocity != 0) rotation += angularVelocity * dt;
        }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;

        /// <summary>
        /// Stands in for the bounciness of the collider's physics material (0 none, 1 full).
        /// </summary>
        public float bounciness;

        /// <summary>
        /// The world size of the box for the given world scale.
        /// </summary>
        internal virtual Vector2 Size(Vector3 scale)
        {
            return Vector2.zero;
        }

        /// <summary>
        /// The box in world space: the size and offset in local units, times the world scale,
        /// around the transform's position (rotation is not applied).
        /// </summary>
        public Bounds bounds
        {
            get
            {
                Vector3 s = transform.lossyScale;
                Vector3 p = transform.position;
                Vector2 size = Size(new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)));
                return new Bounds(new Vector3(p.x + offset.x * s.x, p.y + offset.y * s.y, p.z), new Vector3(size.x, size.y, 0));
            }
        }

        /// <summary>
        /// The Rigidbody2D on this object or its nearest parent that has one.
        /// </summary>
        public Rigidbody2D attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    Rigidbody2D body = t.GetComponent<Rigidbody2D>();
                    if (body != null) return body;
                }
                return null;
            }
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;

        internal override Vector2 Size(Vector3 scale)
        {
            return new Vector2(size.x * scale.x, size.y * scale.y);
        }
    }

    public class CapsuleCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;

        internal override Vector2 Size(Vector3 scale)
        {
            return new Vector2(size.x * scale.x, size.y * scale.y);
        }
    }

    /// <summary>
    /// A circle, kept as the box around it.
    /// </summary>
    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;

        internal override Vector2 Size(Vector3 scale)
        {
            float d = 2 * radius * Math.Max(scale.x, scale.y);
            return new Vector2(d, d);
        }
    }

    /// <summary>
    /// A collider shaped by the sprite of the SpriteRenderer on its object, kept as the box around
    /// that sprite.
    /// </summary>
    public class PolygonCollider2D : Collider2D
    {
        internal override Vector2 Size(Vector3 scale)
        {
            SpriteRenderer renderer = GetComponent<SpriteRenderer>();
            Vector3 size = renderer == null || renderer.sprite == null ? Vector3.zero : renderer.sprite.bounds.size;
            return new Vector2(size.x * scale.x, size.y * scale.y);
        }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;

        public static implicit operator bool(RaycastHit2D hit)
        {
            return hit.collider != null;
        }
    }

    public class Collision
    {
    }

    public static class Physics2D
    {
        public static Vector2 gravity = new Vector2(0, -9.81f);

        // Rounds of pushing overlapping solids apart in each step.
        const int Passes = 8;
        // Slower hits than this do not bounce, so a resting ball stays at rest.
        const float BounceSpeed = 1;
        // Boxes this close count as touching for triggers.
        const float Contact = 0.01f;

        static Dictionary<(int, int), (Collider2D, Collider2D)> touching = new Dictionary<(int, int), (Collider2D, Collider2D)>();

        /// <summary>
        /// The enabled colliders of the active objects.
        /// </summary>
        static List<Collider2D> Colliders()
        {
            List<Collider2D> list = new List<Collider2D>();
            foreach (GameObject go in Engine.Objects)
                if (!go.destroyed && go.activeInHierarchy)
                    foreach (Component c in go.components)
                        if (c is Collider2D collider && collider.enabled && !collider.destroyed) list.Add(collider);
            return list;
        }

        /// <summary>
        /// Moves the bodies, pushes overlapping solids apart and sends the trigger messages.
        /// </summary>
        internal static void Step(float dt)
        {
            foreach (GameObject go in Engine.Objects.ToList())
                if (!go.destroyed && go.activeInHierarchy)
                    foreach (Component c in go.components.ToList())
                        if (c is Rigidbody2D body && !body.destroyed) body.Integrate(dt);

            List<Collider2D> colliders = Colliders();
            List<Rigidbody2D> bodies = colliders.Select(c => c.attachedRigidbody).ToList();
            for (int pass = 0; pass < Passes; pass++)
                for (int i = 0; i < colliders.Count; i++)
                    for (int j = i + 1; j < colliders.Count; j++)
                        if (!colliders[i].isTrigger && !colliders[j].isTrigger && bodies[i] != bodies[j])
                            Separate(colliders[i], bodies[i], colliders[j], bodies[j]);

            Dictionary<(int, int), (Collider2D, Collider2D)> now = new Dictionary<(int, int), (Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    if ((!a.isTrigger && !b.isTrigger) || bodies[i] == bodies[j]) continue;
                    Bounds ba = a.bounds, bb = b.bounds;
                    if (Overlap(ba, bb, 0) > -Contact && Overlap(ba, bb, 1) > -Contact)
                        now[(Math.Min(a.id, b.id), Math.Max(a.id, b.id))] = (a, b);
                }
            List<(Collider2D, Collider2D)> entered = now.Where(p => !touching.ContainsKey(p.Key)).Select(p => p.Value).ToList();
            List<(Collider2D, Collider2D)> exited = touching.Where(p => !now.ContainsKey(p.Key)).Select(p => p.Value).ToList();
            touching = now;
            foreach ((Collider2D a, Collider2D b) in entered)
            {
                Engine.Send(a.gameObject, "OnTriggerEnter2D", b);
                Engine.Send(b.gameObject, "OnTriggerEnter2D", a);
            }
            foreach ((Collider2D a, Collider2D b) in exited)
            {
                Engine.Send(a.gameObject, "OnTriggerExit2D", b);
                Engine.Send(b.gameObject, "OnTriggerExit2D", a);
            }
        }

        /// <summary>
        /// How far two boxes overlap along x (axis 0) or y (axis 1); negative when apart.
        /// </summary>
        static float Overlap(Bounds a, Bounds b, int axis)
        {
            return axis == 0
                ? Math.Min(a.max.x, b.max.x) - Math.Max(a.min.x, b.min.x)
                : Math.Min(a.max.y, b.max.y) - Math.Max(a.min.y, b.min.y);
        }

        /// <summary>
        /// Pushes two overlapping solids apart along the axis of least overlap, each by the share its
        /// mass gives (a static one does not move), and stops them moving into each other, with a
        /// bounce when either is bouncy and they met fast enough.
        /// </summary>
        static void Separate(Collider2D a, Rigidbody2D ra, Collider2D b, Rigidbody2D rb)
        {
            Bounds ba = a.bounds, bb = b.bounds;
            float dx = Overlap(ba, bb, 0), dy = Overlap(ba, bb, 1);
            if (dx <= 0 || dy <= 0) return;
            int axis = dx < dy ? 0 : 1;
            float ia = ra == null ? 0 : ra.InverseMass(axis);
            float ib = rb == null ? 0 : rb.InverseMass(axis);
            if (ia + ib == 0) return;
            // n points from a to b.
            Vector2 n = axis == 0
                ? new Vector2(ba.center.x < bb.center.x ? 1 : -1, 0)
                : new Vector2(0, ba.center.y < bb.center.y ? 1 : -1);
            float depth = axis == 0 ? dx : dy;
            if (ra != null) ra.transform.position -= (Vector3)(n * (depth * ia / (ia + ib)));
            if (rb != null) rb.transform.position += (Vector3)(n * (depth * ib / (ia + ib)));
            Vector2 va = ra == null ? Vector2.zero : ra.velocity;
            Vector2 vb = rb == null ? Vector2.zero : rb.velocity;
            float closing = (vb.x - va.x) * n.x + (vb.y - va.y) * n.y;
            if (closing >= 0) return;
            float bounce = -closing > BounceSpeed ? Math.Max(a.bounciness, b.bounciness) : 0;
            float impulse = -(1 + bounce) * closing / (ia + ib);
            if (ra != null) ra.velocity -= n * (impulse * ia);
            if (rb != null) rb.velocity += n * (impulse * ib);
        }

        /// <summary>
        /// The first solid collider that the segment from origin along direction for distance meets
        /// (one that holds the origin is met at once); triggers are ignored.
        /// </summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance)
        {
            Vector2 d = direction.normalized;
            RaycastHit2D hit = new RaycastHit2D();
            float nearest = float.MaxValue;
            foreach (Collider2D c in Colliders())
            {
                if (c.isTrigger) continue;
                float t = Enter(c.bounds, origin, d, distance);
                if (t >= 0 && t < nearest)
                {
                    nearest = t;
                    hit.collider = c;
                }
            }
            return hit;
        }

        /// <summary>
        /// How far along the ray it enters the box (0 when it starts inside), or -1 when it misses.
        /// </summary>
        static float Enter(Bounds box, Vector2 origin, Vector2 d, float distance)
        {
            float from = 0, to = distance;
            for (int axis = 0; axis < 2; axis++)
            {
                float o = axis == 0 ? origin.x : origin.y;
                float v = axis == 0 ? d.x : d.y;
                float min = axis == 0 ? box.min.x : box.min.y;
                float max = axis == 0 ? box.max.x : box.max.y;
                if (Math.Abs(v) < 1e-6f)
                {
                    if (o < min || o > max) return -1;
                    continue;
                }
                float t1 = (min - o) / v, t2 = (max - o) / v;
                from = Math.Max(from, Math.Min(t1, t2));
                to = Math.Min(to, Math.Max(t1, t2));
            }
            return from <= to ? from : -1;
        }
    }
}
