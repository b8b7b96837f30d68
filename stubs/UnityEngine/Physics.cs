// Stand-in for the game engine's physics (UnityEngine): rigidbodies moved by velocity under gravity
// and their forces, and axis-aligned box colliders (scaled, rotation ignored). A body's colliders are
// those on its object and on its children without a Rigidbody of their own (a compound collider): they
// move with it, its move is swept with all of them against every other collider, so a fast arrow
// cannot pass through a thin target, and a collision is reported to the objects of the two bodies.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Rigidbody : Component
    {
        public Vector3 velocity, angularVelocity;
        public bool isKinematic;
        internal Vector3 force, torque;

        public Quaternion rotation { get => transform.rotation; set => transform.rotation = value; }

        public void AddForce(Vector3 f) => force += f;
        public void AddForce(float x, float y, float z) => AddForce(new Vector3(x, y, z));
        public void AddTorque(float x, float y, float z) => torque += new Vector3(x, y, z);

        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius)
        {
            Vector3 away = transform.position - explosionPosition;
            float falloff = Math.Max(0f, 1f - away.magnitude / explosionRadius);
            AddForce(away.normalized * (explosionForce * falloff));
        }
    }

    public class Collider : Component
    {
        public bool isTrigger;
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        internal Vector3 Center => transform.position + Vector3.Scale(transform.lossyScale, center);

        internal Vector3 HalfSize
        {
            get
            {
                Vector3 s = Vector3.Scale(transform.lossyScale, size);
                return new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)) * 0.5f;
            }
        }
    }

    public struct ContactPoint
    {
        public Collider otherCollider;
    }

    public class Collision
    {
        public Collider collider;
        public ContactPoint[] contacts;
        public GameObject gameObject => collider.gameObject;
    }

    public static class Physics
    {
        public static readonly Vector3 gravity = new Vector3(0, -9.81f, 0);
        static readonly HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
        const float Skin = 1e-3f;

        internal static void Step(float dt)
        {
            foreach (Component c in Engine.components.ToArray())
            {
                if (!(c is Rigidbody body) || body.destroyed || !body.gameObject.activeInHierarchy) continue;
                Vector3 acceleration = gravity + body.force;
                body.angularVelocity += body.torque * dt;
                body.force = body.torque = Vector3.zero;
                if (body.isKinematic) continue;
                body.velocity += acceleration * dt;
                Move(body, body.velocity * dt);
            }
            touching.RemoveWhere(pair => pair.Item1.destroyed || pair.Item2.destroyed || !Overlap(pair.Item1, pair.Item2, Skin * 4));
        }

        /// <summary>The body a collider's object belongs to: its own or its nearest parent's Rigidbody.</summary>
        static Rigidbody BodyOf(Transform t)
        {
            for (; t != null; t = t.parent)
                if (t.GetComponent<Rigidbody>() is Rigidbody body) return body;
            return null;
        }

        static GameObject Owner(Collider c) => BodyOf(c.transform)?.gameObject ?? c.gameObject;

        static void Move(Rigidbody body, Vector3 move)
        {
            // Up to three passes: a blocked move slides along the face it met.
            for (int pass = 0; pass < 3 && move.magnitude > 1e-6f; pass++)
            {
                BoxCollider[] boxes = Engine.components.ToArray().OfType<BoxCollider>()
                    .Where(b => !b.destroyed && b.gameObject.activeInHierarchy).ToArray();
                float hitTime = 1f;
                Vector3 normal = Vector3.zero;
                BoxCollider own = null, hit = null;
                var triggers = new List<(float, BoxCollider, BoxCollider)>();
                foreach (BoxCollider mine in boxes.Where(b => BodyOf(b.transform) == body))
                    foreach (BoxCollider other in boxes)
                    {
                        if (IsPartOf(other.transform, body.transform)) continue;
                        if (!Sweep(mine, other, move, out float t, out Vector3 n) || t > hitTime) continue;
                        if (mine.isTrigger || other.isTrigger) triggers.Add((t, mine, other));
                        else { hitTime = t; normal = n; own = mine; hit = other; }
                    }
                triggers.Sort((a, b) => a.Item1.CompareTo(b.Item1));
                foreach ((float t, BoxCollider mine, BoxCollider other) in triggers)
                    if (t <= hitTime && Touch(mine, other))
                    {
                        Engine.SendMessage(body.gameObject, "OnTriggerEnter", other, true);
                        Engine.SendMessage(Owner(other), "OnTriggerEnter", mine, true);
                    }
                if (hit == null)
                {
                    body.transform.position += move;
                    return;
                }
                float back = Math.Min(hitTime, Skin / Math.Max(move.magnitude, 1e-6f));
                body.transform.position += move * (hitTime - back);
                Vector3 rest = move * (1f - hitTime);
                body.velocity -= normal * Vector3.Dot(body.velocity, normal);
                move = rest - normal * Vector3.Dot(rest, normal);
                if (Touch(own, hit))
                {
                    Engine.SendMessage(body.gameObject, "OnCollisionEnter",
                        new Collision { collider = hit, contacts = new[] { new ContactPoint { otherCollider = hit } } }, true);
                    Engine.SendMessage(Owner(hit), "OnCollisionEnter",
                        new Collision { collider = own, contacts = new[] { new ContactPoint { otherCollider = own } } }, true);
                }
                // A body that its collision made kinematic or moved elsewhere stops here.
                if (body.destroyed || body.isKinematic || !body.gameObject.activeInHierarchy) return;
            }
        }

        /// <summary>True the first time a pair meets; false while the pair stays in touch.</summary>
        static bool Touch(Collider a, Collider b)
        {
            var pair = a.GetHashCode() < b.GetHashCode() ? (a, b) : (b, a);
            return touching.Add(pair);
        }

        static bool IsPartOf(Transform t, Transform body)
        {
            for (; t != null; t = t.parent)
                if (t == body) return true;
            return false;
        }

        static bool Overlap(Collider a, Collider b, float tolerance)
        {
            if (!(a is BoxCollider x) || !(b is BoxCollider y)) return false;
            Vector3 d = x.Center - y.Center, h = x.HalfSize + y.HalfSize;
            return Math.Abs(d.x) <= h.x + tolerance && Math.Abs(d.y) <= h.y + tolerance && Math.Abs(d.z) <= h.z + tolerance;
        }

        /// <summary>The time in [0, 1] of the move at which the moving box first meets the other,
        /// and the face normal met. A box already inside the other at the start is not blocked by it
        /// but is reported at time 0 when it is a trigger.</summary>
        static bool Sweep(BoxCollider moving, BoxCollider other, Vector3 move, out float time, out Vector3 normal)
        {
            time = 0;
            normal = Vector3.zero;
            Vector3 start = moving.Center, half = moving.HalfSize + other.HalfSize, c = other.Center;
            float[] s = { start.x - c.x, start.y - c.y, start.z - c.z };
            float[] m = { move.x, move.y, move.z };
            float[] h = { half.x, half.y, half.z };
            float enter = float.NegativeInfinity, exit = float.PositiveInfinity;
            int axis = -1;
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(m[i]) < 1e-9f)
                {
                    if (Math.Abs(s[i]) > h[i]) return false;
                    continue;
                }
                float t1 = (-h[i] - s[i]) / m[i], t2 = (h[i] - s[i]) / m[i];
                if (t1 > t2) (t1, t2) = (t2, t1);
                if (t1 > enter) { enter = t1; axis = i; }
                exit = Math.Min(exit, t2);
            }
            if (enter > exit || exit < 0 || enter > 1) return false;
            if (enter < -Skin)
            {
                // Already inside at the start.
                if (!(moving.isTrigger || other.isTrigger)) return false;
                return true;
            }
            time = Math.Max(0f, enter);
            float sign = m[axis] > 0 ? -1f : 1f;
            normal = axis == 0 ? new Vector3(sign, 0, 0) : axis == 1 ? new Vector3(0, sign, 0) : new Vector3(0, 0, sign);
            return true;
        }
    }
}
