// Stand-in for Unity's 2D physics: circle colliders, bodies that move by their velocity with no
// solver, circle overlaps and trigger-enter messages.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        internal virtual float Radius => 0f;
        public Rigidbody2D attachedRigidbody => GetComponentInParent<Rigidbody2D>();
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
        internal override float Radius => radius;
    }

    public class Rigidbody2D : Component
    {
        public Vector2 linearVelocity;
        public Vector2 position { get => transform.position; set => transform.position = value; }
    }

    public static class Physics2D
    {
        static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        static List<Collider2D> Colliders() => Object.FindObjectsByType<Collider2D>(FindObjectsSortMode.None).Where(c => c.enabled).ToList();

        static bool Touch(Collider2D c, Vector2 point, float radius) => Vector2.Distance(c.transform.position, point) <= radius + c.Radius;

        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask)
        {
            return Colliders().Where(c => (layerMask & (1 << c.gameObject.layer)) != 0 && Touch(c, point, radius)).ToArray();
        }

        internal static void Simulate(float step)
        {
            foreach (Rigidbody2D body in Object.FindObjectsByType<Rigidbody2D>(FindObjectsSortMode.None))
            {
                body.position += body.linearVelocity * step;
            }
            List<Collider2D> colliders = Colliders();
            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    Rigidbody2D bodyA = a.attachedRigidbody, bodyB = b.attachedRigidbody;
                    if (!(a.isTrigger || b.isTrigger) || (bodyA == null && bodyB == null) || bodyA == bodyB || !Touch(a, b.transform.position, b.Radius))
                    {
                        continue;
                    }
                    now.Add((a, b));
                    if (!touching.Contains((a, b)))
                    {
                        Enter(a, b);
                        // Only entry is reported: no OnTriggerStay2D or OnTriggerExit2D is ever
                        // sent as in Unity, and no layer collision matrix is consulted.
                        Enter(b, a);
                    }
                }
            }
            touching = now;
        }

        static void Enter(Collider2D self, Collider2D other)
        {
            foreach (MonoBehaviour script in self.GetComponents<MonoBehaviour>())
            {
                if (script.onEnabled && !other.destroyed) { PlayerLoop.Send(script, "OnTriggerEnter2D", other); }
            }
        }
    }
}
