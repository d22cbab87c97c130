using FMOD.Studio;
using FMODUnity;
using UnityEngine;

namespace Audio
{
    /// <summary>
    /// Plays the level's music. Sits on the level manager's GameObject, where WinFeedback finds it.
    /// </summary>
    public class MusicSwitcher : MonoBehaviour
    {
        public EventReference music;

        EventInstance _music;

        void Start()
        {
            _music = RuntimeManager.CreateInstance(music);
            _music.start();
        }

        /// <summary>
        /// Switches the music to its win part.
        /// </summary>
        public void TriggerWin()
        {
            _music.setParameterByName("Win", 1f);
        }
    }
}
