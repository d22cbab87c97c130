// Stand-in for More Mountains' Feedbacks (MoreMountains.Feedbacks, part of the TopDown Engine):
// MMFeedbacks plays every MMFeedback on its GameObject.
using System;
using System.Linq;
using UnityEngine;

namespace MoreMountains.Feedbacks
{
    public class MMFeedbacks : MonoBehaviour
    {
        public void PlayFeedbacks() => PlayFeedbacks(transform.position);

        public void PlayFeedbacks(Vector3 position, float feedbacksIntensity = 1.0f)
        {
            foreach (MMFeedback feedback in gameObject.components.OfType<MMFeedback>().ToList())
            {
                feedback.Play(position, feedbacksIntensity);
            }
        }
    }

    public abstract class MMFeedback : MonoBehaviour
    {
        /// <summary>
        /// This calls the custom play straight away, unlike MMFeedback, which first checks that the
        /// feedback is active.
        /// </summary>
        public void Play(Vector3 position, float feedbacksIntensity = 1.0f) => CustomPlayFeedback(position, feedbacksIntensity);

        protected abstract void CustomPlayFeedback(Vector3 position, float feedbacksIntensity = 1.0f);
    }

    public class FeedbackPathAttribute : Attribute { public FeedbackPathAttribute(string path) { } }
    public class FeedbackHelpAttribute : Attribute { public FeedbackHelpAttribute(string helpText) { } }
}
