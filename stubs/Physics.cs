// Stand-in for Unity's physics, plain: rigidbodies fall by Physics.gravity, a CharacterController
// moves by its motion and stands on a flat ground at y = 0, and overlapping boxes, one of them a
// trigger, send OnTriggerEnter / Stay / Exit to the scripts of both objects.
using System.Collections.Generic;
using System.Linq;
using UnityStub;

namespace UnityEngine
{
    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);
        static Dictionary<(GameObject, GameObject), (Collider, Collider)> contacts = new Dictionary<(GameObject, GameObject), (Collider, Collider)>();

        internal static void Reset()
        {
            gravity = new Vector3(0, -9.81f, 0);
            contacts.Clear();
        }

        internal static void Step(float dt)
        {
            GameObject[] active = Engine.Objects().Where(o => o.activeInHierarchy).ToArray();
            foreach (Rigidbody body in active.SelectMany(o => o.components.OfType<Rigidbody>()).ToArray())
            {
                if (body.useGravity) body.velocity += gravity * dt;
                // Bodies pass through every collider and the ground, whereas in Unity a body with
                // a non-trigger collider is stopped by other colliders.
                body.transform.position += body.velocity * dt;
            }
            Collider[] colliders = active.SelectMany(o => o.components.OfType<Collider>()).Where(c => c.enabled).ToArray();
            var now = new Dictionary<(GameObject, GameObject), (Collider, Collider)>();
            for (int i = 0; i < colliders.Length; i++)
                for (int j = i + 1; j < colliders.Length; j++)
                {
                    Collider a = colliders[i], b = colliders[j];
                    if (b.gameObject.id < a.gameObject.id) { a = colliders[j]; b = colliders[i]; }
                    var key = (a.gameObject, b.gameObject);
                    // Any overlap with a trigger counts here, whereas Unity also needs a Rigidbody
                    // or CharacterController on one of the two objects before it sends trigger
                    // messages.
                    if ((a.isTrigger || b.isTrigger) && !Related(a.transform, b.transform) && !now.ContainsKey(key) && Overlap(a, b))
                        now[key] = (a, b);
                }
            var before = contacts;
            contacts = now;
            foreach (var pair in now)
                Tell(pair.Value.Item1, pair.Value.Item2, before.ContainsKey(pair.Key) ? "OnTriggerStay" : "OnTriggerEnter");
            foreach (var pair in before)
                if (!now.ContainsKey(pair.Key) && pair.Key.Item1 && pair.Key.Item2) Tell(pair.Value.Item1, pair.Value.Item2, "OnTriggerExit");
        }

        static void Tell(Collider a, Collider b, string message)
        {
            foreach (MonoBehaviour s in a.gameObject.components.OfType<MonoBehaviour>().ToArray()) Engine.Send(s, message, b);
            foreach (MonoBehaviour s in b.gameObject.components.OfType<MonoBehaviour>().ToArray()) Engine.Send(s, message, a);
        }

        static bool Related(Transform a, Transform b)
        {
            for (Transform t = a; !(t is null); t = t.parent) if (ReferenceEquals(t, b)) return true;
            for (Transform t = b; !(t is null); t = t.parent) if (ReferenceEquals(t, a)) return true;
            return false;
        }

        static bool Overlap(Collider a, Collider b)
        {
            Vector3 d = (a.transform.position + a.center) - (b.transform.position + b.center);
            return Mathf.Abs(d.x) * 2 < a.size.x + b.size.x && Mathf.Abs(d.y) * 2 < a.size.y + b.size.y && Mathf.Abs(d.z) * 2 < a.size.z + b.size.z;
        }
    }

    /// <summary>Every collider here is a box: center is its offset from the object, size in world units.</summary>
    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        public Vector3 center;
        public Vector3 size = Vector3.one;
    }

    public class BoxCollider : Collider { }

    public class CharacterController : Collider
    {
        public bool isGrounded { get; private set; }

        /// <summary>
        /// Passes through every collider and returns nothing, whereas Unity's Move is stopped by
        /// colliders and returns CollisionFlags.
        /// </summary>
        public void Move(Vector3 motion)
        {
            if (!enabled) return;
            Vector3 p = transform.position + motion;
            isGrounded = p.y <= 0f;
            if (isGrounded) p.y = 0f;
            transform.position = p;
        }
    }

    public class Rigidbody : Component
    {
        public bool useGravity = true;
        public Vector3 velocity;
    }
}
