/*
 * Forwards a feedback play to the shoutcaster manager singleton with the inspector-set trigger
 * state, player color and interaction type. The position and intensity are ignored.
 */
using UnityEngine;
using MoreMountains.Feedbacks;
using ShoutcasterManager;

namespace Audio
{
    [AddComponentMenu("")]
    [FeedbackPath("Shoutcaster")]
    [FeedbackHelp("FMod Shoutcaster Feedback")]
    public class ShoutcasterFeedback : MMFeedback
    {
        
        public TriggerStates triggerState;
        public PlayerColors playerColor;
        public int interactionType;

        protected override void CustomPlayFeedback(Vector3 position, float intensity = 1.0f)
        {
            ShoutcasterManager.ShoutcasterManager.Instance.TriggerEvent(triggerState, playerColor, interactionType);
        }
    }
}
