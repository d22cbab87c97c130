// Stand-in for Obi Rope (Obi): no rope physics runs. A rope keeps the particle positions, rest
// length and attachments that are set on it.
using System.Collections.Generic;
using UnityEngine;

namespace Obi
{
    public class ObiSolver : MonoBehaviour
    {
    }

    public class ObiRope : MonoBehaviour
    {
        /// <summary>Particle positions, in the solver's space.</summary>
        public Vector3[] positions;
        public float restLength;

        public ObiSolver solver => gameObject.GetComponentInParent<ObiSolver>();

        public void TeleportParticle(int index, Vector3 position) => positions[index] = position;
    }

    public class ObiParticleGroup
    {
        public List<int> particleIndices = new List<int>();
    }

    public class ObiParticleAttachment : MonoBehaviour
    {
        public Transform target;
        public ObiParticleGroup particleGroup = new ObiParticleGroup();
    }

    public class ObiRopeCursor : MonoBehaviour
    {
        /// <summary>Sets the rest length of the rope this cursor sits on.</summary>
        public void ChangeLength(float newLength) => GetComponent<ObiRope>().restLength = newLength;
    }
}
