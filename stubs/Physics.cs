// Stand-in for the Unity engine (not Unity's code): plain 2D physics. Circle colliders are circles; box and
// polygon colliders are boxes aligned with the axes. Each step moves the bodies, then sends
// OnTriggerEnter2D / OnTriggerExit2D (when either collider is a trigger) or OnCollisionEnter2D to both objects.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode2D { Impulse }

    public abstract class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;

        internal Vector2 Center => transform.TransformPoint(offset);
        internal abstract Vector2 HalfSize { get; }   // of a box
        internal virtual float Radius => -1;          // of a circle; negative for a box

        internal bool Overlaps(Collider2D other)
        {
            if (Radius >= 0 && other.Radius >= 0) return (Center - other.Center).magnitude < Radius + other.Radius;
            if (Radius >= 0) return other.Distance(Center) < Radius;
            if (other.Radius >= 0) return Distance(other.Center) < other.Radius;
            Vector2 d = Center - other.Center, h = HalfSize + other.HalfSize;
            return Math.Abs(d.x) < h.x && Math.Abs(d.y) < h.y;
        }

        // from a point to this box (0 inside)
        float Distance(Vector2 p)
        {
            Vector2 c = Center, h = HalfSize;
            return (p - new Vector2(Math.Clamp(p.x, c.x - h.x, c.x + h.x), Math.Clamp(p.y, c.y - h.y, c.y + h.y))).magnitude;
        }

        internal bool Contains(Vector2 p)
        {
            if (Radius >= 0) return Radius > 0 && (p - Center).magnitude <= Radius;
            Vector2 d = p - Center, h = HalfSize;
            return h.x > 0 && h.y > 0 && Math.Abs(d.x) <= h.x && Math.Abs(d.y) <= h.y;
        }

        protected Vector2 Scaled(Vector2 size)
        {
            Vector3 s = transform.lossyScale;
            return new Vector2(Math.Abs(size.x * s.x) / 2, Math.Abs(size.y * s.y) / 2);
        }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
        internal override Vector2 HalfSize => Vector2.zero;
        internal override float Radius
        {
            get { Vector3 s = transform.lossyScale; return radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y)); }
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;
        internal override Vector2 HalfSize => Scaled(size);
    }

    /// <summary>Tested as the box of the given size.</summary>
    public class PolygonCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;
        internal override Vector2 HalfSize => Scaled(size);
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float gravityScale = 1;
        /// <summary>A kinematic body does not move.</summary>
        public bool isKinematic;

        /// <summary>An impulse on a body of mass 1.</summary>
        public void AddForce(Vector2 force, ForceMode2D mode) => velocity += force;
    }

    /// <summary>Pulls its own body and the connected one toward the given distance, as a damped spring of 1 Hz.</summary>
    public class SpringJoint2D : Behaviour
    {
        public Rigidbody2D connectedBody;
        public float distance = 1;
        public float dampingRatio;

        internal void Pull(float dt)
        {
            var own = GetComponent<Rigidbody2D>();
            if (own == null || connectedBody == null) return;
            Vector2 d = connectedBody.transform.position - own.transform.position;
            float length = d.magnitude;
            if (length < 1e-5f) return;
            Vector2 n = d / length;
            Vector2 relative = connectedBody.velocity - own.velocity;
            float w = 2 * MathF.PI;
            float pull = w * w * (length - distance) + 2 * dampingRatio * w * (relative.x * n.x + relative.y * n.y);
            float share = own.isKinematic || connectedBody.isKinematic ? 1 : 0.5f;
            if (!own.isKinematic) own.velocity += n * pull * share * dt;
            if (!connectedBody.isKinematic) connectedBody.velocity -= n * pull * share * dt;
        }
    }

    public class Collision2D
    {
        public Collider2D collider;
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
    }

    public static class Physics2D
    {
        static readonly Vector2 gravity = new Vector2(0, -9.81f);
        internal static HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)>();
        static readonly string[] messages = { "OnTriggerEnter2D", "OnTriggerExit2D", "OnCollisionEnter2D" };

        /// <summary>Only the point test (a zero direction) is made: the topmost collider there, the nearest to the camera,
        /// the newest on a tie.</summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction)
        {
            if (direction != Vector2.zero) throw new NotSupportedException("the stand-in casts only points");
            return new RaycastHit2D
            {
                collider = Live<Collider2D>().Where(c => c.enabled && c.Contains(origin))
                    .OrderBy(c => c.transform.position.z).ThenByDescending(c => c.id).FirstOrDefault()
            };
        }

        static IEnumerable<T> Live<T>() => Engine.components.OfType<T>().Where(c => (c as Component).gameObject.Live);

        internal static void Simulate(float dt)
        {
            foreach (var joint in Live<SpringJoint2D>().Where(j => j.enabled).ToList()) joint.Pull(dt);
            foreach (var body in Live<Rigidbody2D>().Where(b => !b.isKinematic).ToList())
            {
                body.velocity += gravity * body.gravityScale * dt;
                body.transform.position += (Vector3)(body.velocity * dt);
            }

            var colliders = Live<Collider2D>().Where(c => c.enabled).ToList();
            var listening = colliders.Select(c => c.gameObject.components.Any(b => b is MonoBehaviour
                && messages.Any(m => Engine.Method(b.GetType(), m) != null))).ToList();
            var now = new HashSet<(Collider2D, Collider2D)>();
            // Neither object of a pair needs a Rigidbody2D here, whereas Unity sends trigger and
            // collision messages only when at least one of the two has a Rigidbody2D.
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                    if ((listening[i] || listening[j]) && !ReferenceEquals(colliders[i].gameObject, colliders[j].gameObject)
                        && colliders[i].Overlaps(colliders[j]))
                        now.Add((colliders[i], colliders[j]));

            var before = contacts;
            contacts = now;
            foreach (var (a, b) in now.Where(p => !before.Contains(p)).ToList())
            {
                if (a.isTrigger || b.isTrigger)
                {
                    Tell(a, "OnTriggerEnter2D", b);
                    Tell(b, "OnTriggerEnter2D", a);
                }
                else
                {
                    // Only the message is sent: the two bodies keep their velocities and go on
                    // through each other, unlike Unity, whose solver pushes apart and stops two
                    // non-trigger colliders that touch.
                    Tell(a, "OnCollisionEnter2D", new Collision2D { collider = b });
                    Tell(b, "OnCollisionEnter2D", new Collision2D { collider = a });
                }
            }
            foreach (var (a, b) in before.Where(p => !now.Contains(p) && (p.Item1.isTrigger || p.Item2.isTrigger)).ToList())
            {
                if (!a.gameObject.destroyed) Tell(a, "OnTriggerExit2D", b);
                if (!b.gameObject.destroyed) Tell(b, "OnTriggerExit2D", a);
            }
        }

        // to every script of the collider's object, disabled ones too, as Unity does
        static void Tell(Collider2D target, string message, object argument)
        {
            foreach (var b in target.gameObject.components.OfType<MonoBehaviour>().ToList())
                if (!b.destroyed) Engine.Send(b, message, argument);
        }
    }
}
