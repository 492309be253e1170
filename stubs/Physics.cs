// Stand-in for the Unity engine (not rebuilt, not available here): physics. Axis-aligned box
// colliders, a raycast for the gaze, and rigidbodies that fall, bounce and roll to rest on solid
// colliders, with collision and trigger messages to both sides.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Axis-aligned box physics: each step moves non-kinematic bodies by gravity and velocity and
    /// pushes them out of solid colliders, then compares contact and trigger-overlap sets with the
    /// last step's to send collision enter and exit and trigger enter messages.
    /// </summary>
    public abstract class Collider : Component
    {
        public bool isTrigger;
        internal abstract Vector3 Min { get; }
        internal abstract Vector3 Max { get; }
    }

    /// <summary>Axis-aligned: the object's rotation and scale do not turn or size it.</summary>
    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
        internal override Vector3 Min => transform.position + center - size / 2;
        internal override Vector3 Max => transform.position + center + size / 2;
        public override string ToString() => $"center {center} size {size} trigger {isTrigger}";
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public bool isKinematic;
        public bool useGravity = true;
        internal HashSet<Collider> contacts = new HashSet<Collider>();
        public override string ToString() => $"velocity {velocity} kinematic {isKinematic} gravity {useGravity}";
    }

    public class Collision
    {
        public GameObject gameObject;
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public Collider collider;
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);
        private const float Bounce = 0.5f, RestSpeed = 0.3f, RollingFriction = 5f, Touch = 0.01f;
        private static HashSet<(Collider, Collider)> overlaps = new HashSet<(Collider, Collider)>();

        /// <summary>The nearest solid collider along the ray, skipping layer 2 (Ignore Raycast).</summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo)
        {
            hitInfo = default;
            var d = direction.normalized;
            float best = float.MaxValue;
            // Triggers are never hit here, whereas Unity's default settings let a raycast hit
            // them.
            foreach (var c in Colliders().Where(c => !c.isTrigger && c.gameObject.layer != 2))
            {
                Vector3 min = c.Min, max = c.Max;
                float near = float.MinValue, far = float.MaxValue;
                for (int i = 0; i < 3; i++)
                {
                    float o = Axis(origin, i), v = Axis(d, i);
                    float t1 = (Axis(min, i) - o) / v, t2 = (Axis(max, i) - o) / v;
                    near = System.Math.Max(near, System.Math.Min(t1, t2));
                    far = System.Math.Min(far, System.Math.Max(t1, t2));
                }
                if (near > 0 && near <= far && near < best)
                {
                    best = near;
                    hitInfo = new RaycastHit { point = origin + d * near, collider = c };
                }
            }
            return hitInfo.collider != null;
        }

        internal static void Reset() => overlaps.Clear();

        private static float Axis(Vector3 v, int i) => i == 0 ? v.x : i == 1 ? v.y : v.z;

        private static List<Collider> Colliders() =>
            Engine.Active().OfType<Collider>().ToList();

        private static bool Overlap(Collider a, Collider b, float margin)
        {
            Vector3 amin = a.Min, amax = a.Max, bmin = b.Min, bmax = b.Max;
            return amin.x < bmax.x + margin && bmin.x < amax.x + margin && amin.y < bmax.y + margin
                && bmin.y < amax.y + margin && amin.z < bmax.z + margin && bmin.z < amax.z + margin;
        }

        internal static void Step()
        {
            float dt = Time.deltaTime;
            var colliders = Colliders();
            var solids = colliders.Where(c => !c.isTrigger).ToList();
            foreach (var body in colliders.Select(c => c.GetComponent<Rigidbody>()).Where(b => b != null).Distinct().ToList())
            {
                var own = body.gameObject.GetComponents<Collider>().FirstOrDefault(c => !c.isTrigger);
                if (own == null) continue;
                if (!body.isKinematic && dt > 0)
                {
                    if (body.useGravity) body.velocity += gravity * dt;
                    body.transform.position += body.velocity * dt;
                    foreach (var other in solids.Where(o => o.gameObject != body.gameObject)) Resolve(body, own, other, dt);
                }
                // Contacts are checked for kinematic bodies too, so one touching a static collider
                // gets enter and exit messages, which Unity does not send.
                var touching = new HashSet<Collider>(solids.Where(o => o.gameObject != body.gameObject && Overlap(own, o, Touch)));
                foreach (var o in touching.Except(body.contacts).ToList()) Collide("OnCollisionEnter", own, o);
                foreach (var o in body.contacts.Except(touching).ToList()) Collide("OnCollisionExit", own, o);
                body.contacts = touching;
            }
            var now = new HashSet<(Collider, Collider)>();
            foreach (var t in colliders.Where(c => c.isTrigger))
                foreach (var o in colliders.Where(o => o.gameObject != t.gameObject && Overlap(t, o, 0)))
                    if (t.GetComponent<Rigidbody>() != null || o.GetComponent<Rigidbody>() != null) now.Add((t, o));
            // Only entries are reported; a pair that stops overlapping sends no OnTriggerExit, as
            // it would in Unity.
            foreach (var (t, o) in now.Except(overlaps))
            {
                t.gameObject.SendMessage("OnTriggerEnter", o);
                o.gameObject.SendMessage("OnTriggerEnter", t);
            }
            overlaps = now;
        }

        private static void Collide(string message, Collider own, Collider other)
        {
            own.gameObject.SendMessage(message, new Collision { gameObject = other.gameObject });
            other.gameObject.SendMessage(message, new Collision { gameObject = own.gameObject });
        }

        /// <summary>Pushes the body out along the shallowest axis; it bounces, and rolls with friction on a floor.</summary>
        private static void Resolve(Rigidbody body, Collider own, Collider other, float dt)
        {
            if (!Overlap(own, other, 0)) return;
            Vector3 amin = own.Min, amax = own.Max, bmin = other.Min, bmax = other.Max;
            int axis = 0;
            float depth = float.MaxValue, sign = 1;
            for (int i = 0; i < 3; i++)
            {
                float up = Axis(bmax, i) - Axis(amin, i), down = Axis(amax, i) - Axis(bmin, i);
                if (System.Math.Min(up, down) < depth)
                {
                    axis = i;
                    depth = System.Math.Min(up, down);
                    sign = up < down ? 1 : -1;
                }
            }
            var n = new Vector3(axis == 0 ? sign : 0, axis == 1 ? sign : 0, axis == 2 ? sign : 0);
            body.transform.position += n * depth;
            float into = Vector3.Dot(body.velocity, n);
            if (into < 0)
            {
                // A bounce keeps half the speed into the surface, so 4 in gives 2 back, and below
                // 0.3 none; Unity's default physic material does not bounce.
                float back = -into * Bounce;
                body.velocity += n * (-into + (back < RestSpeed ? 0 : back));
            }
            if (n.y > 0)
            {
                var roll = new Vector3(body.velocity.x, 0, body.velocity.z);
                float speed = roll.magnitude, slower = System.Math.Max(0, speed - RollingFriction * dt);
                body.velocity = new Vector3(0, body.velocity.y, 0) + (speed > 0 ? roll * (slower / speed) : Vector3.zero);
            }
        }
    }
}
