/*
 * Extends the engine's Character with a theme color that other components read to tint themselves,
 * and with a shoutcaster player color.
 */
using MoreMountains.TopDownEngine;
using MoreMountains.Tools;
using UnityEngine;
using WuselingManager;


namespace CharacterWuseling
{
    [AddComponentMenu("TopDown Engine/WuselingCharacter")]
    [SelectionBase]
    public class WuselingCharacter : Character
    {
        /// <summary>
        /// MatchSpriteToCharacterColor reads this color in Start.
        /// </summary>
        [MMInformation("This color is used to by select other components to theme them accordingly. EG Character with color green has green Links.", MMInformationAttribute.InformationType.Info,false)]
        [Tooltip("The Theme-Color of the Character")]
        [Header("Wuseling")]
        public Color color;
        
        public ShoutcasterManager.PlayerColors shoutCasterColour;
    }
}
