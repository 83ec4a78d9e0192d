/*
 * Stops the ParticleSystem on the affected object at the moment the event fires; it has no
 * duration and does nothing per frame.
 */
using UnityEngine;
using WellFired;

namespace CaltaLia
{
    [USequencerFriendlyName("Stop Emitter (Legacy)")]
    [USequencerEvent("Particle System/Stop Emitter")]
    [USequencerEventHideDuration]
    public class USParticleEmitterStopEvent : USEventBase
    {
        public USParticleEmitterStopEvent()
        {

        }

        public override void FireEvent()
        {
            ParticleSystem particleSystem = AffectedObject.GetComponent<ParticleSystem>();
            // Unity's bool test on a component counts a missing or destroyed one as false, so the
            // event logs and returns instead of calling Stop.
            if (!particleSystem)
            {
                Debug.Log("Attempting to emit particles, but the object has no particleSystem USParticleEmitterStartEvent::FireEvent");		
                return;
            }

            particleSystem.Stop();
        }

        public override void ProcessEvent(float deltaTime) { }
    }
}
