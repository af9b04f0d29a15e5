// Stand-in for Unity's 2D physics: bodies keep their values and each physics step moves Dynamic
// ones by velocity (drag damps; a body slow for Unity's time to sleep comes to rest); no collision
// detection and no gravity, the host sends the trigger and collision messages. Raycasts hit
// enabled colliders whose box the ray crosses (one holding the start point only while
// queriesStartInColliders).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum RigidbodyType2D { Dynamic, Kinematic, Static }
    public enum ForceMode2D { Force, Impulse }
    [Flags]
    public enum RigidbodyConstraints2D { None = 0, FreezePositionX = 1, FreezePositionY = 2, FreezeRotation = 4 }

    public class Rigidbody2D : Component
    {
        // Unity's Physics2D defaults: a body slower than these for timeToSleep seconds sleeps.
        const float linearSleepTolerance = 0.01f, angularSleepTolerance = 2f, timeToSleep = 0.5f;
        Vector2 linearVelocity;
        float slowFor;
        /// <summary>Setting it wakes the body, as in Unity.</summary>
        public Vector2 velocity { get { return linearVelocity; } set { linearVelocity = value; slowFor = 0f; } }
        public float angularVelocity;
        public float mass = 1f;
        public float drag;
        public float angularDrag = 0.05f;
        public float gravityScale = 1f;
        public RigidbodyType2D bodyType;
        public RigidbodyConstraints2D constraints;
        public Vector2 centerOfMass;
        public Vector2 position { get { return transform.position; } set { transform.position = value; } }
        public float rotation { get { return transform.eulerAngles.z; } set { transform.rotation = Quaternion.Euler(0f, 0f, value); } }

        public void AddForce(Vector2 force) { AddForce(force, ForceMode2D.Force); }
        public void AddForce(Vector2 force, ForceMode2D mode)
        {
            if (bodyType != RigidbodyType2D.Dynamic || mass <= 0f || force.x == 0f && force.y == 0f) return;
            // Force mode changes velocity at once by force / mass times the frame's deltaTime,
            // while Unity applies the force during the next physics step.
            velocity += mode == ForceMode2D.Impulse ? force / mass : force / mass * Time.deltaTime;
        }
        public void AddTorque(float torque) { AddTorque(torque, ForceMode2D.Force); }
        public void AddTorque(float torque, ForceMode2D mode)
        {
            if (bodyType != RigidbodyType2D.Dynamic || mass <= 0f) return;
            // Divides by mass, while Unity divides torque by the body's rotational inertia.
            angularVelocity += (mode == ForceMode2D.Impulse ? torque / mass : torque / mass * Time.deltaTime) * Mathf.Rad2Deg;
        }
        /// <summary>
        /// Moves the transform at once, while Unity moves the body during the next physics step.
        /// </summary>
        public void MovePosition(Vector2 p) { position = p; }
        public void MoveRotation(float angle) { rotation = angle; }

        internal void Simulate(float dt)
        {
            if (bodyType != RigidbodyType2D.Dynamic) return;
            linearVelocity *= 1f / (1f + dt * drag);
            angularVelocity *= 1f / (1f + dt * angularDrag);
            if ((constraints & RigidbodyConstraints2D.FreezePositionX) != 0) linearVelocity.x = 0f;
            if ((constraints & RigidbodyConstraints2D.FreezePositionY) != 0) linearVelocity.y = 0f;
            if ((constraints & RigidbodyConstraints2D.FreezeRotation) != 0) angularVelocity = 0f;
            slowFor = velocity.magnitude < linearSleepTolerance && Math.Abs(angularVelocity) < angularSleepTolerance ? slowFor + dt : 0f;
            if (slowFor >= timeToSleep) { linearVelocity = Vector2.zero; angularVelocity = 0f; }
            transform.position += (Vector3)(velocity * dt);
            if (angularVelocity != 0f) transform.Rotate(0f, 0f, angularVelocity * dt);
        }
    }

    public class PhysicsMaterial2D : Object { }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;
        public PhysicsMaterial2D sharedMaterial;
        /// <summary>World box of the collider (the host sets sizes; a collider without one is a unit box).</summary>
        public virtual Bounds bounds
        {
            get { Vector3 s = transform.lossyScale; return new Bounds(transform.TransformPoint(offset), new Vector3(Math.Abs(s.x), Math.Abs(s.y), 0f)); }
        }
        /// <summary>
        /// Tests box overlap right now, while Unity reports contacts from the last physics update.
        /// </summary>
        public bool IsTouching(Collider2D other) { return enabled && other.enabled && bounds.Intersects(other.bounds); }
        /// <summary>Touching an enabled collider the filter lets through (its mask only counts with useLayerMask).</summary>
        public bool IsTouching(ContactFilter2D filter)
        {
            foreach (Collider2D c in FindObjectsOfType<Collider2D>())
                if (c != this && (filter.useTriggers || !c.isTrigger) && (!filter.useLayerMask || (filter.layerMask & (1 << c.gameObject.layer)) != 0) && IsTouching(c)) return true;
            return false;
        }
        public ColliderDistance2D Distance(Collider2D other)
        {
            Bounds a = bounds, b = other.bounds;
            float dx = Math.Max(a.min.x - b.max.x, b.min.x - a.max.x), dy = Math.Max(a.min.y - b.max.y, b.min.y - a.max.y);
            // Uses the largest axis gap between boxes: gaps of 3 on x and 4 on y give 4 here,
            // where Unity gives the true distance of 5.
            return new ColliderDistance2D { distance = Math.Max(dx, dy) };
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;
        public float edgeRadius;
        public bool autoTiling;
        public override Bounds bounds
        {
            // The box is not widened for rotation or edgeRadius, unlike Unity's bounds.
            get { Vector3 s = Vector3.Scale(transform.lossyScale, size); return new Bounds(transform.TransformPoint(offset), new Vector3(Math.Abs(s.x), Math.Abs(s.y), 0f)); }
        }
    }

    public class CircleCollider2D : Collider2D { }

    public class PolygonCollider2D : Collider2D
    {
        public Vector2[] points = new Vector2[0];
    }

    public class CompositeCollider2D : Collider2D { }

    public class Collision2D
    {
        public Collider2D collider;
        public Vector2 relativeVelocity;
        public GameObject gameObject { get { return collider.gameObject; } }
        public Transform transform { get { return collider.transform; } }
    }

    public struct ColliderDistance2D
    {
        public float distance;
        public bool isOverlapped { get { return distance < 0f; } }
    }

    public struct ContactFilter2D
    {
        public bool useTriggers, useLayerMask;
        public LayerMask layerMask;
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public Transform transform { get { return collider == null ? null : collider.transform; } }
        public static implicit operator bool(RaycastHit2D hit) { return hit.collider != null; }
    }

    public static class Physics2D
    {
        public static Vector2 gravity = new Vector2(0f, -9.81f);
        /// <summary>Unity's default: a ray that starts inside a collider hits it.</summary>
        public static bool queriesStartInColliders = true;

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction) { return Raycast(origin, direction, float.PositiveInfinity); }
        /// <summary>The nearest enabled collider whose box the ray crosses (slab test).</summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance)
        {
            RaycastHit2D best = new RaycastHit2D();
            float bestT = float.PositiveInfinity;
            Vector2 d = direction.normalized;
            foreach (Collider2D c in Object.FindObjectsOfType<Collider2D>().Where(c => c.enabled))
            {
                Bounds b = c.bounds;
                if (!queriesStartInColliders && b.Contains(new Vector3(origin.x, origin.y, b.center.z))) continue;
                float tMin = 0f, tMax = distance;
                if (!Slab(origin.x, d.x, b.min.x, b.max.x, ref tMin, ref tMax) || !Slab(origin.y, d.y, b.min.y, b.max.y, ref tMin, ref tMax)) continue;
                if (tMin < bestT) { bestT = tMin; best = new RaycastHit2D { collider = c }; }
            }
            return best;
        }
        internal static bool Slab(float o, float d, float min, float max, ref float tMin, ref float tMax)
        {
            if (Math.Abs(d) < 1e-8f) return o >= min && o <= max;
            float t1 = (min - o) / d, t2 = (max - o) / d;
            tMin = Math.Max(tMin, Math.Min(t1, t2));
            tMax = Math.Min(tMax, Math.Max(t1, t2));
            return tMin <= tMax;
        }
    }

    public struct LayerMask
    {
        /// <summary>The project's named layers: Unity's Default and the game's level walls.</summary>
        static readonly Dictionary<string, int> layers = new Dictionary<string, int> { { "Default", 0 }, { "LevelWall", 8 } };
        int mask;
        public int value { get { return mask; } set { mask = value; } }
        public static implicit operator int(LayerMask m) { return m.mask; }
        public static implicit operator LayerMask(int m) { return new LayerMask { mask = m }; }
        /// <summary>-1 for a name that is not a layer, as in Unity.</summary>
        public static int NameToLayer(string layerName)
        {
            int layer;
            // Any other name gives -1, so NameToLayer("UI") is -1 here and 5 in Unity.
            return layerName != null && layers.TryGetValue(layerName, out layer) ? layer : -1;
        }
    }

    public class Joint2D : Behaviour
    {
        public Rigidbody2D connectedBody;
        /// <summary>
        /// Joints only hold values: nothing links the bodies or breaks the joint, unlike Unity.
        /// </summary>
        public float breakForce = float.PositiveInfinity;
    }
    public class HingeJoint2D : Joint2D { }

    /// <summary>A 3D collider: a box of the object's scale around its position.</summary>
    public class Collider : Behaviour
    {
        public Bounds bounds { get { Vector3 s = transform.lossyScale; return new Bounds(transform.position, new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z))); } }
    }

    public struct RaycastHit
    {
        public Collider collider;
    }

    public static class Physics
    {
        /// <summary>The nearest enabled 3D collider whose box the ray crosses.</summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = new RaycastHit();
            Vector3 d = direction.normalized;
            float best = float.PositiveInfinity;
            foreach (Collider c in Object.FindObjectsOfType<Collider>())
            {
                if (!c.enabled) continue;
                Bounds b = c.bounds;
                // A ray that starts inside a box hits it at distance 0, while Unity's 3D raycast
                // skips colliders that hold its origin.
                float tMin = 0f, tMax = maxDistance;
                if (!Physics2D.Slab(origin.x, d.x, b.min.x, b.max.x, ref tMin, ref tMax) || !Physics2D.Slab(origin.y, d.y, b.min.y, b.max.y, ref tMin, ref tMax)
                    || !Physics2D.Slab(origin.z, d.z, b.min.z, b.max.z, ref tMin, ref tMax)) continue;
                if (tMin < best) { best = tMin; hitInfo = new RaycastHit { collider = c }; }
            }
            return hitInfo.collider != null;
        }
    }
}
