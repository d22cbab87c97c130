/*
 * Cycles the target link weapon's pull mode each time the chosen key is pressed; the key is M by
 * default.
 */
using RubberLink;
using UnityEngine;

namespace DemoUtility
{
    public class TogglePullMode : MonoBehaviour
    {
        public LinkWeapon target;
        public KeyCode button = KeyCode.M;

        private void Update()
        {
            if (Input.GetKeyDown(button))
            {
                // The order is PullEnemy to PullSelf to PullBoth, then back to PullEnemy.
                switch (target.pullMode)
                {
                    case LinkWeapon.PullMode.PullEnemy:
                        target.pullMode = LinkWeapon.PullMode.PullSelf;
                        break;
                    case LinkWeapon.PullMode.PullSelf:
                        target.pullMode = LinkWeapon.PullMode.PullBoth;
                        break;
                    case LinkWeapon.PullMode.PullBoth:
                        target.pullMode = LinkWeapon.PullMode.PullEnemy;
                        break;
                    default:
                        // Any other pull mode value throws, so a new mode must be added to this
                        // cycle.
                        throw new System.ArgumentOutOfRangeException();
                }
            }
        }
    }
}
