// Stand-in for the game engine's 2D physics (UnityEngine Rigidbody2D, colliders, joints, Collision2D), written from its callers in src/: no solver, bodies move by their velocity, wheel motors roll their body and overlapping boxes get trigger/collision messages.
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public enum ForceMode2D { Force }
    public enum RigidbodyInterpolation2D { None, Interpolate }
    public enum CollisionDetectionMode2D { Discrete, Continuous }
    public enum RigidbodySleepMode2D { NeverSleep, StartAwake }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float angularVelocity, mass = 1, drag;
        public bool isKinematic;
        public RigidbodyInterpolation2D interpolation;
        public CollisionDetectionMode2D collisionDetectionMode;
        public RigidbodySleepMode2D sleepMode = RigidbodySleepMode2D.StartAwake;
        Vector2 force;
        Vector2? movePosition;

        /// <summary>The force acts over the next step: velocity grows by force / mass × step.</summary>
        public void AddForce(Vector2 f, ForceMode2D mode = ForceMode2D.Force) => force += f;
        public void AddRelativeForce(Vector2 f, ForceMode2D mode = ForceMode2D.Force) => AddForce(transform.rotation * (Vector3)f, mode);
        public void MovePosition(Vector2 p) => movePosition = p;

        internal void Step(float dt)
        {
            Transform t = transform;
            if (movePosition is Vector2 p) t.position = new Vector3(p.x, p.y, t.position.z);
            movePosition = null;
            if (!isKinematic)
            {
                velocity += force / mass * dt;
                velocity *= 1 / (1 + drag * dt);
                t.position += (Vector3)(velocity * dt);
                if (angularVelocity != 0) t.rotation = Quaternion.AngleAxis(angularVelocity * dt, Vector3.forward) * t.rotation;
            }
            force = Vector2.zero;
        }
    }

    public abstract class Collider2D : Behaviour
    {
        public bool isTrigger;

        /// <summary>The body this collider moves with: on its own object or the nearest parent.</summary>
        internal Rigidbody2D attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    var b = t.GetComponent<Rigidbody2D>();
                    if (b != null) return b;
                }
                return null;
            }
        }

        internal abstract IEnumerable<Vector2> LocalPoints();

        /// <summary>World axis-aligned box of the transformed shape (min, max).</summary>
        internal (Vector2 min, Vector2 max) WorldBox()
        {
            var min = new Vector2(float.MaxValue, float.MaxValue);
            var max = new Vector2(float.MinValue, float.MinValue);
            foreach (Vector2 lp in LocalPoints())
            {
                Vector3 w = transform.TransformPoint(lp);
                min = new Vector2(Mathf.Min(min.x, w.x), Mathf.Min(min.y, w.y));
                max = new Vector2(Mathf.Max(max.x, w.x), Mathf.Max(max.y, w.y));
            }
            return (min, max);
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 offset, size = Vector2.one;
        internal override IEnumerable<Vector2> LocalPoints()
        {
            Vector2 h = size / 2;
            yield return offset - h;
            yield return offset + h;
            yield return offset + new Vector2(h.x, -h.y);
            yield return offset + new Vector2(-h.x, h.y);
        }
    }

    public class PolygonCollider2D : Collider2D
    {
        public Vector2[] points = { new Vector2(-0.5f, -0.5f), new Vector2(0.5f, -0.5f), new Vector2(0.5f, 0.5f), new Vector2(-0.5f, 0.5f) };
        internal override IEnumerable<Vector2> LocalPoints() => points;
    }

    public class CircleCollider2D : Collider2D
    {
        public Vector2 offset;
        public float radius = 0.5f;
        internal override IEnumerable<Vector2> LocalPoints()
        {
            // The circle is eight points of an octagon, so its world box can be slightly smaller
            // than the engine's circle when it is rotated.
            for (int i = 0; i < 8; i++) yield return offset + new Vector2(Mathf.Cos(i * Mathf.PI / 4), Mathf.Sin(i * Mathf.PI / 4)) * radius;
        }
    }

    public struct JointMotor2D { public float motorSpeed, maxMotorTorque; public override string ToString() => $"(speed {motorSpeed:0.###}, torque {maxMotorTorque:0.###})"; }

    /// <summary>Joints keep their settings; only a wheel joint's motor is simulated (Physics2DWorld.Step).</summary>
    public abstract class Joint2D : Behaviour
    {
        public Rigidbody2D connectedBody;
        /// <summary>
        /// This flag has no effect here: jointed bodies still get collision messages with each
        /// other, whereas in the engine they do not collide when it is false.
        /// </summary>
        public bool enableCollision;
        public Vector2 anchor, connectedAnchor;
    }
    public class HingeJoint2D : Joint2D { public JointMotor2D motor; public bool useMotor; }
    public class SliderJoint2D : Joint2D { public JointMotor2D motor; public bool useMotor; }
    public class WheelJoint2D : Joint2D { public JointMotor2D motor; public bool useMotor; }
    public class DistanceJoint2D : Joint2D { public float distance = 1; }

    public struct ContactPoint2D
    {
        public Vector2 point;
        public Collider2D collider;
    }

    public class Collision2D
    {
        public GameObject gameObject;
        public Collider2D collider;
        public Rigidbody2D rigidbody;
        public Transform transform;
        public Vector2 relativeVelocity;
        public ContactPoint2D[] contacts;
    }

    internal static class Physics2DWorld
    {
        /// <summary>Two touching colliders, either way round, by reference (clones copy every field, so no ids).</summary>
        readonly struct Pair : System.IEquatable<Pair>
        {
            public readonly Collider2D a, b; public readonly bool trigger;
            public Pair(Collider2D a, Collider2D b, bool trigger) { this.a = a; this.b = b; this.trigger = trigger; }
            public bool Equals(Pair o) => trigger == o.trigger &&
                ((object)a == o.a && (object)b == o.b || (object)a == o.b && (object)b == o.a);
            public override int GetHashCode() => RuntimeHelpers.GetHashCode(a) ^ RuntimeHelpers.GetHashCode(b) ^ (trigger ? 1 : 0);
        }
        static HashSet<Pair> pairs = new HashSet<Pair>();

        internal static void Reset() => pairs.Clear();

        static bool Live(Collider2D c) => c != null && c.enabled && c.gameObject.activeInHierarchy;

        internal static void Step(float dt)
        {
            // A driving wheel motor turns its wheel and rolls its body along the body's x axis by the wheel's radius; no ground, no gravity.
            foreach (WheelJoint2D j in Object.FindObjectsOfType(typeof(WheelJoint2D)))
            {
                Rigidbody2D body = j.GetComponent<Rigidbody2D>();
                if (!j.enabled || !j.useMotor || j.motor.maxMotorTorque <= 0 || j.connectedBody == null || body == null || body.isKinematic) continue;
                j.connectedBody.angularVelocity = j.motor.motorSpeed;
                CircleCollider2D wheel = j.connectedBody.GetComponent<CircleCollider2D>();
                Vector2 x = body.transform.right;
                float along = -j.motor.motorSpeed * Mathf.Deg2Rad * (wheel == null ? 0 : wheel.radius);
                body.velocity += x * (along - (body.velocity.x * x.x + body.velocity.y * x.y));
            }
            foreach (Rigidbody2D b in Object.FindObjectsOfType(typeof(Rigidbody2D)))
                if (b != null) b.Step(dt);

            var cols = new List<(Collider2D c, Vector2 min, Vector2 max, Rigidbody2D body)>();
            foreach (Collider2D c in Object.FindObjectsOfType(typeof(Collider2D)))
                if (Live(c)) { var (mn, mx) = c.WorldBox(); cols.Add((c, mn, mx, c.attachedRigidbody)); }

            var seen = new HashSet<Pair>();
            for (int i = 0; i < cols.Count; i++)
                for (int j = i + 1; j < cols.Count; j++)
                {
                    var p = cols[i]; var q = cols[j];
                    // as the engine: a pair needs a body, and colliders of one body never meet
                    if ((p.body == null && q.body == null) || (object)p.body == q.body) continue;
                    // Overlap is tested on axis-aligned world boxes, not on the shapes, so rotated
                    // boxes, polygons and circles meet here before the engine's exact shapes would
                    // touch.
                    if (p.min.x > q.max.x || q.min.x > p.max.x || p.min.y > q.max.y || q.min.y > p.max.y) continue;
                    // Pairs of kinematic bodies, or a kinematic body and a collider with no body,
                    // get collision messages here; without full kinematic contacts the engine
                    // reports such pairs only as triggers.
                    bool trig = p.c.isTrigger || q.c.isTrigger;
                    // Each contact has a single point at the centre of the two boxes' overlap. For
                    // example, boxes x 0..2 and 1..3 give x = (1 + 2) / 2 = 1.5; the engine
                    // reports the shapes' actual contact points.
                    var contact = new Vector2(Mathf.Max(p.min.x, q.min.x) + Mathf.Min(p.max.x, q.max.x),
                                              Mathf.Max(p.min.y, q.min.y) + Mathf.Min(p.max.y, q.max.y)) / 2;
                    var pair = new Pair(p.c, q.c, trig);
                    seen.Add(pair);
                    Send(pair, pairs.Contains(pair) ? "Stay" : "Enter", contact);
                }
            foreach (var pair in pairs)
                if (!seen.Contains(pair)) Send(pair, "Exit", Vector2.zero);
            pairs = seen;
        }

        static void Send(Pair p, string phase, Vector2 contact)
        {
            Send(p.a, p.b, p.trigger, phase, contact);
            Send(p.b, p.a, p.trigger, phase, contact);
        }

        static void Send(Collider2D self, Collider2D other, bool trigger, string phase, Vector2 contact)
        {
            // a destroyed object hears nothing; one that stays hears Exit about a destroyed partner
            if (self == null || other == null && phase != "Exit") return;
            if (trigger) { self.gameObject.SendMessage("OnTrigger" + phase + "2D", other, SendMessageOptions.DontRequireReceiver); return; }
            Rigidbody2D own = self.attachedRigidbody, body = other == null ? null : other.attachedRigidbody;
            var col = new Collision2D
            {
                gameObject = other.gameObject,
                collider = other,
                rigidbody = body,
                transform = other.transform,
                relativeVelocity = (body == null ? Vector2.zero : body.velocity) - (own == null ? Vector2.zero : own.velocity),
                contacts = new[] { new ContactPoint2D { point = contact, collider = other } },
            };
            self.gameObject.SendMessage("OnCollision" + phase + "2D", col, SendMessageOptions.DontRequireReceiver);
        }
    }
}
