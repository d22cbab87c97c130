// Stand-in for Unity (UnityEngine): physics queries over sphere and circle colliders, and a
// Rigidbody that only keeps its velocity. No simulation runs.
using System;
using System.Linq;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool isTrigger;
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
    }

    public class Collider2D : Component
    {
    }

    /// <summary>A circle in the XY plane.</summary>
    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
    }

    public struct RaycastHit
    {
        public Collider collider;
        public Vector3 point;
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;

        public void AddForce(Vector3 force, ForceMode mode) => velocity += force;
    }

    public static class Physics
    {
        /// <summary>The nearest collider in the layer mask that the ray enters within maxDistance.</summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = default;
            float nearest = maxDistance;
            foreach (SphereCollider collider in PlayerLoop.Colliders<SphereCollider>())
            {
                float? distance = RayToSphere(origin, direction, collider.transform.position, collider.radius);
                if (distance <= nearest && (layerMask & (1 << collider.gameObject.layer)) != 0)
                {
                    nearest = distance.Value;
                    hitInfo = new RaycastHit { collider = collider, point = origin + direction.normalized * nearest };
                }
            }
            return hitInfo.collider != null;
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius) =>
            PlayerLoop.Colliders<SphereCollider>().Where(c => (c.transform.position - position).magnitude <= radius + c.radius).ToArray<Collider>();

        /// <summary>Distance along the ray to where it enters the sphere; none from inside it, as in Unity.</summary>
        internal static float? RayToSphere(Vector3 origin, Vector3 direction, Vector3 centre, float radius)
        {
            Vector3 offset = origin - centre;
            float along = Vector3.Dot(offset, direction.normalized);
            float outside = Vector3.Dot(offset, offset) - radius * radius;
            float discriminant = along * along - outside;
            if (outside <= 0 || discriminant < 0) return null;
            float distance = -along - MathF.Sqrt(discriminant);
            return distance >= 0 ? distance : null;
        }
    }

    public static class Physics2D
    {
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            RaycastHit2D hit = default;
            float nearest = distance;
            foreach (CircleCollider2D collider in PlayerLoop.Colliders<CircleCollider2D>())
            {
                Vector2 centre = collider.transform.position;
                float? along = Physics.RayToSphere(origin, direction, centre, collider.radius);
                if (along <= nearest && (layerMask & (1 << collider.gameObject.layer)) != 0)
                {
                    nearest = along.Value;
                    hit.collider = collider;
                }
            }
            return hit;
        }
    }
}
