// Stand-in for the Unity engine (physics and navigation), not the engine: a floor at y = 0, bodies, characters, agents, triggers and ray casts.
using System.Collections.Generic;
using System.Linq;
using UnityEngine.AI;

namespace UnityEngine
{
    /// <summary>
    /// A shape that bodies rest on, rays hit and characters trigger.
    /// </summary>
    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }

        /// <summary>World centre and half size along each axis, before rotation.</summary>
        internal virtual void Shape(out Vector3 center, out Vector3 halfSize)
        {
            center = transform.position;
            halfSize = Abs(transform.lossyScale) * 0.5f;
        }

        internal static Vector3 Abs(Vector3 v)
        {
            return new Vector3(Mathf.Abs(v.x), Mathf.Abs(v.y), Mathf.Abs(v.z));
        }

        internal bool Contains(Vector3 point)
        {
            Shape(out Vector3 center, out Vector3 half);
            if (this is SphereCollider)
            {
                return Vector3.Distance(point, center) <= half.x;
            }
            Vector3 local = Quaternion.Inverse(transform.rotation) * (point - center);
            return Mathf.Abs(local.x) <= half.x && Mathf.Abs(local.y) <= half.y && Mathf.Abs(local.z) <= half.z;
        }

        internal float Lowest()
        {
            Shape(out Vector3 center, out Vector3 half);
            return center.y - (this is SphereCollider ? half.x : half.y);
        }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;

        internal override void Shape(out Vector3 worldCenter, out Vector3 halfSize)
        {
            Vector3 scale = Abs(transform.lossyScale);
            worldCenter = transform.TransformPoint(center);
            float r = radius * Mathf.Max(scale.x, scale.y, scale.z);
            halfSize = new Vector3(r, r, r);
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;

        internal override void Shape(out Vector3 worldCenter, out Vector3 halfSize)
        {
            worldCenter = transform.TransformPoint(center);
            halfSize = Vector3.Scale(Abs(transform.lossyScale), size) * 0.5f;
        }
    }

    /// <summary>
    /// A mesh shape, taken as the unit box of its object.
    /// </summary>
    public class MeshCollider : Collider
    {
    }

    /// <summary>
    /// A walking character: Move slides it over the floor.
    /// </summary>
    public class CharacterController : Collider
    {
        public float height { get; set; } = 2f;
        public float radius { get; set; } = 0.5f;
        public Vector3 velocity { get; private set; }
        /// <summary>
        /// Starts true before any Move, whereas Unity reports false until a Move touches ground.
        /// </summary>
        public bool isGrounded { get; private set; } = true;

        /// <summary>
        /// Unlike Unity, Move returns nothing and meets only the floor plane: a step ending at or
        /// below y = 0.001 counts as grounded and is lifted to 0, and other colliders are passed
        /// through.
        /// </summary>
        public void Move(Vector3 motion)
        {
            Vector3 start = transform.position;
            Vector3 end = start + motion;
            isGrounded = end.y <= 0.001f;
            if (end.y < 0)
            {
                end.y = 0;
            }
            transform.position = end;
            velocity = Time.deltaTime > 0 ? (end - start) / Time.deltaTime : Vector3.zero;
        }

        internal override void Shape(out Vector3 center, out Vector3 halfSize)
        {
            center = transform.position + Vector3.up * (height / 2);
            halfSize = new Vector3(radius, height / 2, radius);
        }
    }

    /// <summary>
    /// A body moved by its velocity and gravity; it rests on the floor by its lowest collider.
    /// </summary>
    public class Rigidbody : Component
    {
        public Vector3 velocity { get; set; }
        public Vector3 angularVelocity { get; set; }
        public bool useGravity { get; set; } = true;
        public bool isKinematic { get; set; }
        internal bool onFloor;

        // A force over one physics step, on a body of mass 1.
        public void AddForce(Vector3 force)
        {
            velocity += force * Time.fixedDeltaTime;
        }
    }

    /// <summary>
    /// What a body touched: here only the floor.
    /// </summary>
    public class Collision
    {
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
    }

    public static class Physics
    {
        public static Vector3 gravity { get; set; } = new Vector3(0, -9.81f, 0);

        /// <summary>
        /// The nearest enabled sphere, box or mesh collider (not triggers) along the ray within maxDistance.
        /// </summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity)
        {
            hitInfo = default(RaycastHit);
            Vector3 dir = direction.normalized;
            float best = maxDistance;
            foreach (Collider collider in PhysicsWorld.Colliders())
            {
                // Unity's default ray casts also hit triggers and character controllers, while
                // here both are skipped.
                if (collider.isTrigger || collider is CharacterController || collider.Contains(origin))
                {
                    continue;
                }
                float? distance = collider is SphereCollider ? HitSphere(collider, origin, dir) : HitBox(collider, origin, dir);
                if (distance.HasValue && distance.Value <= best)
                {
                    best = distance.Value;
                    hitInfo = new RaycastHit { collider = collider };
                }
            }
            return hitInfo.collider != null;
        }

        private static float? HitSphere(Collider collider, Vector3 origin, Vector3 dir)
        {
            collider.Shape(out Vector3 center, out Vector3 half);
            Vector3 toCenter = center - origin;
            float along = Vector3.Dot(toCenter, dir);
            float gap = toCenter.sqrMagnitude - along * along;
            float r2 = half.x * half.x;
            if (along < 0 || gap > r2)
            {
                return null;
            }
            return along - Mathf.Sqrt(r2 - gap);
        }

        private static float? HitBox(Collider collider, Vector3 origin, Vector3 dir)
        {
            collider.Shape(out Vector3 center, out Vector3 half);
            Quaternion inverse = Quaternion.Inverse(collider.transform.rotation);
            Vector3 o = inverse * (origin - center);
            Vector3 d = inverse * dir;
            float near = 0;
            float far = float.PositiveInfinity;
            float[] os = { o.x, o.y, o.z };
            float[] ds = { d.x, d.y, d.z };
            float[] hs = { half.x, half.y, half.z };
            for (int i = 0; i < 3; i++)
            {
                if (Mathf.Abs(ds[i]) < 1e-6f)
                {
                    if (Mathf.Abs(os[i]) > hs[i])
                    {
                        return null;
                    }
                    continue;
                }
                float t1 = (-hs[i] - os[i]) / ds[i];
                float t2 = (hs[i] - os[i]) / ds[i];
                near = Mathf.Max(near, Mathf.Min(t1, t2));
                far = Mathf.Min(far, Mathf.Max(t1, t2));
            }
            return near <= far ? near : (float?)null;
        }
    }

    /// <summary>
    /// The physics step: agents walk, bodies fall and rest on the floor, and triggers fire.
    /// </summary>
    internal static class PhysicsWorld
    {
        private const float Friction = 2f;
        private static readonly HashSet<(Collider, Collider)> inside = new HashSet<(Collider, Collider)>();

        internal static IEnumerable<Collider> Colliders()
        {
            return Object.FindObjectsOfType<Collider>().Where(c => c.enabled);
        }

        internal static void Step(float dt)
        {
            foreach (NavMeshAgent agent in Object.FindObjectsOfType<NavMeshAgent>())
            {
                if (agent.enabled)
                {
                    agent.Step(dt);
                }
            }
            Rigidbody[] bodies = Object.FindObjectsOfType<Rigidbody>();
            foreach (Rigidbody body in bodies)
            {
                // Only bodies without a parent move, unlike Unity, which also simulates
                // non-kinematic child bodies.
                if (!body.isKinematic && body.transform.parent == null)
                {
                    MoveBody(body, dt);
                }
            }
            Triggers(bodies);
        }

        private static void MoveBody(Rigidbody body, float dt)
        {
            Transform t = body.transform;
            if (body.useGravity)
            {
                body.velocity += Physics.gravity * dt;
            }
            t.position += body.velocity * dt;
            Collider[] colliders = body.GetComponentsInChildren<Collider>().Where(c => c.enabled && !c.isTrigger).ToArray();
            float lowest = colliders.Length > 0 ? colliders.Min(c => c.Lowest()) : t.position.y - 0.05f;
            bool touching = lowest <= 0.001f;
            if (lowest < 0)
            {
                t.position += new Vector3(0, -lowest, 0);
            }
            if (touching)
            {
                Vector3 v = body.velocity;
                v.y = v.y < -2f ? -v.y * 0.3f : Mathf.Max(v.y, 0);
                float keep = Mathf.Max(0, 1 - Friction * dt);
                v = new Vector3(v.x * keep, v.y, v.z * keep);
                if (new Vector3(v.x, 0, v.z).magnitude < 0.05f)
                {
                    v = new Vector3(0, v.y, 0);
                }
                body.velocity = v;
                if (!body.onFloor)
                {
                    body.SendMessage("OnCollisionEnter", new Collision());
                }
            }
            body.onFloor = touching;
        }

        private static void Triggers(Rigidbody[] bodies)
        {
            Collider[] all = Colliders().ToArray();
            Collider[] triggers = all.Where(c => c.isTrigger).ToArray();
            List<Collider> movers = all.Where(c => c is CharacterController).ToList();
            foreach (Rigidbody body in bodies)
            {
                Collider own = body.GetComponentsInChildren<Collider>().FirstOrDefault(c => c.enabled && !c.isTrigger);
                if (own != null)
                {
                    movers.Add(own);
                }
            }
            inside.RemoveWhere(pair => !pair.Item1 || !pair.Item1.enabled || !pair.Item2);
            foreach (Collider trigger in triggers)
            {
                foreach (Collider mover in movers)
                {
                    if (mover.gameObject == trigger.gameObject)
                    {
                        continue;
                    }
                    mover.Shape(out Vector3 center, out Vector3 half);
                    // Only the mover's centre point is tested against the trigger, not the overlap
                    // of both shapes as in Unity.
                    bool now = trigger.Contains(center);
                    if (now && inside.Add((trigger, mover)))
                    {
                        // Only the trigger's object is sent OnTriggerEnter, with the mover's
                        // collider, while Unity also sends it to the mover's object.
                        trigger.SendMessage("OnTriggerEnter", mover);
                    }
                    else if (!now)
                    {
                        // No OnTriggerExit is sent on leaving, unlike Unity; the pair is just
                        // forgotten, so coming back fires OnTriggerEnter again.
                        inside.Remove((trigger, mover));
                    }
                }
            }
        }
    }
}

namespace UnityEngine.AI
{
    public struct NavMeshHit
    {
        public Vector3 position { get; set; }
    }

    /// <summary>
    /// The walkable surface: the whole floor plane y = 0.
    /// </summary>
    public static class NavMesh
    {
        public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int areaMask)
        {
            // areaMask is ignored, while Unity samples only the given areas; the nearest walkable
            // point is straight above or below on y = 0.
            float distance = Mathf.Abs(sourcePosition.y);
            bool found = distance <= maxDistance;
            hit = new NavMeshHit
            {
                position = found ? new Vector3(sourcePosition.x, 0, sourcePosition.z) : new Vector3(float.PositiveInfinity, float.PositiveInfinity, float.PositiveInfinity)
            };
            return found;
        }
    }

    /// <summary>
    /// Walks its object over the floor toward destination at speed, turning to face the way it goes.
    /// </summary>
    public class NavMeshAgent : Behaviour
    {
        private Vector3? goal;

        public float speed { get; set; } = 3.5f;
        public float stoppingDistance { get; set; }
        public Vector3 velocity { get; set; }

        public Vector3 destination
        {
            get { return goal ?? transform.position; }
            set { goal = value; }
        }

        public bool SetDestination(Vector3 target)
        {
            // Always returns true, while Unity returns false when it cannot request a path.
            goal = target;
            return true;
        }

        internal void Step(float dt)
        {
            Vector3 from = transform.position;
            if (goal == null)
            {
                velocity = Vector3.zero;
                return;
            }
            Vector3 to = new Vector3(goal.Value.x, from.y, goal.Value.z);
            Vector3 way = to - from;
            float distance = way.magnitude;
            if (distance <= stoppingDistance || distance < 0.0001f)
            {
                velocity = Vector3.zero;
                return;
            }
            // Moves in a straight line at full speed and keeps its own height, instead of
            // following a path around obstacles with acceleration as Unity does.
            float travel = Mathf.Min(speed * dt, distance - stoppingDistance);
            transform.position = from + way / distance * travel;
            velocity = way / distance * (travel / dt);
            // Faces the way it goes at once, whereas Unity turns at angularSpeed.
            transform.rotation = Quaternion.LookRotation(way);
        }
    }
}
