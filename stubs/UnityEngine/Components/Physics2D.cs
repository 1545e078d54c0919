// Stands in for Unity's 2D physics: Rigidbody2D, colliders, joints, contacts and Physics2D queries (no simulation).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.StandIn;

namespace UnityEngine
{
    /// <summary>
    /// Imitates Unity's 2D physics types with plain fields and no simulation. Bodies move only when
    /// code sets them. Overlap tests, distances, bounds and raycasts all work on each collider's
    /// world-space axis-aligned box, built from the transformed corners of its offset and size.
    /// </summary>
    public enum RigidbodyType2D { Dynamic = 0, Kinematic = 1, Static = 2 }
    public enum ForceMode2D { Force = 0, Impulse = 1 }

    public class Rigidbody2D : Component
    {
        [SerializeField] RigidbodyType2D m_BodyType = RigidbodyType2D.Dynamic;
        public float mass = 1f;
        public float drag;
        public float angularDrag = 0.05f;
        public float gravityScale = 1f;
        public bool simulated = true;
        [NonSerialized] public Vector2 velocity;
        [NonSerialized] public float angularVelocity;
        [NonSerialized] bool m_Sleeping;

        /// <summary>A static body loses its velocity, as in Unity.</summary>
        public RigidbodyType2D bodyType
        {
            get { return m_BodyType; }
            set
            {
                m_BodyType = value;
                if (value == RigidbodyType2D.Static)
                {
                    velocity = Vector2.zero;
                    angularVelocity = 0f;
                }
            }
        }

        public bool isKinematic
        {
            get { return m_BodyType == RigidbodyType2D.Kinematic; }
            set { bodyType = value ? RigidbodyType2D.Kinematic : RigidbodyType2D.Dynamic; }
        }

        public Vector2 position
        {
            get { return transform.position; }
            // The transform is written at once; in Unity the body's position changes and the
            // transform follows only after the next physics step.
            set { transform.position = new Vector3(value.x, value.y, transform.position.z); }
        }

        public float rotation
        {
            get { return transform.eulerAngles.z; }
            set { transform.rotation = Quaternion.Euler(0f, 0f, value); }
        }

        /// <summary>
        /// The body moves at once, unlike Unity, where MovePosition takes effect during the next
        /// physics step.
        /// </summary>
        public void MovePosition(Vector2 position) { this.position = position; }
        public void MoveRotation(float angle) { rotation = angle; }

        public void AddForce(Vector2 force) { AddForce(force, ForceMode2D.Force); }

        /// <summary>Changes velocity by force / mass (a Force acts for one physics step); only a
        /// simulated dynamic body takes forces.</summary>
        public void AddForce(Vector2 force, ForceMode2D mode)
        {
            if (m_BodyType != RigidbodyType2D.Dynamic || !simulated) return;
            // Velocity changes at once. For example, force (10, 0) on mass 2 in Force mode with
            // fixedDeltaTime 0.02 adds (0.1, 0). In Unity the force is applied only in the next
            // physics step.
            velocity += force / mass * (mode == ForceMode2D.Impulse ? 1f : Time.fixedDeltaTime);
            m_Sleeping = false;
        }

        public void Sleep()
        {
            m_Sleeping = true;
            velocity = Vector2.zero;
            angularVelocity = 0f;
        }

        public void WakeUp() { m_Sleeping = false; }
        public bool IsSleeping() { return m_Sleeping; }
        public bool IsAwake() { return !m_Sleeping; }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;
        public PhysicsMaterial2D sharedMaterial;

        public Rigidbody2D attachedRigidbody => GetComponentInParent<Rigidbody2D>();

        internal virtual Vector2 LocalSize => Vector2.zero;

        /// <summary>World box around the shape's corners as the transform places them.</summary>
        internal void WorldBox(out Vector2 min, out Vector2 max)
        {
            Vector2 half = LocalSize / 2f;
            min = new Vector2(float.MaxValue, float.MaxValue);
            max = new Vector2(float.MinValue, float.MinValue);
            for (int sx = -1; sx <= 1; sx += 2)
            {
                for (int sy = -1; sy <= 1; sy += 2)
                {
                    Vector2 corner = transform.TransformPoint(offset + new Vector2(sx * half.x, sy * half.y));
                    min = Vector2.Min(min, corner);
                    max = Vector2.Max(max, corner);
                }
            }
        }

        public Bounds bounds
        {
            get
            {
                WorldBox(out Vector2 min, out Vector2 max);
                return new Bounds((Vector3)((min + max) / 2f), (Vector3)(max - min));
            }
        }

        /// <summary>Fills results with the enabled colliders whose boxes overlap this one's.</summary>
        public int OverlapCollider(ContactFilter2D contactFilter, Collider2D[] results)
        {
            if (!isActiveAndEnabled) return 0;
            WorldBox(out Vector2 a0, out Vector2 a1);
            int count = 0;
            foreach (Collider2D other in FindObjectsOfType<Collider2D>())
            {
                if (count == results.Length) break;
                if (other == this || !other.enabled || !contactFilter.Accepts(other)) continue;
                other.WorldBox(out Vector2 b0, out Vector2 b1);
                // Boxes that only touch do not count. Shapes are compared as boxes, while Unity
                // tests the colliders' real shapes.
                if (a0.x < b1.x && b0.x < a1.x && a0.y < b1.y && b0.y < a1.y)
                    results[count++] = other;
            }
            return count;
        }

        /// <summary>Closest points of the two boxes; a negative distance is the overlap depth
        /// along the axis of least overlap.</summary>
        public ColliderDistance2D Distance(Collider2D collider)
        {
            // Unity measures the real shapes. Here a rotated box or a capsule is measured by its
            // world box, so its points and distance can differ from Unity's.
            WorldBox(out Vector2 a0, out Vector2 a1);
            collider.WorldBox(out Vector2 b0, out Vector2 b1);
            float gapX = Math.Max(b0.x - a1.x, a0.x - b1.x);
            float gapY = Math.Max(b0.y - a1.y, a0.y - b1.y);
            bool overlap = gapX < 0 && gapY < 0;
            bool edgeX = overlap ? gapX >= gapY : gapX >= 0;
            bool edgeY = overlap ? gapY > gapX : gapY >= 0;
            Axis(a0.x, a1.x, b0.x, b1.x, edgeX, out float ax, out float bx);
            Axis(a0.y, a1.y, b0.y, b1.y, edgeY, out float ay, out float by);
            var result = new ColliderDistance2D
            {
                pointA = new Vector2(ax, ay),
                pointB = new Vector2(bx, by),
                isValid = isActiveAndEnabled && collider.isActiveAndEnabled
            };
            result.distance = overlap ? Math.Max(gapX, gapY) : (result.pointA - result.pointB).magnitude;
            return result;
        }

        // On an edge axis the points sit on the facing sides; otherwise both at the middle of the
        // shared span.
        static void Axis(float amin, float amax, float bmin, float bmax, bool edge, out float a, out float b)
        {
            if (edge)
            {
                bool aFirst = amin + amax < bmin + bmax;
                a = aFirst ? amax : amin;
                b = aFirst ? bmin : bmax;
            }
            else
            {
                a = b = (Math.Max(amin, bmin) + Math.Min(amax, bmax)) / 2f;
            }
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;

        internal override Vector2 LocalSize => size;
    }

    /// <summary>Queries take the capsule's box.</summary>
    public class CapsuleCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;

        internal override Vector2 LocalSize => size;
    }

    public struct ColliderDistance2D
    {
        public Vector2 pointA;
        public Vector2 pointB;
        public float distance;
        public bool isValid;
    }

    public struct ContactFilter2D
    {
        public bool useTriggers;
        public bool useLayerMask;
        public LayerMask layerMask;

        // Trigger colliders pass only with useTriggers, as in Unity.
        internal bool Accepts(Collider2D collider)
        {
            if (!useTriggers && collider.isTrigger) return false;
            return !useLayerMask || (layerMask.value & (1 << collider.gameObject.layer)) != 0;
        }
    }

    public struct RaycastHit2D
    {
        internal Collider2D m_Collider;
        public Vector2 point;
        public Vector2 normal;
        public float distance;

        public Collider2D collider => m_Collider;
        public Rigidbody2D rigidbody => m_Collider != null ? m_Collider.attachedRigidbody : null;
        public Transform transform => m_Collider != null ? m_Collider.transform : null;

        public static implicit operator bool(RaycastHit2D hit) { return hit.m_Collider != null; }
    }

    public struct ContactPoint2D
    {
        public ContactPoint2D(Vector2 point, Vector2 normal, Collider2D collider, Collider2D otherCollider, Vector2 relativeVelocity = default)
        {
            this.point = point;
            this.normal = normal;
            this.collider = collider;
            this.otherCollider = otherCollider;
            this.relativeVelocity = relativeVelocity;
        }

        public Vector2 point { get; }
        public Vector2 normal { get; }
        /// <summary>The incoming collider (the other object's).</summary>
        public Collider2D collider { get; }
        /// <summary>The receiving object's own collider.</summary>
        public Collider2D otherCollider { get; }
        public Vector2 relativeVelocity { get; }
        public Rigidbody2D rigidbody => collider != null ? collider.attachedRigidbody : null;
        public Rigidbody2D otherRigidbody => otherCollider != null ? otherCollider.attachedRigidbody : null;
    }

    /// <summary>What OnCollisionEnter2D receives; made by the host or a test. collider is the
    /// incoming (other) collider, otherCollider the receiver's own.</summary>
    public class Collision2D
    {
        readonly ContactPoint2D[] m_Contacts;

        public Collision2D(Collider2D collider, Collider2D otherCollider, Vector2 relativeVelocity, params ContactPoint2D[] contacts)
        {
            this.collider = collider;
            this.otherCollider = otherCollider;
            this.relativeVelocity = relativeVelocity;
            m_Contacts = contacts ?? new ContactPoint2D[0];
        }

        public Collider2D collider { get; }
        public Collider2D otherCollider { get; }
        public Vector2 relativeVelocity { get; }
        public Rigidbody2D rigidbody => collider != null ? collider.attachedRigidbody : null;
        public Rigidbody2D otherRigidbody => otherCollider != null ? otherCollider.attachedRigidbody : null;
        public Transform transform => rigidbody != null ? rigidbody.transform : collider.transform;
        public GameObject gameObject => rigidbody != null ? rigidbody.gameObject : collider.gameObject;
        public ContactPoint2D[] contacts => (ContactPoint2D[])m_Contacts.Clone();
        public int contactCount => m_Contacts.Length;
        public ContactPoint2D GetContact(int index) { return m_Contacts[index]; }
    }

    [RequireComponent(typeof(Rigidbody2D))]
    public class Joint2D : Behaviour
    {
        public Rigidbody2D connectedBody;
        public bool enableCollision;
        public float breakForce = float.PositiveInfinity;
        public float breakTorque = float.PositiveInfinity;

        public Rigidbody2D attachedRigidbody => GetComponent<Rigidbody2D>();
    }

    public class AnchoredJoint2D : Joint2D
    {
        public Vector2 anchor;
        public bool autoConfigureConnectedAnchor = true;
        [SerializeField] internal Vector2 m_ConnectedAnchor;

        /// <summary>While autoConfigureConnectedAnchor is on, the anchor's point in the connected
        /// body's space (in world space without one).</summary>
        public Vector2 connectedAnchor
        {
            get
            {
                if (!autoConfigureConnectedAnchor) return m_ConnectedAnchor;
                Vector3 world = transform.TransformPoint(anchor);
                return connectedBody != null ? (Vector2)connectedBody.transform.InverseTransformPoint(world) : (Vector2)world;
            }
            set { m_ConnectedAnchor = value; }
        }
    }

    public struct JointMotor2D
    {
        public float motorSpeed;
        public float maxMotorTorque;
    }

    public struct JointAngleLimits2D
    {
        public float min;
        public float max;
    }

    public class HingeJoint2D : AnchoredJoint2D
    {
        public bool useMotor;
        public bool useLimits;
        public JointMotor2D motor = new JointMotor2D { maxMotorTorque = 10000f };
        public JointAngleLimits2D limits = new JointAngleLimits2D { min = 0f, max = 359f };
    }

    public class FixedJoint2D : AnchoredJoint2D { }

    /// <summary>Nothing is simulated: a body moves only when code sets it and contacts come only
    /// from the host or a test. Queries look at the enabled colliders' boxes where their
    /// transforms place them now.</summary>
    public static class Physics2D
    {
        public const int IgnoreRaycastLayer = 1 << 2;
        public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;
        public const int AllLayers = ~0;

        public static Vector2 gravity = new Vector2(0f, -9.81f);
        public static bool queriesHitTriggers = true;

        static readonly HashSet<(int, int)> ignoredPairs = new HashSet<(int, int)>();
        static readonly int[] layerMasks = Enumerable.Repeat(AllLayers, 32).ToArray();

        static Physics2D()
        {
            Engine.Resetting += () =>
            {
                ignoredPairs.Clear();
                for (int i = 0; i < 32; i++) layerMasks[i] = AllLayers;
                gravity = new Vector2(0f, -9.81f);
                queriesHitTriggers = true;
            };
        }

        static (int, int) Pair(Collider2D a, Collider2D b)
        {
            int x = a.GetInstanceID(), y = b.GetInstanceID();
            return x < y ? (x, y) : (y, x);
        }

        public static void IgnoreCollision(Collider2D collider1, Collider2D collider2) { IgnoreCollision(collider1, collider2, true); }

        public static void IgnoreCollision(Collider2D collider1, Collider2D collider2, bool ignore)
        {
            if (ignore) ignoredPairs.Add(Pair(collider1, collider2));
            else ignoredPairs.Remove(Pair(collider1, collider2));
        }

        public static bool GetIgnoreCollision(Collider2D collider1, Collider2D collider2)
        {
            return ignoredPairs.Contains(Pair(collider1, collider2));
        }

        public static void IgnoreLayerCollision(int layer1, int layer2) { IgnoreLayerCollision(layer1, layer2, true); }

        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore)
        {
            if (ignore)
            {
                layerMasks[layer1] &= ~(1 << layer2);
                layerMasks[layer2] &= ~(1 << layer1);
            }
            else
            {
                layerMasks[layer1] |= 1 << layer2;
                layerMasks[layer2] |= 1 << layer1;
            }
        }

        public static int GetLayerCollisionMask(int layer) { return layerMasks[layer]; }

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            RaycastHit2D[] hits = RaycastAll(origin, direction, distance, layerMask);
            return hits.Length > 0 ? hits[0] : default(RaycastHit2D);
        }

        /// <summary>The enabled colliders whose boxes the ray crosses, nearest first; a ray that
        /// starts inside a box hits it at distance 0.</summary>
        public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            var hits = new List<RaycastHit2D>();
            Vector2 d = direction.normalized;
            if (d == Vector2.zero) return hits.ToArray();
            foreach (Collider2D c in Object.FindObjectsOfType<Collider2D>())
            {
                if (!c.enabled || (layerMask & (1 << c.gameObject.layer)) == 0) continue;
                if (c.isTrigger && !queriesHitTriggers) continue;
                c.WorldBox(out Vector2 min, out Vector2 max);
                float near = float.NegativeInfinity, far = float.PositiveInfinity;
                Vector2 normal = -d;
                if (!Slab(origin.x, d.x, min.x, max.x, ref near, ref far, ref normal, new Vector2(-Math.Sign(d.x), 0f))) continue;
                if (!Slab(origin.y, d.y, min.y, max.y, ref near, ref far, ref normal, new Vector2(0f, -Math.Sign(d.y)))) continue;
                if (near > far || far < 0f) continue;
                float t = Math.Max(near, 0f);
                if (t > distance) continue;
                hits.Add(new RaycastHit2D { m_Collider = c, point = origin + d * t, normal = near < 0f ? -d : normal, distance = t });
            }
            return hits.OrderBy(h => h.distance).ToArray();
        }

        static bool Slab(float o, float d, float min, float max, ref float near, ref float far, ref Vector2 normal, Vector2 face)
        {
            if (Math.Abs(d) < 1e-9f) return o >= min && o <= max;
            float t1 = (min - o) / d, t2 = (max - o) / d;
            if (t1 > t2) { float s = t1; t1 = t2; t2 = s; }
            if (t1 > near) { near = t1; normal = face; }
            far = Math.Min(far, t2);
            return true;
        }
    }
}
