/*
 * Stops another USSequencer at the moment this event fires. There is no duration and no per-frame
 * work.
 */
using UnityEngine;
using WellFired;

namespace CaltaLia
{
    [USequencerEvent("Sequence/Stop uSequence")]
    [USequencerEventHideDuration]
    [USequencerFriendlyName("stop uSequence")]
    public class USStopSequenceEvent : USEventBase
    {
        /// <summary>
        /// If this is unset, firing logs a warning naming this event's object and stops nothing.
        /// </summary>
        public USSequencer sequence;

        public USStopSequenceEvent()
        {
        }

        public override void FireEvent()
        {
            if (!sequence)
            {
                Debug.LogWarning("No sequence for USstopSequenceEvent : " + this.name, this);
            }

            if (sequence)
            {
                sequence.Stop();
            }
        }

        public override void ProcessEvent(float deltaTime) { }
    }
}
