/*
 * Replaces the weapon ability's input handling so that the primary and secondary shoot buttons and
 * axes all drive the same current weapon, and both the reload and switch-weapon buttons reload. On
 * each update it starts shooting on a press and repeats while the input is held for automatic
 * weapons with continuous press on. It stops on release, stops the weapon's input between uses
 * once every shoot input is off, and calls ShootStart while the secondary stick is past the
 * threshold.
 */
using MoreMountains.TopDownEngine;
using UnityEngine;


namespace CharacterWuseling
{
    public class WuselingHandleWeapon : CharacterHandleWeapon
    {
        protected override void HandleInput()
        {
     
            // After this return, CurrentWeapon is non-null for the rest of the method.
            if (!AbilityAuthorized 
                || (_condition.CurrentState != CharacterStates.CharacterConditions.Normal)
                || (CurrentWeapon == null))
            {
                return;
            }

            bool authorized = true;

            if (CurrentWeapon != null)
            {
                // The weapon can block shooting input. The reload call and the between-uses stop
                // below do not check this flag.
                authorized = CurrentWeapon.InputAuthorized;    
            }
            
            if (authorized)
            {
                // ButtonDown holds only on the frame the button or axis goes down, so each press
                // starts one use here.
                if ((_inputManager.ShootButton.State.CurrentState == MoreMountains.Tools.MMInput.ButtonStates.ButtonDown )
                    || ( (_inputManager.ShootAxis == MoreMountains.Tools.MMInput.ButtonStates.ButtonDown) ) )
                {
                    ShootStart();
                }    
            }   

            if (authorized)
            {
                if ((_inputManager.SecondaryShootButton.State.CurrentState == MoreMountains.Tools.MMInput.ButtonStates.ButtonDown ) 
                    || ( (_inputManager.SecondaryShootAxis == MoreMountains.Tools.MMInput.ButtonStates.ButtonDown) ) )
                {
                    // The secondary inputs call the same ShootStart as the primary ones, so both
                    // fire the current weapon.
                    ShootStart();
                }

            } 
            bool shootPressed = (_inputManager.ShootButton.State.CurrentState == MoreMountains.Tools.MMInput.ButtonStates.ButtonPressed )
                                || ( (_inputManager.ShootAxis == MoreMountains.Tools.MMInput.ButtonStates.ButtonPressed) )
                                || (_inputManager.SecondaryShootButton.State.CurrentState == MoreMountains.Tools.MMInput.ButtonStates.ButtonPressed )
                                || ( (_inputManager.SecondaryShootAxis == MoreMountains.Tools.MMInput.ButtonStates.ButtonPressed) );

            // Held input calls ShootStart again on each frame, but only for Auto weapons with
            // ContinuousPress enabled.
            if (authorized && ContinuousPress && CurrentWeapon.TriggerMode == Weapon.TriggerModes.Auto && shootPressed)
            {
                ShootStart();
            }
            if ((_inputManager.ReloadButton.State.CurrentState == MoreMountains.Tools.MMInput.ButtonStates.ButtonDown)
                || (_inputManager.SwitchWeaponButton.State.CurrentState == MoreMountains.Tools.MMInput.ButtonStates.ButtonDown))
            {
                // Switch-weapon presses also reload here, and this does not depend on the
                // authorized flag.
                Reload();
            }
            

            if (authorized)
            {
                
            
                // Any of the four shoot inputs going up stops the weapon.
                if ((_inputManager.ShootButton.State.CurrentState == MoreMountains.Tools.MMInput.ButtonStates.ButtonUp)
                    || ((_inputManager.ShootAxis == MoreMountains.Tools.MMInput.ButtonStates.ButtonUp)
                    || (_inputManager.SecondaryShootButton.State.CurrentState == MoreMountains.Tools.MMInput.ButtonStates.ButtonUp)
                    || (_inputManager.SecondaryShootAxis == MoreMountains.Tools.MMInput.ButtonStates.ButtonUp)) 
                )
                {
                    // This happens even if another shoot input is still held.
                    ShootStop();
                }    
            }

        
            // While the weapon is between uses and no shoot axis is active, input is stopped if
            // both buttons are off. The right stick stays exempt while it is past the threshold.
            if (CurrentWeapon.WeaponState.CurrentState == Weapon.WeaponStates.WeaponDelayBetweenUses 
                && _inputManager.ShootAxis == MoreMountains.Tools.MMInput.ButtonStates.Off
                && _inputManager.SecondaryShootAxis == MoreMountains.Tools.MMInput.ButtonStates.Off)
            {
                if ((_inputManager.ShootButton.State.CurrentState == MoreMountains.Tools.MMInput.ButtonStates.Off)
                    && _inputManager.SecondaryShootButton.State.CurrentState == MoreMountains.Tools.MMInput.ButtonStates.Off)
                {
                    if (!UseSecondaryAxisThresholdToShoot ||
                        !(_inputManager.SecondaryMovement.magnitude > _inputManager.Threshold.magnitude))
                    {
                        CurrentWeapon.WeaponInputStop();
                    }
                }
            } 
            
            // for gamepad support
            if (authorized && UseSecondaryAxisThresholdToShoot)
            {
                // This compares magnitudes. With a Threshold of (0.1, 0.1), whose magnitude is
                // about 0.141, a stick tilt of 0.15 fires and 0.1 does not. It calls ShootStart on
                // every such frame, whatever the trigger mode or ContinuousPress.
                if (_inputManager.SecondaryMovement.magnitude > _inputManager.Threshold.magnitude)
                {
                    ShootStart();
                }
            }
        }
    }
}
