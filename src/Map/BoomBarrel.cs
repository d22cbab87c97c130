/*
 * Implements an explosive barrel driven by its state field. A trigger contact from the activation
 * layers primes it, and a contact from another barrel short-primes it. Update notices either state
 * once and starts a fuse coroutine of matching length. When the fuse ends, or a valid target
 * touches a burning barrel, Explode spawns the effect, knocks back nearby targets, short-primes
 * every barrel in the radius and destroys the object, so barrels can set each other off in chains.
 */
using System.Collections;
using MoreMountains.Feedbacks;
using MoreMountains.Tools;
using MoreMountains.TopDownEngine;
using UnityEngine;

namespace Map
{
    [RequireComponent(typeof(Collider))]
    public class BoomBarrel : MonoBehaviour
    {
        public enum BarrelState
        {
            Inactive,
            Primed,
            ShortPrimed
        }
        
        [MMInspectorGroup("Barrel", true, 40)]
        [Tooltip("What minimum distance the min force corresponds to.")]
        public BarrelState state;

        [Tooltip("The radius of the explosion.")]
        public float radius = 5f;

        [Tooltip("The force of the explosion.")]
        public float _knockbackForce = 10f;

        [Header("Target Detection")]
        [Tooltip("Layers that should be knocked by the explosion and that can trigger primed barrels.")]
        public LayerMask targetLayerMask = LayerManager.PlayerLayerMask;

        [Tooltip("Layers that should NOT be knocked by the explosion, and can NOT trigger primed barrels.")]
        public LayerMask excludedLayerMask = LayerManager.ObstaclesLayerMask;
        
        [Tooltip("Layers that can activate the barrel")]
        public LayerMask activationLayerMask = LayerManager.ProjectileLayerMask;

        [Tooltip("If explosion radius should be visualized as gizmos.")]
        public bool displayGizmos = false;

        [Header("Fuses")]
        public float normalFuseSeconds = 3f;
        public float shortFuseSeconds = 1.5f;
        
        [Header("Feedback")]
        [Tooltip("the feedback to play when exploding")]
        public GameObject explosionFX;
        public MMFeedbacks primedFeedbacks;
        public MMFeedbacks explosionFeedbacks;

        /// <summary>
        /// Set once the fuse starts and never cleared in this class; it stops Update from starting
        /// a second fuse and turns off the re-priming branches of OnTriggerEnter.
        /// </summary>
        private bool _timerStarted;
        private bool _exploded;

        void Update()
        {
            // State is polled here rather than acted on where it is set, so OnTriggerEnter and
            // SetState only change the field and the fuse begins on the next frame.
            if(state == BarrelState.Primed && !_timerStarted)
            {
                StartCoroutine(TimedExplosion(normalFuseSeconds));
                _timerStarted = true;
                primedFeedbacks?.PlayFeedbacks(transform.position);
            }
            else if (state == BarrelState.ShortPrimed && !_timerStarted)
            {
                StartCoroutine(TimedExplosion(shortFuseSeconds));
                _timerStarted = true;
                primedFeedbacks?.PlayFeedbacks(transform.position);
            }
        }

        void OnTriggerEnter(Collider other)
        {
            // Contact with a target only detonates a barrel whose fuse is already running; the
            // pending fuse coroutine is stopped so Explode is not called a second time.
            if((state == BarrelState.Primed || state == BarrelState.ShortPrimed) && _timerStarted && !_exploded)
            {
                if (targetLayerMask.MMContains(other.gameObject) && !excludedLayerMask.MMContains(other.gameObject))
                {
                    StopAllCoroutines();
                    Explode();
                }
            }
            else if (other.gameObject.TryGetComponent<BoomBarrel>(out _) && !_timerStarted)
            {
                // This branch is checked before the activation layers, so a barrel contact gives
                // the short fuse even if that barrel is also on an activation layer.
                state = BarrelState.ShortPrimed;
            }

            else if (activationLayerMask.MMContains(other.gameObject) && !_timerStarted)
            {
                state = BarrelState.Primed;
            }

        }

        IEnumerator TimedExplosion(float time)
        {
            yield return new WaitForSeconds(time);

            Explode();
        }

        void Explode()
        {
            // Destroy waits for the end of the frame, so a later contact must not explode it again.
            _exploded = true;
            explosionFeedbacks?.PlayFeedbacks();
            Instantiate(explosionFX, transform.position, transform.rotation);

            // The sphere also returns this barrel's own collider; the SetState call on itself has
            // no effect because its fuse has started and it is destroyed below.
            var targets = Physics.OverlapSphere(transform.position, radius);

            foreach (Collider target in targets)
            {
                if (targetLayerMask.MMContains(target.gameObject) && !excludedLayerMask.MMContains(target.gameObject))
                {
                    ApplyKnockback(target.gameObject);
                }
                // Barrels are short-primed regardless of the layer masks; one whose fuse already
                // runs keeps its current timer, since Update starts a fuse only while
                // _timerStarted is false.
                if (target.gameObject.TryGetComponent<BoomBarrel>(out BoomBarrel barrel))
                {
                    barrel.SetState(BarrelState.ShortPrimed);
                }
            }

            Destroy(gameObject);

        }

        void ApplyKnockback(GameObject target)
        {
            // The height is dropped after normalizing, so the push is horizontal and weaker for
            // targets above or below: a target 3 units sideways and 4 up gives (0.6, 0.8, 0),
            // flattened to (0.6, 0, 0), 60% of _knockbackForce.
            Vector3 dir = (target.transform.position - transform.position).normalized;
            dir.y = 0;

            // Objects with a TopDownController get the impact through it, others fall back to a
            // Rigidbody impulse, and objects with neither are left alone.
            TopDownController controller = target.MMGetComponentNoAlloc<TopDownController>();
            if(controller != null)
            {
                controller.Reset();
                controller.Impact(dir, _knockbackForce);
            }
            else if (target.TryGetComponent<Rigidbody>(out Rigidbody body))
            {
                body.AddForce(dir * _knockbackForce, ForceMode.Impulse);
            }

        }
        
        public void SetState(BarrelState state)
        {
            this.state = state;
        }

    }
}
