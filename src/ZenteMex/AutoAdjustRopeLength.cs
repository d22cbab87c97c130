/*
 * Every physics step, sets the length of the rope in this object's children to the straight-line
 * distance between target1 and target2.
 */
using UnityEngine;
using Obi;

namespace ZenteMex
{
    public class AutoAdjustRopeLength : MonoBehaviour
    {
        public Transform target1;
        public Transform target2;

        ObiRopeCursor _cursor;

        void Start()
        {
            _cursor = GetComponentInChildren<ObiRopeCursor>();
        }

        private void FixedUpdate()
        {
            _cursor.ChangeLength((target1.position - target2.position).magnitude);
        }
    }
}
