/*
 * Overrides the engine's Health damage path. A hit event can be raised for zero damage when
 * enabled in the inspector, and each positive hit calls LoseLife on the assigned HUD. Damage goes
 * to the master health when one is set, otherwise to this object. Events, invincibility, the
 * animator trigger, feedbacks, the health bar, and condition and movement effects follow, then the
 * death check. Respawning resets the controller and restores the initial position.
 */
using System.Collections.Generic;
using MoreMountains.TopDownEngine;
using UnityEngine;
using MoreMountains.Tools;

namespace CharacterWuseling
{
    public class WuselingHealth : Health
    {
        [MMInspectorGroup("Wuseling", true, 69)] 
        [Tooltip("If a damage value of 0 should lead to a Hit-Event")]
        public bool hitEventOnZeroDamage;
        public HUD HUD;

        public override void Damage(float damage, GameObject instigator, float flickerDuration, float invincibilityDuration,
            Vector3 damageDirection, List<TypedDamage> typedDamages = null)
        {
           

            // When CanTakeDamageThisFrame is false nothing below runs: there is no health change,
            // event, feedback or HUD call.
            if (!CanTakeDamageThisFrame())
            {
                return;
            }

            damage = ComputeDamageOutput(damage, typedDamages, true);

            // previousHealth is taken from whichever health is reduced.
            float previousHealth = CurrentHealth;

            if (MasterHealth != null)
            {
                previousHealth = MasterHealth.CurrentHealth;
                MasterHealth.SetHealth(MasterHealth.CurrentHealth - damage);
            }
            else
            {
                SetHealth(CurrentHealth - damage);
            }

            LastDamage = damage;
            LastDamageDirection = damageDirection;

            if (OnHit != null)
            {
                // With hitEventOnZeroDamage off, a computed damage of 0 skips OnHit.
                if (damage != 0 || hitEventOnZeroDamage)
                {
                    OnHit.Invoke();
                }
            }

            // we prevent further damage for 'invincibilityDuration'
            if (invincibilityDuration > 0)
            {
                DamageDisabled();
                StartCoroutine(DamageEnabled(invincibilityDuration));
            }

            MMDamageTakenEvent.Trigger(this, instigator, CurrentHealth, damage, previousHealth);

            if (TargetAnimator != null)
            {
                TargetAnimator.SetTrigger("Damage");
            }

            if (FeedbackIsProportionalToDamage)
            {
                // With proportional feedback, the damage is passed as the intensity: 25 damage
                // plays at intensity 25, otherwise it plays at 1.
                DamageMMFeedbacks?.PlayFeedbacks(this.transform.position, damage);
            }
            else
            {
                DamageMMFeedbacks?.PlayFeedbacks(this.transform.position, 1);
            }

            UpdateHealthBar(true);

            // Only damage above 0 calls LoseLife, once per accepted hit regardless of the amount.
            if (damage > 0)
            {
             this.HUD.LoseLife();   
            } 
            

            ComputeCharacterConditionStateChanges(typedDamages);
            
            ComputeCharacterMovementMultipliers(typedDamages);

            // if health has reached zero
            if (MasterHealth != null)
            {
                // Health is clamped to 0 before Kill, so 10 health taking 25 damage ends at 0, not
                // -15.
                if (MasterHealth.CurrentHealth <= 0)
                {
                    MasterHealth.CurrentHealth = 0;
                    MasterHealth.Kill();
                }
            }
            else
            {
                if (CurrentHealth <= 0)
                {
                    CurrentHealth = 0;
                    Kill();
                }
            }
        }
        
        /// <summary>
        /// Resets the controller and moves the object back to its initial position
        /// </summary>
        public override void ResetPosToSpawnPosition()
        {
            // Only the position is set here; rotation is left unchanged.
            _controller.Reset();
            transform.position = _initialPosition;
        }
    }
}
