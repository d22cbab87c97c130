// Stand-in for More Mountains' TopDown Engine (MoreMountains.TopDownEngine): the character
// controllers. The 3D one moves its transform by its velocity, falls under gravity and stands on
// colliders of the obstacles layer; it takes no movement input.
using UnityEngine;

namespace MoreMountains.TopDownEngine
{
    public class TopDownController : MonoBehaviour
    {
        public Vector3 Velocity;
        public Vector3 AddedForce;
        public bool Grounded;
        public bool GravityActive = true;
        public bool FreeMovement = true;
        public float Gravity = 40f;
        public float MaximumFallSpeed = 20f;

        protected Transform _transform;
        protected Vector3 _newVelocity;
        protected Vector3 _positionLastFrame;

        protected virtual void Awake() => _transform = transform;

        protected virtual void Update() => ProcessUpdate();

        protected virtual void ProcessUpdate() { }

        /// <summary>Pushes the controller once, on its next update.</summary>
        public virtual void Impact(Vector3 direction, float force) => AddedForce += direction.normalized * force;

        public virtual void Reset()
        {
            Velocity = Vector3.zero;
            _newVelocity = Vector3.zero;
            AddedForce = Vector3.zero;
        }
    }

    public class TopDownController3D : TopDownController
    {
        /// <summary>How far above the feet the ground check starts.</summary>
        const float GroundCheckHeight = 0.5f;

        protected virtual void AddInput()
        {
            _newVelocity.x = 0;
            _newVelocity.z = 0;
        }

        protected virtual void AddGravity()
        {
            if (GravityActive)
            {
                _newVelocity.y = Mathf.Max(_newVelocity.y - Gravity * Time.deltaTime, -MaximumFallSpeed);
            }
            _newVelocity += AddedForce;
            AddedForce = Vector3.zero;
        }

        protected virtual void MoveWithPlatform() { }

        protected virtual void ComputeVelocityDelta() { }

        /// <summary>Moves by the new velocity, but not into the ground.</summary>
        protected virtual void MoveCharacterController()
        {
            _transform.position += _newVelocity * Time.deltaTime;
            if (GroundBelow(0, out RaycastHit hit))
            {
                _transform.position = new Vector3(_transform.position.x, hit.point.y, _transform.position.z);
            }
        }

        protected virtual void DetectNewMovingPlatform() { }

        protected virtual void ComputeNewVelocity() => Velocity = (_transform.position - _positionLastFrame) / Time.deltaTime;

        protected virtual void ManualControllerColliderHit() { }

        protected virtual void HandleGroundContact() => Grounded = GroundBelow(0.05f, out _);

        protected virtual void ComputeSpeed() { }

        bool GroundBelow(float reach, out RaycastHit hit) =>
            Physics.Raycast(_transform.position + Vector3.up * GroundCheckHeight, Vector3.down, out hit, GroundCheckHeight + reach, LayerManager.ObstaclesLayerMask);
    }
}
