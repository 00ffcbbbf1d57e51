// Stand-in for the Unity engine's 2D physics (UnityEngine), not rebuilt: box colliders, the
// trigger pass that sends OnTriggerEnter2D and OnTriggerExit2D, and Physics2D.Raycast.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public abstract class Collider2D : Behaviour
    {
        public bool isTrigger;

        // The world box as centre and half extents, with scale and z rotation applied.
        internal abstract void Box(out Vector2 center, out Vector2 extents);
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
        public Vector2 offset;

        // Fits the sprite on the object, as Unity's does: a sliced sprite's dimensions, else 1 x 1.
        internal override void OnAdded()
        {
            tk2dSlicedSprite sprite = GetComponent<tk2dSlicedSprite>();
            if (sprite != null)
            {
                sprite.Fit(this);
            }
        }

        internal override void Box(out Vector2 center, out Vector2 extents)
        {
            Vector3 scale = transform.lossyScale;
            center = transform.TransformPoint(offset);
            float halfWidth = Math.Abs(size.x * scale.x) / 2;
            float halfHeight = Math.Abs(size.y * scale.y) / 2;
            double radians = transform.angle * Math.PI / 180;
            float cos = (float)Math.Abs(Math.Cos(radians));
            float sin = (float)Math.Abs(Math.Sin(radians));
            // This gives the axis-aligned box around the rotated collider, so a rotated collider
            // covers more area here than Unity's oriented box does.
            extents = new Vector2(cos * halfWidth + sin * halfHeight, sin * halfWidth + cos * halfHeight);
        }
    }

    public struct RaycastHit2D
    {
        public Transform transform;
        public Collider2D collider;
    }

    public static class Physics2D
    {
        // Boxes this close count as touching.
        internal const float Contact = 0.0001f;
        static HashSet<Pair> touching = new HashSet<Pair>();

        // The nearest box the ray meets; transform is null when it meets none.
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance)
        {
            RaycastHit2D hit = new RaycastHit2D();
            float length = Mathf.Sqrt(direction.x * direction.x + direction.y * direction.y);
            direction = direction * (1 / length);
            float nearest = distance;
            foreach (Collider2D collider in Colliders())
            {
                Vector2 center;
                Vector2 extents;
                collider.Box(out center, out extents);
                float near = 0;
                float far = nearest;
                if (Slab(origin.x, direction.x, center.x - extents.x, center.x + extents.x, ref near, ref far)
                    && Slab(origin.y, direction.y, center.y - extents.y, center.y + extents.y, ref near, ref far))
                {
                    nearest = near;
                    hit.collider = collider;
                    hit.transform = collider.transform;
                }
            }
            return hit;
        }

        static bool Slab(float origin, float direction, float min, float max, ref float near, ref float far)
        {
            if (direction == 0)
            {
                return origin >= min && origin <= max;
            }
            float t1 = (min - origin) / direction;
            float t2 = (max - origin) / direction;
            near = Math.Max(near, Math.Min(t1, t2));
            far = Math.Min(far, Math.Max(t1, t2));
            return near <= far;
        }

        // Enabled colliders on active objects.
        internal static List<Collider2D> Colliders()
        {
            return Engine.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<Collider2D>()).Where(c => c.enabled).ToList();
        }

        /// <summary>
        /// Any pair with a trigger that touches counts here. Unity also needs a Rigidbody2D on at
        /// least one of the two objects before it sends trigger messages.
        /// </summary>
        internal static void TriggerPass()
        {
            List<Collider2D> colliders = Colliders();
            HashSet<Pair> now = new HashSet<Pair>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider2D a = colliders[i];
                    Collider2D b = colliders[j];
                    if (a.gameObject != b.gameObject && (a.isTrigger || b.isTrigger) && Touch(a, b))
                    {
                        now.Add(new Pair(a, b));
                    }
                }
            }
            foreach (Pair pair in touching.Where(p => !now.Contains(p)).ToList())
            {
                pair.Send("OnTriggerExit2D");
            }
            foreach (Pair pair in now.Where(p => !touching.Contains(p)).ToList())
            {
                pair.Send("OnTriggerEnter2D");
            }
            touching = now;
        }

        static bool Touch(Collider2D a, Collider2D b)
        {
            Vector2 centerA, extentsA, centerB, extentsB;
            a.Box(out centerA, out extentsA);
            b.Box(out centerB, out extentsB);
            return Math.Abs(centerA.x - centerB.x) <= extentsA.x + extentsB.x + Contact
                && Math.Abs(centerA.y - centerB.y) <= extentsA.y + extentsB.y + Contact;
        }

        internal static void Reset()
        {
            touching = new HashSet<Pair>();
        }

        struct Pair : IEquatable<Pair>
        {
            readonly Collider2D a;
            readonly Collider2D b;

            public Pair(Collider2D a, Collider2D b)
            {
                this.a = a;
                this.b = b;
            }

            public bool Equals(Pair other)
            {
                return (ReferenceEquals(a, other.a) && ReferenceEquals(b, other.b)) || (ReferenceEquals(a, other.b) && ReferenceEquals(b, other.a));
            }

            public override int GetHashCode()
            {
                return a.GetHashCode() ^ b.GetHashCode();
            }

            // Each side hears of the other's collider, while its object is active.
            public void Send(string message)
            {
                Deliver(a, b, message);
                Deliver(b, a, message);
            }

            static void Deliver(Collider2D to, Collider2D other, string message)
            {
                if (to.gameObject.activeInHierarchy)
                {
                    foreach (MonoBehaviour script in to.gameObject.components.OfType<MonoBehaviour>().ToList())
                    {
                        Engine.Send(script, message, other);
                    }
                }
            }
        }
    }
}
