/*
 * Tints this object's sprite once, in Start, with the theme color of the WuselingCharacter found
 * on this object or a parent.
 */
using UnityEngine;
using MoreMountains.TopDownEngine;

namespace CharacterWuseling
{
    [RequireComponent(typeof(SpriteRenderer))] 
    public class MatchSpriteToCharacterColor : MonoBehaviour
    {
        WuselingCharacter _character;
        SpriteRenderer _spriteRenderer;
        // Start is called before the first frame update
        void Start()
        {
            _spriteRenderer = gameObject.GetComponent<SpriteRenderer>();
            _character = gameObject.GetComponentInParent<WuselingCharacter>();
            // Later changes to the character's color are not picked up.
            _spriteRenderer.color = _character.color;
        }
        
    }
}
