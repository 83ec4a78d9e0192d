/*
 * Starts capturing the owning sequence to disk when fired in play mode. It uses the capture path
 * from the runtime preferences and the frame rate and upscale settings from USRecord.
 */
using UnityEngine;
using WellFired;

namespace CaltaLia
{
    [USequencerFriendlyName("Start Recording")]
    [USequencerEvent("Recording/Start Recording")]
    [USequencerEventHideDuration]
    public class USStartRecordingEvent : USEventBase
    {
        public USStartRecordingEvent()
        {

        }

        public override void FireEvent()
        {
            // Outside play mode it only logs, so placing the event in the editor never starts a
            // capture.
            if (!Application.isPlaying)
            {
                Debug.Log("Recording events only work when in play mode");
                return;
            }
            // The owning sequence, rather than another one, is the one passed to be recorded.
            USRuntimeUtility.StartRecordingSequence(Sequence, USRecordRuntimePreferences.CapturePath, USRecord.GetFramerate(), USRecord.GetUpscaleAmount());
        }

        public override void ProcessEvent(float deltaTime) { }
    }
}
