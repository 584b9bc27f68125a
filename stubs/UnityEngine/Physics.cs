// Stand-in for the Unity engine: 2D bodies moved by their velocity and drag, and overlap tests
// that raise the enter messages. No gravity and no contact response.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
    public enum ForceMode2D { Force, Impulse }

    public class Rigidbody2D : Component {
        public Vector2 velocity;
        public float mass = 1;
        public float drag;

        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force) {
            // Force mode always scales by 1/60 s; Unity scales by Time.fixedDeltaTime, 0.02 s by
            // default.
            velocity += force * ((mode == ForceMode2D.Impulse ? 1 : 1 / 60f) / mass);
        }
    }

    public class Collider2D : Component {
        public bool isTrigger;

        public Rigidbody2D attachedRigidbody {
            get {
                for (Transform t = transform; t != null; t = t.parent)
                    if (t.GetComponent<Rigidbody2D>() != null) return t.GetComponent<Rigidbody2D>();
                return null;
            }
        }

        internal virtual Vector2 HalfSize { get { return Vector2.zero; } }
        internal virtual float Radius { get { return 0; } }
    }

    public class CircleCollider2D : Collider2D {
        public float radius = 0.5f;
        internal override float Radius { get { return radius; } }
    }

    public class BoxCollider2D : Collider2D {
        public Vector2 size = new Vector2(1, 1);
        /// <summary>
        /// The extent ignores the transform's scale and rotation and has no offset; Unity sizes and
        /// places 2D colliders by them.
        /// </summary>
        internal override Vector2 HalfSize { get { return size / 2; } }
    }

    public class Collision2D {
        public Collider2D collider { get; }
        public GameObject gameObject { get { return collider.gameObject; } }
        public Rigidbody2D rigidbody { get { return collider.attachedRigidbody; } }
        internal Collision2D(Collider2D other) { collider = other; }
    }

    public static class Physics2D {
        internal static readonly HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)>();

        public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask) {
            return OverlapCircleAll(point, radius, layerMask).FirstOrDefault();
        }

        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask) {
            return Colliders().Where(c => (layerMask & 1 << c.gameObject.layer) != 0
                && Overlap(point, Vector2.zero, radius, c)).ToArray();
        }

        static IEnumerable<Collider2D> Colliders() {
            return Host.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<Collider2D>());
        }

        static bool Overlap(Vector2 center, Vector2 half, float radius, Collider2D c) {
            Vector2 d = center - (Vector2)c.transform.position;
            float dx = Math.Max(0, Math.Abs(d.x) - half.x - c.HalfSize.x);
            float dy = Math.Max(0, Math.Abs(d.y) - half.y - c.HalfSize.y);
            float r = radius + c.Radius;
            return dx * dx + dy * dy <= r * r;
        }

        internal static void Step(float dt) {
            foreach (var rb in Host.objects.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<Rigidbody2D>()).Where(r => r != null)) {
                rb.velocity = rb.velocity * (1 / (1 + rb.drag * dt));
                rb.transform.position += (Vector3)(rb.velocity * dt);
            }

            var all = Colliders().ToArray();
            var now = new HashSet<(Collider2D, Collider2D)>();
            var entered = new List<(Collider2D a, Collider2D b)>();
            for (int i = 0; i < all.Length; i++)
                for (int j = i + 1; j < all.Length; j++) {
                    Collider2D a = all[i], b = all[j];
                    if (a.gameObject == b.gameObject || (a.attachedRigidbody == null && b.attachedRigidbody == null)
                        || !Overlap(a.transform.position, a.HalfSize, a.Radius, b))
                        continue;
                    now.Add((a, b));
                    if (!contacts.Contains((a, b))) entered.Add((a, b));
                }
            contacts.Clear();
            contacts.UnionWith(now);

            foreach (var (a, b) in entered) {
                if (a.isTrigger || b.isTrigger) {
                    Host.Send(a.gameObject, "OnTriggerEnter2D", b);
                    Host.Send(b.gameObject, "OnTriggerEnter2D", a);
                }
                else {
                    Host.Send(a.gameObject, "OnCollisionEnter2D", new Collision2D(b));
                    Host.Send(b.gameObject, "OnCollisionEnter2D", new Collision2D(a));
                }
            }
        }
    }
}
