// Stand-in of the Unity engine: 2D colliders, bodies and contacts (moves and contact messages, no collision response).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Unity also has a Static body type, which this stub leaves out.
    /// </summary>
    public enum RigidbodyType2D
    {
        Dynamic,
        Kinematic
    }

    /// <summary>
    /// A 2D body: a dynamic one falls by its gravityScale, slows by its drag and comes to rest with a
    /// velocity of exactly zero; a kinematic one only moves by its velocity.
    /// </summary>
    public sealed class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public RigidbodyType2D bodyType = RigidbodyType2D.Dynamic;
        public bool simulated = true;
        public float gravityScale = 1;
        public float drag;

        /// <summary>
        /// Mass is left out. Unity's AddForce divides the force by the body's mass, so this matches
        /// Unity only for a mass of 1.
        /// </summary>
        public void AddForce(Vector2 force)
        {
            velocity += force * Time.fixedDeltaTime;
        }

        internal void Move()
        {
            float dt = Time.fixedDeltaTime;
            if (bodyType == RigidbodyType2D.Dynamic)
            {
                velocity = (velocity + Physics2D.gravity * gravityScale * dt) / (1 + drag * dt);
                if (gravityScale == 0 && velocity.magnitude < 0.05f)
                {
                    velocity = Vector2.zero;
                }
            }
            transform.position += (Vector3)(velocity * dt);
        }
    }

    /// <summary>
    /// A collider's shape follows its object's position and lossy scale; rotation is left out.
    /// </summary>
    public abstract class Collider2D : Behaviour
    {
        public bool isTrigger;

        /// <summary>
        /// The body on this object or the nearest parent.
        /// </summary>
        public Rigidbody2D attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t is object; t = t.parent)
                {
                    Rigidbody2D body = t.GetComponent<Rigidbody2D>();
                    if (body is object)
                    {
                        return body;
                    }
                }
                return null;
            }
        }

        public bool IsTouching(Collider2D other)
        {
            return Live && other.Live && Physics2D.Overlap(this, other);
        }

        internal bool Live => enabled && !destroyed && gameObject.activeInHierarchy;

        internal Vector2 Center => transform.position;

        internal virtual float Radius => 0;

        internal virtual Vector2 HalfSize => Vector2.zero;

        internal bool OverlapPoint(Vector2 point)
        {
            Vector2 d = point - Center;
            if (this is CircleCollider2D)
            {
                return d.magnitude <= Radius;
            }
            return Math.Abs(d.x) <= HalfSize.x && Math.Abs(d.y) <= HalfSize.y;
        }

        protected Vector2 Half(Vector2 size)
        {
            Vector3 s = transform.lossyScale;
            return new Vector2(Math.Abs(size.x * s.x) / 2, Math.Abs(size.y * s.y) / 2);
        }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;

        internal override float Radius
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y));
            }
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;

        internal override Vector2 HalfSize => Half(size);
    }

    /// <summary>
    /// Its shape is a box of the given size.
    /// </summary>
    public class PolygonCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;

        internal override Vector2 HalfSize => Half(size);
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
    }

    /// <summary>
    /// What OnCollisionEnter2D receives: the other collider.
    /// </summary>
    public class Collision2D
    {
        public Collider2D collider { get; internal set; }
    }

    public static class Physics2D
    {
        internal static readonly HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)>();

        public static Vector2 gravity = new Vector2(0, -9.81f);

        /// <summary>
        /// The topmost collider at origin; only a zero direction (a point query) is used.
        /// </summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction)
        {
            return new RaycastHit2D { collider = Host.ColliderAt(origin) };
        }

        /// <summary>
        /// Moves the simulated bodies, then tells both objects of each pair of colliders that started
        /// to overlap, where one of them has a simulated body.
        /// </summary>
        internal static void Simulate()
        {
            var colliders = new List<Collider2D>();
            var bodies = new List<Rigidbody2D>();
            foreach (GameObject go in Host.ActiveObjects())
            {
                foreach (Component c in go.components)
                {
                    if (c is Collider2D collider && collider.enabled)
                    {
                        colliders.Add(collider);
                    }
                    else if (c is Rigidbody2D body && body.simulated)
                    {
                        bodies.Add(body);
                    }
                }
            }
            foreach (Rigidbody2D body in bodies)
            {
                body.Move();
            }

            var owners = colliders.ConvertAll(c => c.attachedRigidbody);
            var touching = new HashSet<(Collider2D, Collider2D)>();
            var entered = new List<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Rigidbody2D a = owners[i], b = owners[j];
                    bool moving = (a is object && a.simulated) || (b is object && b.simulated);
                    if (moving && !ReferenceEquals(a, b) && Overlap(colliders[i], colliders[j]))
                    {
                        touching.Add((colliders[i], colliders[j]));
                        if (!contacts.Contains((colliders[i], colliders[j])))
                        {
                            entered.Add((colliders[i], colliders[j]));
                        }
                    }
                }
            }
            contacts.Clear();
            contacts.UnionWith(touching);
            // Only enter messages are sent. Unity also sends stay and exit messages
            // (OnCollisionStay2D, OnTriggerExit2D and the like), which no object receives here.
            foreach ((Collider2D a, Collider2D b) in entered)
            {
                Notify(a, b);
                Notify(b, a);
            }
        }

        private static void Notify(Collider2D self, Collider2D other)
        {
            bool trigger = self.isTrigger || other.isTrigger;
            var targets = new List<GameObject> { self.gameObject };
            Rigidbody2D body = self.attachedRigidbody;
            if (body is object && body.gameObject != self.gameObject)
            {
                targets.Add(body.gameObject);
            }
            foreach (GameObject target in targets)
            {
                if (trigger)
                {
                    Host.SendAll(target, "OnTriggerEnter2D", other);
                }
                else
                {
                    Host.SendAll(target, "OnCollisionEnter2D", new Collision2D { collider = other });
                }
            }
        }

        internal static bool Overlap(Collider2D a, Collider2D b)
        {
            Vector2 d = b.Center - a.Center;
            bool aCircle = a is CircleCollider2D, bCircle = b is CircleCollider2D;
            if (aCircle && bCircle)
            {
                return d.magnitude < a.Radius + b.Radius;
            }
            if (!aCircle && !bCircle)
            {
                return Math.Abs(d.x) < a.HalfSize.x + b.HalfSize.x && Math.Abs(d.y) < a.HalfSize.y + b.HalfSize.y;
            }
            Collider2D circle = aCircle ? a : b, box = aCircle ? b : a;
            Vector2 c = circle.Center - box.Center, h = box.HalfSize;
            var nearest = new Vector2(Math.Clamp(c.x, -h.x, h.x), Math.Clamp(c.y, -h.y, h.y));
            return (c - nearest).magnitude < circle.Radius;
        }
    }
}
