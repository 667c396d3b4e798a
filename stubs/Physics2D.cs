// Stand-in of the game engine's 2D physics, not the engine itself: gravity, forces and boxes that
// stop a moving body axis by axis; no friction, rotation or bounce.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum RigidbodyConstraints2D { None, FreezePosition }

    public class Collision2D
    {
        /// <summary>
        /// Carries only the other object; Unity's Collision2D also gives contact points, relative
        /// velocity and more.
        /// </summary>
        public GameObject gameObject; // the other object
    }

    public class BoxCollider2D : Component
    {
        public Vector2 size = new Vector2(1, 1);

        // Whether this box, moved to p, would overlap o; a hit counts as a touch.
        internal bool Hits(BoxCollider2D o, Vector3 p)
        {
            var q = o.transform.position;
            if (o == this || Math.Abs(p.x - q.x) >= (size.x + o.size.x) / 2 - 1e-4f || Math.Abs(p.y - q.y) >= (size.y + o.size.y) / 2 - 1e-4f)
                return false;
            Physics2D.Touch(this, o);
            return true;
        }
    }

    public class Rigidbody2D : Component
    {
        public float mass = 1;
        public Vector2 velocity;
        public RigidbodyConstraints2D constraints;
        Vector2 force;

        public void AddForce(Vector2 f)
        {
            force.x += f.x;
            force.y += f.y;
        }

        internal void Step(BoxCollider2D box, List<BoxCollider2D> boxes)
        {
            if (constraints == RigidbodyConstraints2D.FreezePosition)
            {
                velocity = force = default;
                return;
            }
            float dt = Time.fixedDeltaTime;
            velocity.x += force.x / mass * dt;
            // Gravity is a fixed 9.81 downward on every body here; Unity scales it by
            // Physics2D.gravity and each body's gravityScale.
            velocity.y += (force.y / mass - 9.81f) * dt;
            force = default;
            int sx = Math.Sign(velocity.x), sy = Math.Sign(velocity.y);
            var p = transform.position;
            p.x += velocity.x * dt;
            foreach (var o in boxes)
                if (box.Hits(o, p))
                {
                    p.x = o.transform.position.x - sx * (box.size.x + o.size.x) / 2;
                    velocity.x = 0;
                }
            p.y += velocity.y * dt;
            foreach (var o in boxes)
                if (box.Hits(o, p))
                {
                    p.y = o.transform.position.y - sy * (box.size.y + o.size.y) / 2;
                    velocity.y = 0;
                }
            transform.position = p;
        }
    }

    static class Physics2D
    {
        static HashSet<(Component, Component)> now = new HashSet<(Component, Component)>(), before = new HashSet<(Component, Component)>();

        internal static void Step(List<GameObject> objects)
        {
            (before, now) = (now, before);
            now.Clear();
            var boxes = objects.Where(g => g.activeInHierarchy).Select(g => g.GetComponent<BoxCollider2D>()).Where(b => b != null).ToList();
            foreach (var box in boxes) box.GetComponent<Rigidbody2D>()?.Step(box, boxes);
        }

        // The first touch of two boxes tells both objects.
        internal static void Touch(Component a, Component b)
        {
            if (now.Add((a, b)) && now.Add((b, a)) && !before.Contains((a, b)))
            {
                a.gameObject.Send("OnCollisionEnter2D", new Collision2D { gameObject = b.gameObject });
                b.gameObject.Send("OnCollisionEnter2D", new Collision2D { gameObject = a.gameObject });
            }
        }
    }
}
