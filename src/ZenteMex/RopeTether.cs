/*
 * Ties the two ends of an Obi rope to start and end objects through particle attachments.
 * Assigning StartObj or EndObj teleports the first particle of that attachment's group to the
 * object, in solver local space, and makes it the attachment target; null only clears the target.
 * OnValidate and Start re-apply the serialized objects for inspector edits and play mode.
 */
using UnityEngine;
using Obi;

namespace ZenteMex
{
    [RequireComponent(typeof(ObiSolver))]
    public class RopeTether : MonoBehaviour
    {
        [SerializeField]
        private GameObject startObj;
        [SerializeField]
        private GameObject endObj;

        public ObiRope rope;
        public ObiParticleAttachment startAttachment;
        public ObiParticleAttachment endAttachment;
        public GameObject StartObj 
        { 
            get => startObj;
            set 
            {
                if (value != null)
                {
                    Vector3 localPos = rope.solver.transform.InverseTransformPoint(value.transform.position);
                    // Only the first index is moved, so the group needs at least one particle, and
                    // rope and attachments must be assigned before this setter runs.
                    int idx = startAttachment.particleGroup.particleIndices[0];

                    rope.TeleportParticle(idx, localPos);
                    startAttachment.target = value.transform;
                    
                } 
                else
                {
                    startAttachment.target = null;
                }
                startObj = value;
            }
        }

        public GameObject EndObj 
        {
            get => endObj;
            set
            {
                if (value != null)
                {
                    Vector3 localPos = rope.solver.transform.InverseTransformPoint(value.transform.position);
                    int idx = endAttachment.particleGroup.particleIndices[0];

                    rope.TeleportParticle(idx, localPos);
                    endAttachment.target = value.transform;
                } 
                else
                {
                    endAttachment.target = null;
                }
                endObj = value;
            }
        }

        void OnValidate()
        {
            StartObj = startObj;
            EndObj = endObj;
        }

        void Start()
        {
            StartObj = startObj;
            EndObj = endObj;
        }
    }
}
