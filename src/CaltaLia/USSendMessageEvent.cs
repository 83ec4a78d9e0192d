/*
 * Calls a named method on a chosen GameObject through Unity's SendMessage when the event fires,
 * and only in play mode. It has no duration and does no per-frame work.
 */
using UnityEngine;
using WellFired;

namespace CaltaLia
{
    [USequencerEventHideDuration]
    [USequencerEvent("Signal/Send Message")]
    [USequencerFriendlyName("Send Message")]
    public class USSendMessageEvent : USEventBase
    {
        public GameObject receiver;
        /// <summary>
        /// This is the method name that SendMessage looks for on every script of the receiver.
        /// </summary>
        public string action = "OnSignal";

        public USSendMessageEvent()
        {
        }

        public override void FireEvent()
        {
            // Scrubbing the timeline in the editor therefore never triggers receiver methods.
            if (!Application.isPlaying)
            {
                return;
            }

            if (receiver)
            {
                receiver.SendMessage(action);
            }
            else
            {
                Debug.LogWarning(string.Format("No receiver of signal \"{0}\" on object {1} ({2})", action, this.name, GetType().Name), this);
            }
        }

        public override void ProcessEvent(float deltaTime) { }
    }
}
