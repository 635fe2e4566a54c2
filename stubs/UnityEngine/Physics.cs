// Stand-in for the engine's physics and navigation, plainly: axis-aligned box and sphere colliders,
// raycasts, rigidbody motion with push-out from static colliders, trigger and collision enter events,
// and NavMeshAgent moving in a straight line toward its destination.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        public Rigidbody attachedRigidbody => GetComponentInParent<Rigidbody>();

        /// <summary>World box: axis-aligned and scaled, not rotated.</summary>
        public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);

        /// <summary>The centre offset is scaled but not rotated, like the box itself.</summary>
        internal Vector3 WorldCenter(Vector3 center) => transform.position + Vector3.Scale(center, transform.lossyScale);

        internal static Vector3 Abs(Vector3 v) => new Vector3(Math.Abs(v.x), Math.Abs(v.y), Math.Abs(v.z));

        internal virtual bool Contains(Vector3 p) => bounds.Contains(p);

        /// <summary>Distance along a normalized ray to this collider's surface, if it is hit.</summary>
        internal virtual bool Intersect(Ray ray, out float distance)
        {
            Bounds b = bounds;
            double tMin = 0, tMax = double.MaxValue;
            distance = 0;
            for (int axis = 0; axis < 3; axis++)
            {
                double o = Get(ray.origin, axis), d = Get(ray.direction, axis), lo = Get(b.min, axis), hi = Get(b.max, axis);
                if (Math.Abs(d) < 1e-9)
                {
                    if (o < lo || o > hi) return false;
                    continue;
                }
                double t1 = (lo - o) / d, t2 = (hi - o) / d;
                if (t1 > t2) (t1, t2) = (t2, t1);
                tMin = Math.Max(tMin, t1);
                tMax = Math.Min(tMax, t2);
                if (tMin > tMax) return false;
            }
            distance = (float)tMin;
            return true;
        }

        internal static float Get(Vector3 v, int axis) => axis == 0 ? v.x : axis == 1 ? v.y : v.z;
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
        public override Bounds bounds => new Bounds(WorldCenter(center), Abs(Vector3.Scale(size, transform.lossyScale)));
    }

    /// <summary>A box the host sizes, standing in for the model's mesh.</summary>
    public class MeshCollider : BoxCollider { }

    public class SphereCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;

        float WorldRadius
        {
            get
            {
                Vector3 s = Abs(transform.lossyScale);
                return radius * Math.Max(s.x, Math.Max(s.y, s.z));
            }
        }

        public override Bounds bounds => new Bounds(WorldCenter(center), Vector3.one * (2 * WorldRadius));

        internal override bool Contains(Vector3 p) => Vector3.Distance(p, WorldCenter(center)) <= WorldRadius;

        internal override bool Intersect(Ray ray, out float distance)
        {
            Vector3 oc = ray.origin - WorldCenter(center);
            float b = Vector3.Dot(oc, ray.direction), c = oc.sqrMagnitude - WorldRadius * WorldRadius;
            float disc = b * b - c;
            distance = 0;
            if (disc < 0) return false;
            distance = -b - (float)Math.Sqrt(disc);
            return distance >= 0;
        }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public float mass = 1, drag;
        public bool useGravity = true, isKinematic;

        public Vector3 position { get => transform.position; set => transform.position = value; }

        /// <summary>A continuous force: velocity grows by force / mass times the step.</summary>
        public void AddForce(Vector3 force) => velocity += force / mass * Time.deltaTime;
    }

    public class Collision
    {
        public Collider collider;
        public GameObject gameObject => collider.gameObject;
        public Transform transform => collider.transform;
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public float distance;
        public Collider collider;
        public Transform transform => collider == null ? null : (collider.attachedRigidbody?.transform ?? collider.transform);
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = ~(1 << 2);
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);

        static readonly HashSet<(Collider, Collider)> ignored = new HashSet<(Collider, Collider)>();
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        internal static void Reset()
        {
            ignored.Clear();
            touching.Clear();
        }

        public static void IgnoreCollision(Collider a, Collider b, bool ignore = true)
        {
            if (ignore) { ignored.Add((a, b)); ignored.Add((b, a)); }
            else { ignored.Remove((a, b)); ignored.Remove((b, a)); }
        }

        static List<Collider> Colliders() =>
            Engine.Objects.SelectMany(o => o.components).OfType<Collider>().Where(c => c.enabled && !c.destroyed).ToList();

        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance) =>
            Raycast(new Ray(origin, direction), out _, maxDistance, DefaultRaycastLayers);
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance) =>
            Raycast(new Ray(origin, direction), out hit, maxDistance, DefaultRaycastLayers);
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance, int layerMask) =>
            Raycast(new Ray(origin, direction), out hit, maxDistance, layerMask);
        public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance) =>
            Raycast(ray, out hit, maxDistance, DefaultRaycastLayers);

        /// <summary>The nearest enabled collider on the ray within the distance and layer mask; a
        /// collider whose volume holds the ray's origin is not hit.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance, int layerMask)
        {
            hit = default;
            if (ray.direction.sqrMagnitude < 1e-12f) return false;
            float best = maxDistance;
            foreach (Collider c in Colliders())
            {
                if ((layerMask & (1 << c.gameObject.layer)) == 0 || c.Contains(ray.origin)) continue;
                if (c.Intersect(ray, out float d) && d <= best)
                {
                    best = d;
                    hit = new RaycastHit { collider = c, distance = d, point = ray.GetPoint(d) };
                }
            }
            return hit.collider != null;
        }

        static bool Ignored(Collider a, Collider b, Dictionary<Collider, Rigidbody> bodies) =>
            ignored.Contains((a, b)) || (bodies[a] != null && bodies[a] == bodies[b]);

        /// <summary>Moves the bodies, pushes them out of static colliders, then sends enter events for
        /// pairs that started to overlap.</summary>
        internal static void Step(float dt)
        {
            List<Collider> colliders = Colliders();
            // Each collider's body is looked up once a step, not once a pair.
            Dictionary<Collider, Rigidbody> bodies = colliders.ToDictionary(c => c, c => c.attachedRigidbody);
            List<Collider> statics = colliders.Where(c => !c.isTrigger && bodies[c] == null).ToList();
            foreach (Rigidbody body in Engine.Objects.SelectMany(o => o.components).OfType<Rigidbody>().Where(r => !r.isKinematic).ToList())
            {
                if (body.useGravity) body.velocity += gravity * dt;
                body.velocity *= Math.Max(0, 1 - body.drag * dt);
                body.transform.position += body.velocity * dt;
                foreach (Collider own in colliders.Where(c => !c.isTrigger && bodies[c] == body))
                    foreach (Collider other in statics)
                        if (!Ignored(own, other, bodies)) PushOut(body, own, other);
            }

            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider a = colliders[i], b = colliders[j];
                    if ((bodies[a] == null && bodies[b] == null) || Ignored(a, b, bodies)) continue;
                    if (!a.bounds.Intersects(b.bounds)) continue;
                    now.Add((a, b));
                    if (touching.Contains((a, b))) continue;
                    if (a.isTrigger || b.isTrigger)
                    {
                        Engine.SendToObject(a.gameObject, "OnTriggerEnter", b);
                        Engine.SendToObject(b.gameObject, "OnTriggerEnter", a);
                    }
                    else
                    {
                        // This is sent for kinematic bodies too; Unity sends no collision messages
                        // between a kinematic body and a static collider or another kinematic
                        // body.
                        Engine.SendToObject(a.gameObject, "OnCollisionEnter", new Collision { collider = b });
                        Engine.SendToObject(b.gameObject, "OnCollisionEnter", new Collision { collider = a });
                    }
                }
            touching = now;
        }

        /// <summary>Moves the body along the smallest overlap and drops that part of its velocity.</summary>
        static void PushOut(Rigidbody body, Collider own, Collider other)
        {
            Bounds a = own.bounds, b = other.bounds;
            if (!a.Intersects(b)) return;
            float best = float.MaxValue;
            Vector3 push = Vector3.zero;
            for (int axis = 0; axis < 3; axis++)
            {
                float up = Collider.Get(b.max, axis) - Collider.Get(a.min, axis);
                float down = Collider.Get(a.max, axis) - Collider.Get(b.min, axis);
                if (up < best) { best = up; push = Axis(axis) * up; }
                if (down < best) { best = down; push = Axis(axis) * -down; }
            }
            body.transform.position += push;
            Vector3 n = push.normalized;
            float into = Vector3.Dot(body.velocity, n);
            if (into < 0) body.velocity -= n * into;
        }

        static Vector3 Axis(int axis) => axis == 0 ? Vector3.right : axis == 1 ? Vector3.up : Vector3.forward;
    }

    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        public float stoppingDistance;
        public bool updatePosition = true, updateRotation = true;
        public Vector3 velocity;
        public Vector3 nextPosition;
        public Vector3 destination;
        bool hasDestination, stopped, placed;

        /// <summary>Ignored while the agent is disabled.</summary>
        public bool SetDestination(Vector3 target)
        {
            if (!enabled) return false;
            destination = target;
            hasDestination = true;
            return true;
        }

        /// <summary>On enable the agent stands where its transform is.</summary>
        internal override void EnabledChanged(bool value)
        {
            placed = value;
            if (value) nextPosition = transform.position;
            else velocity = Vector3.zero;
        }

        internal override void Created() => EnabledChanged(enabled);

        public void Stop() => stopped = true;
        public void Resume() => stopped = false;

        internal static void Step(float dt)
        {
            foreach (NavMeshAgent a in Engine.Objects.SelectMany(o => o.components).OfType<NavMeshAgent>().ToList())
            {
                if (!a.enabled) { a.placed = false; continue; }
                if (!a.placed) { a.nextPosition = a.transform.position; a.placed = true; }
                if (dt <= 0) continue;
                a.velocity = Vector3.zero;
                if (a.stopped || !a.hasDestination) continue;
                Vector3 to = new Vector3(a.destination.x, a.nextPosition.y, a.destination.z) - a.nextPosition;
                float dist = to.magnitude;
                if (dist <= a.stoppingDistance || dist < 1e-4f) continue;
                float step = Math.Min(a.speed * dt, dist);
                a.nextPosition += to / dist * step;
                a.velocity = to / dist * (step / dt);
                if (a.updatePosition) a.transform.position = a.nextPosition;
                // The agent faces its velocity at once; Unity turns it gradually, at its angular
                // speed.
                if (a.updateRotation) a.transform.rotation = Quaternion.LookRotation(a.velocity, Vector3.up);
            }
        }
    }
}
