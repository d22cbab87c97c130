/*
 * Finds the first target collider in a fan of rays spread around a direction, in 3D (turning about
 * the Y axis) or 2D (turning about the Z axis). Rays are cast nearest-to-centre first, negative
 * angle before positive, and the first ray whose nearest hit is on a target layer, not on the
 * obstacle mask and not in excludedColliders wins. Obstacles are in the ray mask, so they hide
 * targets behind them.
 */
using System.Collections.Generic;
using MoreMountains.Tools;
using UnityEngine;

namespace RubberLink
{
    public static class TargetDetector
    {
        public static Collider GetTarget3D(Vector3 position, Vector3 direction, float maxDistance, float maxAngle, int numberOfRays, LayerMask target, LayerMask obstacle, List<Collider> excludedColliders = null)
        {
            // Obstacle layers are included so a ray stops at them; TryGetTarget3D then rejects
            // that hit instead of looking past it.
            int targetObstacleMask = target | obstacle;

            float deltaAngle;
            float initialOffset;

            RaycastHit hitInfo;

            //if odd number, shoot a straight line, then proceed with the remaining rays.
            if (numberOfRays % 2 == 1)
            {
                // With one ray, only this centre ray is cast, because the loop below then runs
                // numberOfRays / 2 = 0 times.
                if (TryGetTarget3D(0, position, direction, maxDistance, targetObstacleMask, obstacle, out hitInfo))
                {
                    if (excludedColliders == null || excludedColliders.Count == 0 || !excludedColliders.Contains(hitInfo.collider))
                    {
                        return hitInfo.collider;
                    }
                }
                numberOfRays -= 1;
                // With 5 rays and maxAngle 40, the four side rays get deltaAngle 10 and offset 10,
                // giving -10, +10, -20, +20 after the centre ray.
                deltaAngle = maxAngle / numberOfRays;
                initialOffset = deltaAngle;
            }
            else
            {
                // With 4 rays and maxAngle 40, deltaAngle is 8 and the offset 4, giving -4, +4,
                // -12, +12; with 0 rays the loop does not run and null is returned.
                deltaAngle = maxAngle / (numberOfRays + 1);
                initialOffset = deltaAngle / 2;
            }

            for (int i = 0; i < numberOfRays / 2; i++)
            {
                float angle = initialOffset + i * deltaAngle;
                if (TryGetTarget3D(-angle, position, direction, maxDistance, targetObstacleMask, obstacle, out hitInfo))
                {
                    if (excludedColliders == null || excludedColliders.Count == 0 || !excludedColliders.Contains(hitInfo.collider))
                    {
                        return hitInfo.collider;
                    }
                }
                if (TryGetTarget3D(angle, position, direction, maxDistance, targetObstacleMask, obstacle, out hitInfo))
                {
                    // An excluded collider only skips this ray; the next wider pair is still
                    // tried.
                    if (excludedColliders != null && excludedColliders.Count != 0 && excludedColliders.Contains(hitInfo.collider)) continue;
                    return hitInfo.collider;
                }
            }
            return null;
        }

        /// <summary>
        /// Same fan, ordering and exclusion rules as GetTarget3D, but rays use Physics2D and turn
        /// about the Z axis, so direction should lie in the XY plane.
        /// </summary>
        public static Collider2D GetTarget2D(Vector3 position, Vector3 direction, float maxDistance, float maxAngle, int numberOfRays, LayerMask target, LayerMask obstacle, List<Collider2D> excludedColliders = null)
        {
            int targetObstacleMask = target | obstacle;

            float deltaAngle;
            float initialOffset;

            RaycastHit2D hitInfo;

            //if odd number, shoot a straight line, then proceed with the remaining rays.
            if (numberOfRays % 2 == 1)
            {
                if (TryGetTarget2D(0, position, direction, maxDistance, targetObstacleMask, obstacle, out hitInfo))
                {
                    if (excludedColliders == null || excludedColliders.Count == 0 || !excludedColliders.Contains(hitInfo.collider))
                    {
                        return hitInfo.collider;
                    }
                }
                numberOfRays -= 1;
                deltaAngle = maxAngle / numberOfRays;
                initialOffset = deltaAngle;
            }
            else
            {
                deltaAngle = maxAngle / (numberOfRays + 1);
                initialOffset = deltaAngle / 2;
            }

            for (int i = 0; i < numberOfRays / 2; i++)
            {
                float angle = initialOffset + i * deltaAngle;
                if (TryGetTarget2D(-angle, position, direction, maxDistance, targetObstacleMask, obstacle, out hitInfo))
                {
                    if (excludedColliders == null || excludedColliders.Count == 0 || !excludedColliders.Contains(hitInfo.collider))
                    {
                        return hitInfo.collider;
                    }
                }
                if (TryGetTarget2D(angle, position, direction, maxDistance, targetObstacleMask, obstacle, out hitInfo))
                {
                    if (excludedColliders != null && excludedColliders.Count != 0 && excludedColliders.Contains(hitInfo.collider)) continue;
                    return hitInfo.collider;
                }
            }
            return null;
        }

        private static bool TryGetTarget2D(float angle, Vector3 position, Vector3 direction,
                                           float maxDistance, LayerMask targetObstacleMask,
                                           LayerMask obstacle, out RaycastHit2D hitInfo)
        {
            hitInfo = Physics2D.Raycast(position, Quaternion.Euler(0, 0, angle) * direction, maxDistance, targetObstacleMask);
            // When nothing is hit the result's collider is null, which converts to false here.
            return hitInfo.collider && !obstacle.MMContains(hitInfo.collider.gameObject);
        }

        private static bool TryGetTarget3D(float angle, Vector3 position, Vector3 direction,
                                          float maxDistance, LayerMask targetObstacleMask,
                                          LayerMask obstacle, out RaycastHit hitInfo)
        {
            // The obstacle test runs only after the raycast reports a hit, so hitInfo.collider is
            // set when it is read.
            return Physics.Raycast(position, Quaternion.Euler(0, angle, 0) * direction, out hitInfo, maxDistance, targetObstacleMask) && !obstacle.MMContains(hitInfo.collider.gameObject);
        }
    }
}
