/*
 * Runs the 3D top-down controller's per-frame steps with an added coyote-time counter. For a few
 * frames after leaving the ground, gravity is not applied. The counter is refilled while grounded
 * and counted down in the air. AddGravity reads the value left by the previous update.
 */
using MoreMountains.Tools;
using UnityEngine;
using MoreMountains.TopDownEngine;

namespace CharacterWuseling
{
    public class WuselingController : TopDownController3D
    {
        [Header("Coyote Time")]
        [Tooltip("whether or not to enable coyote time")]
        public bool coyoteTime = true;
        [Tooltip("how long coyote time lasts for, in frames")]
        [MMCondition("coyoteTime", true)]
        public int coyoteFrames = 5;

        [SerializeField, MMCondition("coyoteTime", true), MMReadOnly]
        private int _currentCoyoteFrames;

        protected override void ProcessUpdate()
        {
            if (_transform == null)
            {
                return;
            }
            if (!FreeMovement)
            {
                 return;
            }
            _newVelocity = Velocity;
            _positionLastFrame = _transform.position; 
            
            AddInput(); 
            AddGravity(); 
            MoveWithPlatform();
            ComputeVelocityDelta();
            MoveCharacterController();
            DetectNewMovingPlatform();
            ComputeNewVelocity();
            ManualControllerColliderHit();
            
            HandleGroundContact();
            
            // Runs after HandleGroundContact, so the counter sees this frame's Grounded value.
            HandleCoyoteTime();
            
            ComputeSpeed();
        }

        protected virtual void HandleCoyoteTime()
        {
            if (coyoteTime)
            {
                if (Grounded)
                {
                    _currentCoyoteFrames = coyoteFrames;
                }
                else
                {
                    // With coyoteFrames 5, the first five airborne updates skip gravity because
                    // they read 5, 4, 3, 2 and 1. Gravity returns on the sixth, which reads 0, and
                    // the counter keeps going negative while airborne.
                    _currentCoyoteFrames--;
                }
            }
        }

        protected override void AddGravity()
        {
            // The counter starts at 0, so gravity applies until the first grounded frame.
            // AddedForce below is still applied and cleared on every update.
            if ((GravityActive) && (_currentCoyoteFrames <= 0))
            {
                if (Grounded)
                {
                    // When grounded, any upward velocity is dropped before gravity is subtracted.
                    _newVelocity.y = Mathf.Min(0,_newVelocity.y) - Gravity * Time.deltaTime;
                }
                else
                {
                    _newVelocity.y = Velocity.y - Gravity * Time.deltaTime;
                    // Fall speed is clamped at MaximumFallSpeed.
                    _newVelocity.y = Mathf.Max (_newVelocity.y,-MaximumFallSpeed);
                }
            }
            _newVelocity += AddedForce;
            AddedForce = Vector3.zero;
        }
    }   
}
