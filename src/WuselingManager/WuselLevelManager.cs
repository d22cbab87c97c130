using CharacterWuseling;
using MoreMountains.TopDownEngine;

namespace WuselingManager
{
    public class WuselLevelManager : LevelManager
    {
        /// <summary>
        /// Puts every player of the level back at its spawn position with full health.
        /// </summary>
        public void ResetLevel()
        {
            foreach (Character player in Players)
            {
                WuselingHealth health = player.GetComponent<WuselingHealth>();
                health.ResetHealthToMaxHealth();
                health.ResetPosToSpawnPosition();
            }
        }
    }
}
