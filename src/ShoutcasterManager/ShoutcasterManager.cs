using FMOD.Studio;
using FMODUnity;
using UnityEngine;

namespace ShoutcasterManager
{
    public enum TriggerStates
    {
        Win
    }

    public enum PlayerColors
    {
        Red,
        Blue,
        Green,
        Yellow
    }

    /// <summary>
    /// Announces what happens in the arena through one FMOD event, whose parameters tell the state,
    /// the player colour and the interaction type.
    /// </summary>
    public class ShoutcasterManager : MonoBehaviour
    {
        public static ShoutcasterManager Instance;

        public EventReference shoutcasterEvent;

        void Awake()
        {
            Instance = this;
        }

        public void TriggerEvent(TriggerStates state, PlayerColors color, int interactionType = 0)
        {
            EventInstance announcement = RuntimeManager.CreateInstance(shoutcasterEvent);
            announcement.setParameterByName("TriggerState", (float)state);
            announcement.setParameterByName("PlayerColor", (float)color);
            announcement.setParameterByName("InteractionType", interactionType);
            announcement.start();
            announcement.release();
        }
    }
}
