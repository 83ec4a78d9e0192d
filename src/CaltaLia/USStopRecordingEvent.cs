/*
 * Ends any recording in progress through USRuntimeUtility when fired in play mode. It takes no
 * settings, and the sequence itself is not referenced.
 */
using UnityEngine;
using WellFired;

namespace CaltaLia
{
    [USequencerFriendlyName("Stop Recording")]
    [USequencerEventHideDuration]
    [USequencerEvent("Recording/Stop Recording")]
    public class USStopRecordingEvent : USEventBase
    {
        public USStopRecordingEvent()
        {

        }

        public override void FireEvent()
        {
            // In edit mode it only logs, matching the start event.
            if (!Application.isPlaying)
            {
                Debug.Log("Recording events only work when in play mode");
                return;
            }
            USRuntimeUtility.StopRecordingSequence();
        }

        public override void ProcessEvent(float deltaTime) { }
    }
}
