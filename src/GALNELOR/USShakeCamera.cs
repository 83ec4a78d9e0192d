/*
 * Shakes the camera held by GameDataManager for the event's Duration when fired, and stops the
 * shake in EndEvent. Through the base class that also happens when the timeline is stopped.
 * strength, vibrato and randomness pass through unchanged.
 */
using UnityEngine;
using WellFired;

namespace GALNELOR
{
    [USequencerEvent("GxSequencerEvents/Shake Camera")]
    [USequencerFriendlyName("Shake Camera")]
    public class USShakeCamera : USSequencerEventBase
    {
        public float strength = 3;
        public int vibrato = 10;
        public float randomness = 90;
        public override void OnFireEvent()
        {
            // Duration is the shake length, so an event with zero or negative duration never
            // shakes.
            if (Duration <= 0) return;
            CameraController cc = GameDataManager.Instance().CameraControl;
            if (cc != null)
            {
                cc.Shake(Duration, strength, vibrato, randomness);
            }
        }

        public override void EndEvent()
        {
            // The controller is fetched again here, not cached, and a missing one is simply
            // ignored.
            CameraController cc = GameDataManager.Instance().CameraControl;
            if (cc != null)
            {
                cc.StopShake();
            }
        }
    }
}
