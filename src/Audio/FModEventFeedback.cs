/*
 * Plays an FMOD event once at the feedback's position when an MMFeedbacks player runs this
 * feedback.
 */
using FMODUnity;
using UnityEngine;
using MoreMountains.Feedbacks;

namespace Audio
{
    [AddComponentMenu("")]
    [FeedbackPath("FMOD")]
    [FeedbackHelp("Event Feedback")]
    public class FModEventFeedback : MMFeedback
    {
        public EventReference EventName;

        protected override void CustomPlayFeedback(Vector3 position, float intensity = 1.0f)
        {
            // An unassigned event reference is skipped, so playing the feedback does nothing.
            if (!EventName.IsNull)
            {
                RuntimeManager.PlayOneShot(EventName, position);
            }
        }
    }
}
