// Stand-in for Unity's 2D physics (UnityEngine): bodies under gravity, colliders as axis-aligned boxes that
// let moving bodies rest on what is solid and does not move itself, and OnTriggerEnter2D when a moving body meets a trigger.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public enum ForceMode2D { Force, Impulse }

    public class Rigidbody2D : Component
    {
        public bool simulated = true;
        public bool isKinematic;
        public float mass = 1f;
        public float gravityScale = 1f;
        public Vector2 velocity;

        public Vector2 position { get => transform.position; set => transform.position = value; }
        public float rotation { get => transform.eulerAngles.z; set => transform.eulerAngles = new Vector3(0f, 0f, value); }

        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force) =>
            velocity += force / mass * (mode == ForceMode2D.Impulse ? 1f : Time.fixedDeltaTime);
        /// <summary>
        /// Moves the transform at once; Unity applies MovePosition during the next physics step.
        /// </summary>
        public void MovePosition(Vector2 target) => position = target;
        public void MoveRotation(float angle) => rotation = angle;
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;
        public Vector2 size = Vector2.one;

        internal (Vector2 center, Vector2 half) Box()
        {
            Vector3 s = transform.lossyScale;
            Vector2 center = (Vector2)transform.position + new Vector2(offset.x * s.x, offset.y * s.y);
            return (center, new Vector2(Math.Abs(size.x * s.x) / 2f, Math.Abs(size.y * s.y) / 2f));
        }
    }

    public class BoxCollider2D : Collider2D { }

    /// <summary>
    /// Handled as a box of its size like the other colliders; Unity's edge collider is a line
    /// through its points and has no size.
    /// </summary>
    public class EdgeCollider2D : Collider2D { }

    public static class Physics2D
    {
        public static Vector2 gravity = new Vector2(0f, -9.81f);
        const float SubStep = 0.05f;
        static readonly HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        static (Collider2D, Collider2D) Pair(Collider2D a, Collider2D b) =>
            RuntimeHelpers.GetHashCode(a) < RuntimeHelpers.GetHashCode(b) ? (a, b) : (b, a);

        internal static void Step(float dt)
        {
            touching.RemoveWhere(p => p.Item1.destroyed || p.Item2.destroyed);
            List<Collider2D> all = Engine.Live<Collider2D>().ToList();
            foreach (Rigidbody2D body in Engine.Live<Rigidbody2D>().ToList())
            {
                if (!Moving(body)) continue;
                body.velocity += gravity * body.gravityScale * dt;
                var now = new HashSet<(Collider2D, Collider2D)>();
                int steps = Math.Max(1, (int)Math.Ceiling((body.velocity * dt).magnitude / SubStep));
                for (int i = 0; i < steps && Moving(body); i++)
                {
                    body.position += body.velocity * dt / steps;
                    Contacts(body, all, now);
                }
                touching.RemoveWhere(p => (p.Item1.gameObject == body.gameObject || p.Item2.gameObject == body.gameObject) && !now.Contains(p));
            }
        }

        /// <summary>
        /// Kinematic bodies are never moved by their velocity here, nor fall; Unity moves a
        /// kinematic body by its velocity, just without gravity or pushes.
        /// </summary>
        static bool Moving(Rigidbody2D body) =>
            body != null && body.simulated && !body.isKinematic && body.gameObject.activeInHierarchy;

        static void Contacts(Rigidbody2D body, List<Collider2D> all, HashSet<(Collider2D, Collider2D)> now)
        {
            foreach (Collider2D own in body.gameObject.components.OfType<Collider2D>().ToList())
                foreach (Collider2D other in all)
                {
                    if (!own.enabled || !Moving(body)) return;
                    if (other.destroyed || !other.enabled || !other.gameObject.activeInHierarchy || other.transform.root == own.transform.root) continue;
                    var (a, ha) = own.Box();
                    var (b, hb) = other.Box();
                    float ox = ha.x + hb.x - Math.Abs(a.x - b.x), oy = ha.y + hb.y - Math.Abs(a.y - b.y);
                    if (ox <= 0 || oy <= 0) continue;
                    if (!own.isTrigger && !other.isTrigger && !Moving(other.GetComponent<Rigidbody2D>()))
                    {
                        // Pushed out along the smaller overlap; landing on top stops the body.
                        if (ox < oy) body.position += new Vector2(a.x < b.x ? -ox : ox, 0f);
                        else body.position += new Vector2(0f, a.y < b.y ? -oy : oy);
                        body.velocity = ox < oy ? new Vector2(0f, body.velocity.y) : Vector2.zero;
                    }
                    else if (now.Add(Pair(own, other)) && touching.Add(Pair(own, other)))
                    {
                        Send(own.gameObject, other);
                        Send(other.gameObject, own);
                    }
                }
        }

        static void Send(GameObject target, Collider2D other)
        {
            foreach (MonoBehaviour b in target.components.OfType<MonoBehaviour>().ToList())
                if (!b.destroyed && b.enabledState) Engine.Call(b, "OnTriggerEnter2D", other);
        }
    }
}
