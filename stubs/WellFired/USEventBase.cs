// Stand-in for uSequencer's USEventBase: an event on a USSequencer's timeline (a component under it).
using UnityEngine;

namespace WellFired
{
    public abstract class USEventBase : MonoBehaviour
    {
        [SerializeField] private float fireTime;
        [SerializeField] private float duration;
        [SerializeField] private GameObject affectedObject;
        internal bool bFired;
        internal bool bEnded;

        public float FireTime { get { return fireTime; } set { fireTime = value; } }
        public float Duration { get { return duration; } set { duration = value; } }
        public GameObject AffectedObject { get { return affectedObject; } set { affectedObject = value; } }

        // the nearest USSequencer on this object or above it
        public USSequencer Sequence
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    USSequencer sequence = t.GetComponent<USSequencer>();
                    if (sequence != null)
                        return sequence;
                }
                return null;
            }
        }

        public abstract void FireEvent();
        // deltaTime: the timeline time that passed inside this event since the last call
        public abstract void ProcessEvent(float deltaTime);
        public virtual void EndEvent() { }
        public virtual void StopEvent() { }
    }
}
