// Stand-in for More Mountains' TopDown Engine (MoreMountains.TopDownEngine): characters, their
// weapon handling and input, weapons and projectiles, with only what the scripts use.
using MoreMountains.Tools;
using UnityEngine;

namespace MoreMountains.TopDownEngine
{
    public class Character : MonoBehaviour
    {
        public enum CharacterTypes { Player, AI }

        public CharacterTypes CharacterType = CharacterTypes.AI;
        public MMStateMachine<CharacterStates.CharacterConditions> ConditionState = new MMStateMachine<CharacterStates.CharacterConditions>();
    }

    public class CharacterStates
    {
        public enum CharacterConditions { Normal, Dead }
    }

    /// <summary>Lets the character's InputManager drive its CurrentWeapon: HandleInput runs every frame.</summary>
    public class CharacterHandleWeapon : MonoBehaviour
    {
        public Weapon CurrentWeapon;
        public bool ContinuousPress;
        public bool UseSecondaryAxisThresholdToShoot;
        public bool AbilityAuthorized = true;

        protected MMStateMachine<CharacterStates.CharacterConditions> _condition;
        protected InputManager _inputManager;

        protected virtual void Awake()
        {
            _condition = GetComponent<Character>().ConditionState;
            _inputManager = GetComponent<InputManager>();
        }

        protected virtual void Update() => HandleInput();

        protected virtual void HandleInput() { }

        public virtual void ShootStart() => CurrentWeapon.WeaponInputStart();
        public virtual void ShootStop() => CurrentWeapon.WeaponInputStop();
        public virtual void Reload() => CurrentWeapon.InitiateReloadWeapon();
    }

    /// <summary>A weapon whose state shows what its handler last asked of it.</summary>
    public class Weapon : MonoBehaviour
    {
        public enum TriggerModes { Auto }
        public enum WeaponStates { WeaponIdle, WeaponUse, WeaponDelayBetweenUses, WeaponStop, WeaponReload }

        public TriggerModes TriggerMode = TriggerModes.Auto;
        public MMStateMachine<WeaponStates> WeaponState = new MMStateMachine<WeaponStates>();
        public bool InputAuthorized = true;

        public virtual void WeaponInputStart() => WeaponState.CurrentState = WeaponStates.WeaponUse;
        public virtual void WeaponInputStop() => WeaponState.CurrentState = WeaponStates.WeaponStop;
        public virtual void InitiateReloadWeapon() => WeaponState.CurrentState = WeaponStates.WeaponReload;
    }

    /// <summary>The input states of one player, as plain values that the host sets.</summary>
    public class InputManager : MonoBehaviour
    {
        public MMInput.IMButton ShootButton = new MMInput.IMButton();
        public MMInput.IMButton SecondaryShootButton = new MMInput.IMButton();
        public MMInput.IMButton ReloadButton = new MMInput.IMButton();
        public MMInput.IMButton SwitchWeaponButton = new MMInput.IMButton();
        public MMInput.ButtonStates ShootAxis;
        public MMInput.ButtonStates SecondaryShootAxis;
        public Vector2 SecondaryMovement;
        public Vector2 Threshold = new Vector2(0.1f, 0.4f);
    }

    /// <summary>Moves each frame along Direction at Speed.</summary>
    public class Projectile : MonoBehaviour
    {
        public Vector3 Direction;
        public float Speed;

        protected virtual void Update() => transform.position += Direction * Speed * Time.deltaTime;

        /// <summary>Halts the projectile where it is.</summary>
        public virtual void StopAt() => Speed = 0;
    }
}
