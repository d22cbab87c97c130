/*
 * On play, switches the level's music to its win state and sends a Win event for the configured
 * color to the shoutcaster manager.
 */
using UnityEngine;
using MoreMountains.Feedbacks;
using MoreMountains.TopDownEngine;
using ShoutcasterManager;

namespace Audio
{
    [AddComponentMenu("")]
    [FeedbackPath("Audio/Win")]
    [FeedbackHelp("Trigger Audio Win")]
    public class WinFeedback : MMFeedback
    {
        public PlayerColors winColor;
        
        protected override void CustomPlayFeedback(Vector3 position, float intensity = 1.0f)
        {
            // Expects a MusicSwitcher on the same object as the LevelManager instance.
            LevelManager.Instance.GetComponent<MusicSwitcher>().TriggerWin();
            ShoutcasterManager.ShoutcasterManager.Instance.TriggerEvent(TriggerStates.Win, winColor);
        }
    }
}
