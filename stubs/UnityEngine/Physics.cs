// Stand-in for the Unity engine (UnityEngine, not rebuilt here): colliders, rigidbody and character controller holding
// their values, LayerMask, and Physics queries over the colliders of the scene (no simulation).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider : Component
    {
        bool m_Enabled = true;
        public bool enabled { get => m_Enabled; set => m_Enabled = value; }
        public bool isTrigger { get; set; }
        /// <summary>World-space axis-aligned bounds.</summary>
        public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);
        /// <summary>True if this collider's shape touches the world-space sphere.</summary>
        internal virtual bool OverlapsSphere(Vector3 c, float r) => bounds.SqrDistance(c) <= r * r;

        internal Bounds WorldBoundsOfLocalBox(Vector3 center, Vector3 size)
        {
            var b = new Bounds(transform.TransformPoint(center), Vector3.zero);
            for (int i = 0; i < 8; i++)
                b.Encapsulate(transform.TransformPoint(center + Vector3.Scale(size * 0.5f, new Vector3((i & 1) == 0 ? -1 : 1, (i & 2) == 0 ? -1 : 1, (i & 4) == 0 ? -1 : 1))));
            return b;
        }
        internal float MaxScale(int exceptAxis = -1)
        {
            var s = transform.lossyScale; float m = 0;
            for (int i = 0; i < 3; i++) if (i != exceptAxis) m = MathF.Max(m, MathF.Abs(s[i]));
            return m;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; } = Vector3.zero;
        public Vector3 size { get; set; } = Vector3.one;
        public override Bounds bounds => WorldBoundsOfLocalBox(center, size);
        internal override bool OverlapsSphere(Vector3 c, float r)
        {
            // closest point of the (oriented, scaled) box, found in the box's local space
            Vector3 local = transform.InverseTransformPoint(c), e = size * 0.5f;
            Vector3 closest = Vector3.Min(Vector3.Max(local, center - e), center + e);
            return (transform.TransformPoint(closest) - c).sqrMagnitude <= r * r;
        }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center { get; set; } = Vector3.zero;
        public float radius { get; set; } = 0.5f;
        public override Bounds bounds => new Bounds(transform.TransformPoint(center), Vector3.one * (2 * radius * MaxScale()));
        internal override bool OverlapsSphere(Vector3 c, float r)
        {
            float d = radius * MaxScale() + r;
            return (transform.TransformPoint(center) - c).sqrMagnitude <= d * d;
        }
    }

    public class CapsuleCollider : Collider
    {
        public Vector3 center { get; set; } = Vector3.zero;
        public float radius { get; set; } = 0.5f;
        public float height { get; set; } = 2f;
        /// <summary>0 = X, 1 = Y, 2 = Z.</summary>
        public int direction { get; set; } = 1;

        void Segment(out Vector3 a, out Vector3 b, out float worldRadius)
        {
            var axis = direction == 0 ? Vector3.right : direction == 2 ? Vector3.forward : Vector3.up;
            worldRadius = radius * MaxScale(direction);
            float half = MathF.Max(height * MathF.Abs(transform.lossyScale[direction]) * 0.5f - worldRadius, 0f);
            Vector3 wc = transform.TransformPoint(center), d = transform.TransformDirection(axis) * half;
            a = wc - d; b = wc + d;
        }
        public override Bounds bounds
        {
            get
            {
                Segment(out var a, out var b, out var rw);
                var bb = new Bounds(a, Vector3.one * (2 * rw));
                bb.Encapsulate(new Bounds(b, Vector3.one * (2 * rw)));
                return bb;
            }
        }
        internal override bool OverlapsSphere(Vector3 c, float r)
        {
            Segment(out var a, out var b, out var rw);
            Vector3 ab = b - a; float len2 = ab.sqrMagnitude;
            float t = len2 < 1e-12f ? 0 : Mathf.Clamp01(Vector3.Dot(c - a, ab) / len2);
            float d = rw + r;
            return (a + ab * t - c).sqrMagnitude <= d * d;
        }
    }

    public class MeshCollider : Collider
    {
        public bool convex { get; set; }
        public Mesh sharedMesh { get; set; }
        public override Bounds bounds => sharedMesh is null ? new Bounds(transform.position, Vector3.zero) : WorldBoundsOfLocalBox(sharedMesh.bounds.center, sharedMesh.bounds.size);
        /// <summary>Tested by the world bounds of the mesh; without a mesh there is nothing to touch.</summary>
        internal override bool OverlapsSphere(Vector3 c, float r) => sharedMesh is object && base.OverlapsSphere(c, r);
    }

    public class Mesh : Object
    {
        public Bounds bounds { get; set; }
    }

    public enum RigidbodyInterpolation { None = 0, Interpolate = 1, Extrapolate = 2 }
    public enum CollisionDetectionMode { Discrete = 0, Continuous = 1, ContinuousDynamic = 2, ContinuousSpeculative = 3 }

    public class Rigidbody : Component
    {
        public float mass { get; set; } = 1f;
        public float drag { get; set; }
        public float angularDrag { get; set; } = 0.05f;
        public bool useGravity { get; set; } = true;
        public bool isKinematic { get; set; }
        public RigidbodyInterpolation interpolation { get; set; }
        public CollisionDetectionMode collisionDetectionMode { get; set; }
    }

    [Flags]
    public enum CollisionFlags { None = 0, Sides = 1, Above = 2, Below = 4 }

    /// <summary>Holds its settings; Move shifts the transform without collision.</summary>
    public class CharacterController : Collider
    {
        public float radius { get; set; } = 0.5f;
        public float height { get; set; } = 2f;
        public Vector3 center { get; set; } = Vector3.zero;
        public float slopeLimit { get; set; } = 45f;
        public float stepOffset { get; set; } = 0.3f;
        public float skinWidth { get; set; } = 0.08f;
        public float minMoveDistance { get; set; } = 0.001f;
        /// <summary>
        /// Never set in this stub, so it stays false, unlike Unity, which updates it on every Move.
        /// </summary>
        public bool isGrounded { get; private set; }
        public CollisionFlags Move(Vector3 motion)
        {
            if (motion.magnitude >= minMoveDistance) transform.position += motion;
            // Always None here, whereas Unity reports which sides the controller touched during
            // the move.
            return CollisionFlags.None;
        }
        internal override bool OverlapsSphere(Vector3 c, float r)
        {
            float rw = radius * MaxScale(1), half = MathF.Max(height * MathF.Abs(transform.lossyScale.y) * 0.5f - rw, 0f);
            Vector3 wc = transform.TransformPoint(center), a = wc - Vector3.up * half, ab = Vector3.up * (2 * half);
            float t = half == 0 ? 0 : Mathf.Clamp01(Vector3.Dot(c - a, ab) / ab.sqrMagnitude), d = rw + r;
            return (a + ab * t - c).sqrMagnitude <= d * d;
        }
        public override Bounds bounds
        {
            get { float rw = radius * MaxScale(1); return new Bounds(transform.TransformPoint(center), new Vector3(2 * rw, MathF.Max(height * MathF.Abs(transform.lossyScale.y), 2 * rw), 2 * rw)); }
        }
    }

    [Serializable]
    public struct LayerMask
    {
        int m_Mask;
        public static implicit operator int(LayerMask m) => m.m_Mask;
        public static implicit operator LayerMask(int v) => new LayerMask { m_Mask = v };
    }

    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
        public Vector3 GetPoint(float distance) => origin + direction * distance;
    }

    public struct RaycastHit
    {
        /// <summary>
        /// Only the point is held; Unity's RaycastHit also carries the collider, normal and
        /// distance.
        /// </summary>
        public Vector3 point { get; set; }
    }

    public enum QueryTriggerInteraction { UseGlobal = 0, Ignore = 1, Collide = 2 }

    public static class Physics
    {
        public const int AllLayers = -1;
        public static bool queriesHitTriggers { get; set; } = true;

        /// <summary>The enabled colliders on active GameObjects of the given layers whose shape touches the sphere.</summary>
        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = AllLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            bool triggers = queryTriggerInteraction == QueryTriggerInteraction.Collide || queryTriggerInteraction == QueryTriggerInteraction.UseGlobal && queriesHitTriggers;
            var hits = new List<Collider>();
            foreach (var go in GameObject.s_All.ToArray())
            {
                if (!go.activeInHierarchy || (layerMask & (1 << go.layer)) == 0) continue;
                foreach (var c in go.m_Components.OfType<Collider>())
                    if (c.enabled && (triggers || !c.isTrigger) && c.OverlapsSphere(position, radius)) hits.Add(c);
            }
            return hits.ToArray();
        }

        /// <summary>The nearest enabled collider on an active GameObject whose world bounds the ray enters.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            hitInfo = default;
            float nearest = float.PositiveInfinity;
            foreach (var go in GameObject.s_All.ToArray())
            {
                if (!go.activeInHierarchy) continue;
                foreach (var c in go.m_Components.OfType<Collider>())
                {
                    if (!c.enabled) continue;
                    // Tests the collider's world axis-aligned bounds, not its shape, and ignores
                    // layers and isTrigger, unlike Unity, which hits the actual surface, skips the
                    // Ignore Raycast layer and follows queriesHitTriggers.
                    Vector3 min = c.bounds.min, max = c.bounds.max;
                    // enter starts at 0, so a ray whose origin lies inside the bounds hits at its
                    // origin, while Unity does not report colliders the ray starts inside.
                    float enter = 0, exit = float.PositiveInfinity;
                    for (int i = 0; i < 3 && enter <= exit; i++)
                    {
                        float o = ray.origin[i], d = ray.direction[i];
                        if (MathF.Abs(d) < 1e-9f) { if (o < min[i] || o > max[i]) exit = -1; continue; }
                        float t1 = (min[i] - o) / d, t2 = (max[i] - o) / d;
                        enter = MathF.Max(enter, MathF.Min(t1, t2));
                        exit = MathF.Min(exit, MathF.Max(t1, t2));
                    }
                    if (enter <= exit && enter < nearest) { nearest = enter; hitInfo.point = ray.GetPoint(enter); }
                }
            }
            return nearest < float.PositiveInfinity;
        }
    }
}
