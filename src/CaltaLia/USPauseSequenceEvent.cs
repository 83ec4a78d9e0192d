/*
 * Pauses another USSequencer at the moment this event fires. Per-frame processing is empty.
 */
using UnityEngine;
using WellFired;

namespace CaltaLia
{
    [USequencerEvent("Sequence/Pause uSequence")]
    [USequencerEventHideDuration]
    [USequencerFriendlyName("Pause uSequence")]
    public class USPauseSequenceEvent : USEventBase
    {
        /// <summary>
        /// Assigned in the inspector. If it is unset, firing only logs a warning naming this
        /// event's object and pauses nothing.
        /// </summary>
        public USSequencer sequence;

        public USPauseSequenceEvent()
        {

        }

        public override void FireEvent()
        {
            if (!sequence)
            {
                Debug.LogWarning("No sequence for USPauseSequenceEvent : " + this.name, this);
            }

            if (sequence)
            {
                sequence.Pause();
            }
        }

        public override void ProcessEvent(float deltaTime) { }
    }
}
