// Stand-in for the Unity engine's 2D physics. There are no shapes: the host says which objects meet
// (Engine.Contact), the next physics step delivers that contact, and the step moves bodies by their
// velocity and gravity. A body resting on a
// collider without a body of its own is held up by it while the contact lasts, and lifts off (the
// contact ends) when it moves upward.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode2D { Force, Impulse }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float gravityScale = 1;
        public float mass = 1;

        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force) =>
            velocity += (mode == ForceMode2D.Impulse ? force : force * Time.fixedDeltaTime) / mass;
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
    }

    public class CircleCollider2D : Collider2D { }

    public class BoxCollider2D : Collider2D { }

    public class Collision2D
    {
        internal Collision2D(Collider2D other) { collider = other; }
        public Collider2D collider { get; }
        public GameObject gameObject => collider.gameObject;
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
    }

    public static class Physics2D
    {
        internal sealed class Contact
        {
            internal Collider2D a, b;
            internal bool trigger;
            internal bool Joins(GameObject x, GameObject y) => a.gameObject == x && b.gameObject == y || a.gameObject == y && b.gameObject == x;
        }

        public static Vector2 gravity = new Vector2(0, -9.81f);
        private static readonly HashSet<(Collider2D, Collider2D)> ignored = new HashSet<(Collider2D, Collider2D)>();
        internal static readonly List<Contact> contacts = new List<Contact>();
        internal static readonly List<(GameObject, GameObject)> pending = new List<(GameObject, GameObject)>();

        public static void IgnoreCollision(Collider2D collider1, Collider2D collider2, bool ignore = true)
        {
            if (!ignore)
            {
                ignored.Remove((collider1, collider2));
                ignored.Remove((collider2, collider1));
                return;
            }
            ignored.Add((collider1, collider2));
            foreach (Contact c in contacts.Where(c => c.Joins(collider1.gameObject, collider2.gameObject)).ToList()) End(c);
        }

        /// <summary>Nothing here has a shape for a ray to hit.</summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction) => default;

        private static Collider2D ColliderOf(GameObject go) =>
            go && go.activeInHierarchy ? go.components.OfType<Collider2D>().FirstOrDefault(c => c.enabled && !c.destroyed) : null;

        private static bool Holds(Contact c) =>
            c.a && c.b && c.a.enabled && c.b.enabled && c.a.gameObject.activeInHierarchy && c.b.gameObject.activeInHierarchy
            && !ignored.Contains((c.a, c.b)) && !ignored.Contains((c.b, c.a));

        /// <summary>Whether x and y can meet now: each has an enabled collider, is on screen, and they are not kept apart or touching.</summary>
        internal static bool CanMeet(GameObject x, GameObject y)
        {
            Contact c = new Contact { a = ColliderOf(x), b = ColliderOf(y) };
            return c.a != null && c.b != null && Holds(c) && !contacts.Any(k => k.Joins(x, y));
        }

        private static void Meet(GameObject x, GameObject y)
        {
            if (!CanMeet(x, y)) return;
            Contact c = new Contact { a = ColliderOf(x), b = ColliderOf(y) };
            c.trigger = c.a.isTrigger || c.b.isTrigger;
            contacts.Add(c);
            string message = c.trigger ? "OnTriggerEnter2D" : "OnCollisionEnter2D";
            Engine.SendAll(x, message, c.trigger ? (object)c.b : new Collision2D(c.b));
            Engine.SendAll(y, message, c.trigger ? (object)c.a : new Collision2D(c.a));
        }

        internal static bool Part(GameObject x, GameObject y)
        {
            Contact c = contacts.FirstOrDefault(k => k.Joins(x, y));
            if (c == null) return false;
            End(c);
            return true;
        }

        private static void End(Contact c)
        {
            contacts.Remove(c);
            string message = c.trigger ? "OnTriggerExit2D" : "OnCollisionExit2D";
            if (c.a) Engine.SendAll(c.a.gameObject, message, c.trigger ? (object)c.b : new Collision2D(c.b));
            if (c.b) Engine.SendAll(c.b.gameObject, message, c.trigger ? (object)c.a : new Collision2D(c.a));
        }

        internal static void Step(float dt)
        {
            foreach ((GameObject x, GameObject y) in pending.ToList()) Meet(x, y);
            pending.Clear();
            contacts.RemoveAll(c => !Holds(c));
            foreach (Rigidbody2D body in Engine.components.OfType<Rigidbody2D>().Where(b => !b.destroyed && b.gameObject.activeInHierarchy).ToList())
            {
                body.velocity += gravity * body.gravityScale * dt;
                foreach (Contact c in contacts.Where(c => !c.trigger && (c.a.gameObject == body.gameObject || c.b.gameObject == body.gameObject)).ToList())
                {
                    if (Other(c, body.gameObject).GetComponent<Rigidbody2D>() != null) continue;
                    if (body.velocity.y > 0) End(c);
                    else body.velocity.y = 0;
                }
                body.transform.position += (Vector3)(body.velocity * dt);
            }
            // Only solid contacts get a stay message; triggers get no OnTriggerStay2D here, unlike
            // Unity, which sends it each physics step while a trigger overlap lasts.
            foreach (Contact c in contacts.Where(c => !c.trigger).ToList())
            {
                Engine.SendAll(c.a.gameObject, "OnCollisionStay2D", new Collision2D(c.b));
                Engine.SendAll(c.b.gameObject, "OnCollisionStay2D", new Collision2D(c.a));
            }
        }

        private static GameObject Other(Contact c, GameObject go) => c.a.gameObject == go ? c.b.gameObject : c.a.gameObject;

        internal static void Reset()
        {
            ignored.Clear();
            contacts.Clear();
            pending.Clear();
            gravity = new Vector2(0, -9.81f);
        }
    }
}
