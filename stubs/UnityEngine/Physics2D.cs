// Stand-in for the Unity engine (UnityEngine): plain 2D physics. Bodies fall and move by their
// velocity, land on top of solid colliders, and report the contacts that begin; boxes do not turn.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float gravityScale = 1, angularVelocity;
        public bool isKinematic;
        [NonSerialized] Vector2 force;
        [NonSerialized] float torque;

        public float rotation
        {
            get { return transform.eulerAngles.z; }
            set { transform.rotation = Quaternion.Euler(0, 0, value); }
        }

        public void MoveRotation(float angle) { rotation = angle; }
        /// <summary>
        /// Adds the force straight into the velocity step with no mass, as if every body had mass
        /// 1; Unity divides the force by the body's mass.
        /// </summary>
        public void AddForce(Vector2 f) { force += f; }
        public void AddTorque(float t) { torque += t; }

        internal void Step(float dt)
        {
            // A kinematic body does not move here at all, not even by its velocity, unlike Unity,
            // where a kinematic Rigidbody2D still moves by the velocity it is given.
            if (!isKinematic)
            {
                velocity += (Physics2D.gravity * gravityScale + force) * dt;
                angularVelocity += torque * Mathf.Rad2Deg * dt;
                transform.position += (Vector3)(velocity * dt);
                if (angularVelocity != 0) rotation += angularVelocity * dt;
            }
            force = Vector2.zero;
            torque = 0;
        }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;
        public virtual Bounds bounds { get { return new Bounds(transform.position + (Vector3)offset, Vector3.zero); } }

        internal Bounds Box(Vector2 localCenter, Vector2 localSize)
        {
            Vector3 s = transform.lossyScale;
            Vector3 size = Vector3.Scale(s, localSize);
            return new Bounds(transform.position + Vector3.Scale(s, localCenter + offset), new Vector3(Mathf.Abs(size.x), Mathf.Abs(size.y), 0));
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;
        public override Bounds bounds { get { return Box(Vector2.zero, size); } }
    }

    public class PolygonCollider2D : Collider2D
    {
        public Vector2[] points = new Vector2[0];

        public override Bounds bounds
        {
            get
            {
                if (points.Length == 0) return base.bounds;
                Vector2 min = points[0], max = points[0];
                foreach (Vector2 p in points)
                {
                    min = new Vector2(Mathf.Min(min.x, p.x), Mathf.Min(min.y, p.y));
                    max = new Vector2(Mathf.Max(max.x, p.x), Mathf.Max(max.y, p.y));
                }
                // The box covers the points' extent with scale and offset but ignores the
                // rotation, while Unity's bounds enclose the rotated shape.
                return Box((min + max) / 2, max - min);
            }
        }
    }

    public class Collision2D
    {
        /// <summary>The other collider.</summary>
        public Collider2D collider;
        public Transform transform { get { return collider.transform; } }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public float distance;
        public Transform transform { get { return collider != null ? collider.transform : null; } }
    }

    public static class Physics2D
    {
        public static Vector2 gravity = new Vector2(0, -9.81f);
        const float TouchGap = 0.01f, LandingGap = 0.1f;
        static HashSet<KeyValuePair<Collider2D, Collider2D>> contacts = new HashSet<KeyValuePair<Collider2D, Collider2D>>();

        internal static void Step(float dt)
        {
            List<Collider2D> colliders = Engine.Live<Collider2D>();
            HashSet<KeyValuePair<Collider2D, Collider2D>> now = new HashSet<KeyValuePair<Collider2D, Collider2D>>();
            List<KeyValuePair<Collider2D, Collider2D>> begun = new List<KeyValuePair<Collider2D, Collider2D>>();
            foreach (Rigidbody2D body in Engine.Live<Rigidbody2D>())
            {
                float y = body.transform.position.y;
                body.Step(dt);
                float moved = body.transform.position.y - y;
                foreach (Collider2D own in colliders)
                {
                    if (own.go != body.go) continue;
                    foreach (Collider2D other in colliders)
                    {
                        if (other.go == body.go) continue;
                        Bounds a = own.bounds, b = other.bounds;
                        // A falling body that comes down onto the top of a solid collider stops on it.
                        if (!own.isTrigger && !other.isTrigger && !body.isKinematic && body.velocity.y <= 0
                            && a.min.x < b.max.x && a.max.x > b.min.x && a.min.y < b.max.y && a.min.y - moved >= b.max.y - LandingGap)
                        {
                            body.transform.position += new Vector3(0, b.max.y - a.min.y, 0);
                            body.velocity = new Vector2(body.velocity.x, 0);
                            a = own.bounds;
                        }
                        if (a.min.x <= b.max.x + TouchGap && a.max.x >= b.min.x - TouchGap && a.min.y <= b.max.y + TouchGap && a.max.y >= b.min.y - TouchGap)
                        {
                            KeyValuePair<Collider2D, Collider2D> pair = new KeyValuePair<Collider2D, Collider2D>(own, other);
                            if (now.Contains(new KeyValuePair<Collider2D, Collider2D>(other, own))) continue;
                            now.Add(pair);
                            if (!contacts.Contains(pair) && !contacts.Contains(new KeyValuePair<Collider2D, Collider2D>(other, own))) begun.Add(pair);
                        }
                    }
                }
            }
            contacts = now;
            // Both objects hear of a contact once, when it begins.
            foreach (KeyValuePair<Collider2D, Collider2D> pair in begun)
            {
                // Only enter messages are sent; unlike Unity, no stay or exit messages follow.
                Collider2D a = pair.Key, b = pair.Value;
                if (a.destroyed || b.destroyed) continue;
                if (a.isTrigger || b.isTrigger)
                {
                    a.go.SendMessage("OnTriggerEnter2D", b, SendMessageOptions.DontRequireReceiver);
                    b.go.SendMessage("OnTriggerEnter2D", a, SendMessageOptions.DontRequireReceiver);
                }
                else
                {
                    a.go.SendMessage("OnCollisionEnter2D", new Collision2D { collider = b }, SendMessageOptions.DontRequireReceiver);
                    b.go.SendMessage("OnCollisionEnter2D", new Collision2D { collider = a }, SendMessageOptions.DontRequireReceiver);
                }
            }
        }

        /// <summary>The nearest enabled collider on the mask whose bounds the ray meets within distance.</summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            RaycastHit2D hit = new RaycastHit2D { distance = float.MaxValue };
            foreach (Collider2D c in Engine.Live<Collider2D>())
            {
                if ((layerMask & (1 << c.go.layer)) == 0) continue;
                Bounds b = c.bounds;
                float enter = 0, exit = float.MaxValue;
                for (int axis = 0; axis < 2; axis++)
                {
                    float o = axis == 0 ? origin.x : origin.y, d = axis == 0 ? direction.x : direction.y;
                    float lo = axis == 0 ? b.min.x : b.min.y, hi = axis == 0 ? b.max.x : b.max.y;
                    if (Math.Abs(d) < 1e-9f)
                    {
                        if (o < lo || o > hi) enter = float.MaxValue;
                        continue;
                    }
                    // The ray meets each collider's bounds box, not its shape. The direction is
                    // not normalized, so distances count in multiples of its length, while Unity
                    // tests the shape and measures in world units.
                    float t1 = (lo - o) / d, t2 = (hi - o) / d;
                    enter = Math.Max(enter, Math.Min(t1, t2));
                    exit = Math.Min(exit, Math.Max(t1, t2));
                }
                if (enter <= exit && enter <= distance && enter < hit.distance)
                {
                    hit.collider = c;
                    hit.distance = enter;
                }
            }
            if (hit.collider == null) hit.distance = 0;
            return hit;
        }
    }
}
