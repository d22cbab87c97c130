/*
 * Kills any object entering this trigger whose collider's own GameObject has a Health component;
 * other objects are ignored.
 */
using UnityEngine;
using MoreMountains.TopDownEngine;

namespace Map
{
    public class DeathZone : MonoBehaviour
    {
        void OnTriggerEnter(Collider other)
        {
            if (other.TryGetComponent<Health>(out Health health))
            {
                health.Kill();
            }
        }
    }
}
