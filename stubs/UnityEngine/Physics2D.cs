// Stand-in for Unity's 2D physics as src uses it: Collider2D, CircleCollider2D, BoxCollider2D,
// Rigidbody2D and trigger contacts. Every FixedUpdate, each pair of active, enabled colliders on
// different objects whose world shapes (circle/box, scaled by lossy scale; boxes axis-aligned)
// START to overlap sends OnTriggerEnter2D(other) to every component on both objects, once per
// contact; OnTriggerExit2D(other) when they stop overlapping. No forces, no collisions.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;
        /// <summary>
        /// Looks only on the collider's own GameObject; Unity's attachedRigidbody also finds a
        /// Rigidbody2D on a parent object.
        /// </summary>
        public Rigidbody2D attachedRigidbody => GetComponent<Rigidbody2D>();

        internal Vector2 WorldCenter => transform.TransformPoint(new Vector3(offset.x, offset.y, 0));
        internal Vector2 Scale2 { get { var s = transform.lossyScale; return new Vector2(Math.Abs(s.x), Math.Abs(s.y)); } }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
        internal float WorldRadius { get { var s = Scale2; return radius * Math.Max(s.x, s.y); } }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;
        internal Vector2 WorldHalf => Vector2.Scale(size, Scale2) * 0.5f;
    }

    public enum RigidbodyType2D { Dynamic, Kinematic, Static }

    public class Rigidbody2D : Component
    {
        public RigidbodyType2D bodyType = RigidbodyType2D.Dynamic;
        /// <summary>
        /// This field is independent of bodyType here. In Unity, setting isKinematic switches
        /// bodyType between Kinematic and Dynamic, and reading it reflects bodyType.
        /// </summary>
        public bool isKinematic;
        public float gravityScale = 1f;
        public Vector2 velocity;
        public bool simulated = true;
    }

    public static class Physics2D
    {
        static readonly Dictionary<(Collider2D, Collider2D), bool> contacts = new Dictionary<(Collider2D, Collider2D), bool>();

        /// <summary>One physics step: sends trigger enter/exit messages for contacts that began/ended.</summary>
        internal static void Simulate()
        {
            var cols = EngineLoop.ActiveComponents().OfType<Collider2D>()
                .Where(c => c.enabled && !c.destroyed && c.gameObject.activeInHierarchy && (c is CircleCollider2D || c is BoxCollider2D)).ToList();
            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < cols.Count; i++)
                for (int j = i + 1; j < cols.Count; j++)
                {
                    var a = cols[i]; var b = cols[j];
                    // Any overlap counts here: neither isTrigger nor a Rigidbody2D is checked.
                    // Unity sends trigger messages only when one of the pair is a trigger and a
                    // Rigidbody2D is involved, and reports solid contacts through
                    // OnCollisionEnter2D instead.
                    if (a.gameObject == b.gameObject || !Overlap(a, b)) continue;
                    var key = a.GetInstanceID() < b.GetInstanceID() ? (a, b) : (b, a);
                    now.Add(key);
                }
            var began = now.Where(k => !contacts.ContainsKey(k)).ToList();
            var ended = contacts.Keys.Where(k => !now.Contains(k)).ToList();
            foreach (var k in ended) contacts.Remove(k);
            foreach (var k in began) contacts[k] = true;
            foreach (var (a, b) in began) { Tell(a, "OnTriggerEnter2D", b); Tell(b, "OnTriggerEnter2D", a); }
            foreach (var (a, b) in ended)
            {
                if (!a.destroyed && !b.destroyed) { Tell(a, "OnTriggerExit2D", b); Tell(b, "OnTriggerExit2D", a); }
            }
        }

        static void Tell(Collider2D self, string message, Collider2D other)
        {
            if (self.destroyed || self.gameObject == null || !self.gameObject.activeInHierarchy) return;
            foreach (var c in self.gameObject.components.ToArray())
                if (!c.destroyed) EngineLoop.Send(c, message, other);
        }

        static bool Overlap(Collider2D a, Collider2D b)
        {
            Vector2 ca = a.WorldCenter, cb = b.WorldCenter;
            if (a is CircleCollider2D x && b is CircleCollider2D y)
            {
                float r = x.WorldRadius + y.WorldRadius;
                return (ca - cb).sqrMagnitude <= r * r;
            }
            if (a is BoxCollider2D p && b is BoxCollider2D q)
            {
                Vector2 ha = p.WorldHalf, hb = q.WorldHalf;
                return Math.Abs(ca.x - cb.x) <= ha.x + hb.x && Math.Abs(ca.y - cb.y) <= ha.y + hb.y;
            }
            var circle = (a as CircleCollider2D) ?? (CircleCollider2D)b;
            var box = (a as BoxCollider2D) ?? (BoxCollider2D)b;
            Vector2 cc = circle.WorldCenter, bc = box.WorldCenter, h = box.WorldHalf;
            float dx = cc.x - Mathf.Clamp(cc.x, bc.x - h.x, bc.x + h.x);
            float dy = cc.y - Mathf.Clamp(cc.y, bc.y - h.y, bc.y + h.y);
            float rr = circle.WorldRadius;
            return dx * dx + dy * dy <= rr * rr;
        }
    }
}
