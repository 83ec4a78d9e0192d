/*
 * Stops an assigned USSequencer, moves its timeline to a set time, and runs one zero-length update
 * when the event fires. Both settings are private serialized fields that are edited only in the
 * inspector.
 */
using UnityEngine;
using WellFired;

namespace CaltaLia
{
    [USequencerEvent("Sequence/Stop And Skip")]
    [USequencerEventHideDuration]
    [USequencerFriendlyName("Stop and Skip sequencer")]
    public class USStopAndSkipToTimeSequenceEvent : USEventBase
    {
        [SerializeField]
        private USSequencer sequence;
        [SerializeField]
        private float timeToSkipTo;
        public USStopAndSkipToTimeSequenceEvent()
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
                // The sequence is stopped first, so the skip leaves it at the new time without it
                // playing on.
                sequence.Stop();
                sequence.SkipTimelineTo(timeToSkipTo);
                // A zero time step makes the sequencer process the new position without advancing
                // past timeToSkipTo.
                sequence.UpdateSequencer(0);
            }
        }

        public override void ProcessEvent(float deltaTime) { }
    }
}
