/*
 * Carries a payload on a projectile and, on the first trigger contact, reparents it onto whatever
 * was hit at the point of impact and stops the projectile. The payload comes from
 * SetPayloadInstance, from Start when instantiateOnStart is set, or is created at delivery.
 * Listeners added through NotifyOnDelivered are called once, then cleared, and ResetStatus readies
 * the component to deliver a fresh instance.
 */
using UnityEngine;
using UnityEngine.Events;


namespace RubberLink
{
    [RequireComponent(typeof(MoreMountains.TopDownEngine.Projectile), typeof(Collider))]
    public class StickyPayload : MonoBehaviour
    {
        [Tooltip("If the Payload should be instantiated as a child on start or if it should only be created on delivery.")]
        public bool instantiateOnStart = true;

        [Tooltip("The Callback-Notification that is triggered with the instantiated Payload once it is delivered. Listeners are removed after they are notified once.")]
        public UnityEvent<GameObject> OnDeliveredNotification;

        [Tooltip("The Callback-Event that is triggered with the instantiated Payload once it is instantiated.")]
        public UnityEvent<GameObject> OnInstantiatePayload;

        [Tooltip("The Payload-Prefab that is delivered.")]
        public GameObject payloadPrefab;

        [Tooltip("If the payload should only be delivered once.")]
        public bool deliverOnce = true;

        private GameObject _payloadInstance;
        private bool _delivered;

        void Start()
        {
            // NotifyOnDelivered may run before Start and creates the event itself, so events are
            // only created here if still missing.
            if(OnDeliveredNotification == null)
            {
                OnDeliveredNotification = new UnityEvent<GameObject>();
            }

            if(OnInstantiatePayload== null)
            {
                OnInstantiatePayload = new UnityEvent<GameObject>();
            }

            // A payload passed to SetPayloadInstance before Start is kept instead of instantiating
            // a second one.
            if (instantiateOnStart && _payloadInstance == null)
            {
                _payloadInstance = Instantiate(payloadPrefab);
                OnInstantiatePayload?.Invoke(_payloadInstance);
                _payloadInstance.transform.parent = this.transform;
                _payloadInstance.transform.localPosition = Vector3.zero;
            }
        }

        void OnTriggerEnter(Collider other)
        {
            // No layer filter is applied, so any trigger contact delivers.
            if (deliverOnce && _delivered) return;


            if (_payloadInstance == null)
            {
                _payloadInstance = Instantiate(payloadPrefab);
                OnInstantiatePayload?.Invoke(_payloadInstance);
            }

            // The local point is taken before reparenting so the payload keeps the projectile's
            // world position: a hit object at (10,0,0), unrotated and unscaled, and a projectile
            // at (12,0,0) give (2,0,0).
            Vector3 localPoint = other.gameObject.transform.InverseTransformPoint(transform.position);

            _payloadInstance.transform.parent = other.transform;

            _payloadInstance.transform.localPosition = localPoint;


            OnDeliveredNotification?.Invoke(_payloadInstance);
            // Each subscriber hears about one delivery only, even when deliverOnce is false.
            OnDeliveredNotification.RemoveAllListeners();
            _delivered = true;

            GetComponent<MoreMountains.TopDownEngine.Projectile>().StopAt();
        }

        public void NotifyOnDelivered(UnityAction<GameObject> unityAction)
        {
            if(OnDeliveredNotification == null)
            {
                OnDeliveredNotification = new UnityEvent<GameObject>();
            }
            OnDeliveredNotification.AddListener(unityAction);
        }

        public void SetPayloadInstance(GameObject payloadInstance)
        {
            _payloadInstance = payloadInstance;


            _payloadInstance.transform.parent = this.transform;
            _payloadInstance.transform.localPosition = Vector3.zero;
            
        }

        public void ResetStatus()
        {
            _delivered = false; 
            // The earlier instance stays on the object it was attached to; the next delivery
            // instantiates a new one.
            _payloadInstance = null;
        }
    }
}
