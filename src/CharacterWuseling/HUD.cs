using System.Collections.Generic;
using UnityEngine;

namespace CharacterWuseling
{
    /// <summary>
    /// A player's life display: one icon shown per life left.
    /// </summary>
    public class HUD : MonoBehaviour
    {
        public List<SpriteRenderer> lifeIcons;

        public void LoseLife()
        {
            SpriteRenderer icon = lifeIcons.Find(i => i.enabled);
            if (icon != null)
            {
                icon.enabled = false;
            }
        }
    }
}
