// Stand-in for More Mountains' TopDown Engine (MoreMountains.TopDownEngine): Health and the damage
// event, with only what the scripts use.
using System;
using System.Collections;
using System.Collections.Generic;
using MoreMountains.Feedbacks;
using UnityEngine;

namespace MoreMountains.TopDownEngine
{
    public class TypedDamage
    {
    }

    public class Health : MonoBehaviour
    {
        public float CurrentHealth;
        public float InitialHealth = 10;
        public float MaximumHealth = 10;
        public bool Invulnerable;
        public Health MasterHealth;
        public float LastDamage;
        public Vector3 LastDamageDirection;
        public Animator TargetAnimator;
        public bool FeedbackIsProportionalToDamage;
        public MMFeedbacks DamageMMFeedbacks;
        public Action OnHit;
        public Action OnDeath;

        protected TopDownController _controller;
        protected Vector3 _initialPosition;

        protected virtual void Awake()
        {
            _controller = GetComponent<TopDownController>();
            _initialPosition = transform.position;
            CurrentHealth = InitialHealth;
        }

        public virtual void Damage(float damage, GameObject instigator, float flickerDuration, float invincibilityDuration,
            Vector3 damageDirection, List<TypedDamage> typedDamages = null)
        {
            if (!CanTakeDamageThisFrame()) return;
            // This stub only subtracts the damage. The engine's Damage also raises OnHit and the
            // damage-taken event, and plays DamageMMFeedbacks.
            SetHealth(CurrentHealth - ComputeDamageOutput(damage, typedDamages, true));
            if (CurrentHealth <= 0) Kill();
        }

        /// <summary>False while invulnerable or dead.</summary>
        public virtual bool CanTakeDamageThisFrame() => !Invulnerable && CurrentHealth > 0;

        public virtual float ComputeDamageOutput(float damage, List<TypedDamage> typedDamages = null, bool damageApplied = false) => Invulnerable ? 0 : damage;

        public virtual void SetHealth(float newValue) => CurrentHealth = newValue;

        /// <summary>
        /// This stub only zeroes health and raises OnDeath. The engine's Kill also plays death
        /// feedbacks and can disable the character.
        /// </summary>
        public virtual void Kill()
        {
            CurrentHealth = 0;
            OnDeath?.Invoke();
        }

        public virtual void ResetHealthToMaxHealth() => CurrentHealth = MaximumHealth;

        public virtual void ResetPosToSpawnPosition() => transform.position = _initialPosition;

        public virtual void DamageDisabled() => Invulnerable = true;

        public virtual IEnumerator DamageEnabled(float delay)
        {
            yield return new WaitForSeconds(delay);
            Invulnerable = false;
        }

        public virtual void UpdateHealthBar(bool show) { }

        protected virtual void ComputeCharacterConditionStateChanges(List<TypedDamage> typedDamages) { }

        protected virtual void ComputeCharacterMovementMultipliers(List<TypedDamage> typedDamages) { }
    }

    public struct MMDamageTakenEvent
    {
        public Health AffectedHealth;
        public GameObject Instigator;
        public float CurrentHealth;
        public float DamageCaused;
        public float PreviousHealth;

        public static event Action<MMDamageTakenEvent> OnEvent;

        public static void Trigger(Health affectedHealth, GameObject instigator, float currentHealth, float damageCaused, float previousHealth) =>
            OnEvent?.Invoke(new MMDamageTakenEvent
            {
                AffectedHealth = affectedHealth, Instigator = instigator, CurrentHealth = currentHealth,
                DamageCaused = damageCaused, PreviousHealth = previousHealth
            });
    }
}
