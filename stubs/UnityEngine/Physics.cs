// Stand-in for the Unity engine, not Unity's own code: a plain 2D physics of circles and boxes,
// with contacts reported as they begin, bounces, overlap and raycast queries.
namespace UnityEngine
{
    public abstract class Collider2D : Component
    {
        public bool isTrigger;
        internal Vector2 centre => transform.position;

        /// <summary>Distance from p to the shape's edge, negative inside.</summary>
        internal abstract float Distance(Vector2 p);

        /// <summary>The point of the shape's edge nearest to p.</summary>
        internal abstract Vector2 Closest(Vector2 p);
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
        internal override float Distance(Vector2 p) => (p - centre).magnitude - radius;
        internal override Vector2 Closest(Vector2 p) => centre + (p - centre).normalized * radius;
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
        public Vector2 offset;

        internal override float Distance(Vector2 p)
        {
            Vector2 c = centre + offset;
            float qx = MathF.Abs(p.x - c.x) - size.x / 2, qy = MathF.Abs(p.y - c.y) - size.y / 2;
            return new Vector2(MathF.Max(qx, 0), MathF.Max(qy, 0)).magnitude + MathF.Min(MathF.Max(qx, qy), 0);
        }

        internal override Vector2 Closest(Vector2 p)
        {
            Vector2 c = centre + offset;
            return new Vector2(Math.Clamp(p.x, c.x - size.x / 2, c.x + size.x / 2), Math.Clamp(p.y, c.y - size.y / 2, c.y + size.y / 2));
        }
    }

    /// <summary>Mass 1; gravity pulls it by gravityScale.</summary>
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float gravityScale = 1;

        /// <summary>The force acts over one step, in the body's own frame.</summary>
        public void AddRelativeForce(Vector2 force) => velocity += (Vector2)(transform.rotation * force) * Time.deltaTime;
    }

    public class Collision2D
    {
        public GameObject gameObject;
        public ContactPoint2D[] contacts;
        public Transform transform => gameObject.transform;
    }

    public struct ContactPoint2D
    {
        public Vector2 point;
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public float distance;
    }

    public struct Ray2D { }

    public static class Physics2D
    {
        static readonly Vector2 gravity = new Vector2(0, -9.81f);
        const float contactOffset = 0.01f;
        static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        static List<Collider2D> Colliders() => Object.FindObjectsOfType(typeof(Collider2D)).Cast<Collider2D>().ToList();
        static Rigidbody2D Body(Collider2D c) => c.GetComponent<Rigidbody2D>();
        static float Speed(Collider2D c) => Body(c)?.velocity.magnitude ?? 0;

        /// <summary>Every collider whose shape comes within radius of point, in the order they were made.</summary>
        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask) =>
            Colliders().Where(c => c.Distance(point) <= radius).ToArray();

        /// <summary>The first shape along the ray, leaving out those the ray starts inside.</summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction)
        {
            var shapes = Colliders().Where(c => c.Distance(origin) > 0).ToList();
            direction = direction.normalized;
            // Marches along the ray by the distance to the nearest shape, which can never overshoot one.
            for (float travelled = 0; travelled < 1000 && shapes.Count > 0;)
            {
                Vector2 p = origin + direction * travelled;
                var nearest = shapes.OrderBy(c => c.Distance(p)).First();
                float gap = nearest.Distance(p);
                if (gap < 0.001f) return new RaycastHit2D { collider = nearest, distance = travelled };
                travelled += gap;
            }
            return new RaycastHit2D();
        }

        /// <summary>Moves the bodies in steps of at most a quarter unit; stops early once a contact has begun.</summary>
        internal static void Step(float dt)
        {
            var bodies = Object.FindObjectsOfType(typeof(Rigidbody2D)).Cast<Rigidbody2D>().ToList();
            foreach (var body in bodies) body.velocity += gravity * (body.gravityScale * dt);
            int steps = Math.Max(1, (int)MathF.Ceiling(bodies.Select(b => b.velocity.magnitude * dt).DefaultIfEmpty().Max() / 0.25f));
            for (int i = 0; i < steps; i++)
            {
                foreach (var body in bodies) body.transform.position += (Vector3)(body.velocity * (dt / steps));
                if (Contacts()) break;
            }
        }

        // A pair touches when one is a circle within contactOffset of the other and either has a body.
        // A moving collider begins one contact a step; the others wait for the next.
        static bool Contacts()
        {
            var colliders = Colliders();
            var now = new HashSet<(Collider2D, Collider2D)>();
            var moved = new HashSet<Collider2D>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    if (b is CircleCollider2D) (a, b) = (b, a);
                    if (!(a is CircleCollider2D circle) || Body(a) == null && Body(b) == null) continue;
                    if (b.Distance(a.centre) - circle.radius > contactOffset) continue;
                    if (!touching.Contains((a, b)))
                    {
                        if (moved.Contains(a) || moved.Contains(b)) continue;
                        if (Speed(a) + Speed(b) > 0) moved.Add(Speed(a) > Speed(b) ? a : b);
                        Begin(a, b);
                    }
                    now.Add((a, b));
                }
            touching = now;
            return moved.Count > 0;
        }

        // The struck side hears of it first, then the mover; a mover still heading in bounces off.
        static void Begin(Collider2D a, Collider2D b)
        {
            var (struck, mover) = Speed(a) > Speed(b) ? (b, a) : (a, b);
            if (a.isTrigger || b.isTrigger)
            {
                Engine.Send(struck.gameObject, "OnTriggerEnter2D", mover);
                Engine.Send(mover.gameObject, "OnTriggerEnter2D", struck);
                return;
            }
            Engine.Send(struck.gameObject, "OnCollisionEnter2D", Hit(struck, mover));
            Engine.Send(mover.gameObject, "OnCollisionEnter2D", Hit(mover, struck));
            var body = Body(mover);
            if (body == null) return;
            Vector2 normal = (mover.centre - struck.Closest(mover.centre)).normalized;
            float into = Vector2.Dot(body.velocity, normal);
            if (into < 0) body.velocity -= normal * (2 * into);
        }

        static Collision2D Hit(Collider2D to, Collider2D other) => new Collision2D
        {
            gameObject = other.gameObject,
            contacts = new[] { new ContactPoint2D { point = other.Closest(to.centre) } }
        };
    }
}
