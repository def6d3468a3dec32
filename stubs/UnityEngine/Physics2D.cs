// Stand-in for the Unity engine, not Unity itself: plain 2D physics with circle colliders, enough for the game's
// scripts. A body has mass 1; there is no collision response, only the collision and trigger messages.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float rotation;
        internal Vector2 force;

        // The force is turned by the body's rotation, in degrees.
        public void AddRelativeForce(Vector2 relativeForce)
        {
            double angle = rotation * Math.PI / 180.0;
            float cos = (float)Math.Cos(angle), sin = (float)Math.Sin(angle);
            force += new Vector2(relativeForce.x * cos - relativeForce.y * sin, relativeForce.x * sin + relativeForce.y * cos);
        }

        public void MoveRotation(float angle) => rotation = angle;
    }

    public class Collider2D : Component
    {
        public bool isTrigger;
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;

        internal float Reach => radius * Math.Max(Math.Abs(transform.localScale.x), Math.Abs(transform.localScale.y));
    }

    public class Collision2D
    {
        /// <summary>
        /// Only the other object is filled in, unlike Unity's Collision2D, which also carries
        /// contact points and relative velocity.
        /// </summary>
        public GameObject gameObject;
    }

    internal static class Physics2D
    {
        internal static HashSet<(CircleCollider2D, CircleCollider2D)> contacts = new HashSet<(CircleCollider2D, CircleCollider2D)>();

        /// <summary>
        /// Every pair of colliders is tested and messaged, even when neither object has a
        /// Rigidbody2D, unlike Unity, which reports contacts only where a rigidbody is involved.
        /// </summary>
        internal static void Step()
        {
            foreach (var body in Engine.scene.ToArray().SelectMany(g => g.components.OfType<Rigidbody2D>()))
            {
                body.velocity += body.force * Time.deltaTime;
                body.force = default;
                body.transform.position += (Vector3)(body.velocity * Time.deltaTime);
            }

            var colliders = Engine.scene.ToArray().SelectMany(g => g.components.OfType<CircleCollider2D>()).ToArray();
            var touching = new HashSet<(CircleCollider2D, CircleCollider2D)>();
            for (int i = 0; i < colliders.Length; i++)
            {
                for (int j = i + 1; j < colliders.Length; j++)
                {
                    var a = colliders[i];
                    var b = colliders[j];
                    float dx = a.transform.position.x - b.transform.position.x, dy = a.transform.position.y - b.transform.position.y;
                    if (Math.Sqrt(dx * dx + dy * dy) >= a.Reach + b.Reach)
                    {
                        continue;
                    }
                    bool known = contacts.Contains((a, b));
                    touching.Add((a, b));
                    if (a.isTrigger || b.isTrigger)
                    {
                        Tell(a, b, known ? "OnTriggerStay2D" : "OnTriggerEnter2D");
                    }
                    else if (!known)
                    {
                        Engine.SendToObject(a.gameObject, "OnCollisionEnter2D", new Collision2D { gameObject = b.gameObject });
                        Engine.SendToObject(b.gameObject, "OnCollisionEnter2D", new Collision2D { gameObject = a.gameObject });
                    }
                }
            }
            foreach (var (a, b) in contacts)
            {
                if (!touching.Contains((a, b)) && (a.isTrigger || b.isTrigger) && colliders.Contains(a) && colliders.Contains(b))
                {
                    Tell(a, b, "OnTriggerExit2D");
                }
            }
            contacts = touching;
        }

        private static void Tell(CircleCollider2D a, CircleCollider2D b, string message)
        {
            Engine.SendToObject(a.gameObject, message, b);
            Engine.SendToObject(b.gameObject, message, a);
        }
    }
}
