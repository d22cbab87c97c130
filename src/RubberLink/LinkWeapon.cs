using MoreMountains.TopDownEngine;

namespace RubberLink
{
    /// <summary>
    /// The rubber link weapon. pullMode tells whom the link pulls.
    /// </summary>
    public class LinkWeapon : Weapon
    {
        public enum PullMode
        {
            PullEnemy,
            PullSelf,
            PullBoth
        }

        public PullMode pullMode;
    }
}
