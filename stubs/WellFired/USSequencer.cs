// Stand-in for uSequencer's USSequencer: plays the USEventBase components under it on a timeline.
using System.Linq;
using UnityEngine;

namespace WellFired
{
    public class USSequencer : MonoBehaviour
    {
        [SerializeField] private float duration = -1f;
        private int _nStops;

        public float RunningTime { get; private set; }
        public bool IsPlaying { get; private set; }
        public bool IsPaused { get; private set; }
        public System.Action<USSequencer> PlaybackFinished;

        // when not set: the end of its last event
        public float Duration
        {
            get { return duration >= 0f ? duration : Events().Select(e => e.FireTime + e.Duration).DefaultIfEmpty(0f).Max(); }
            set { duration = value; }
        }

        private USEventBase[] Events()
        {
            return GetComponentsInChildren<USEventBase>().OrderBy(e => e.FireTime).ToArray();
        }

        public void Play()
        {
            IsPlaying = true;
            IsPaused = false;
        }

        public void Pause()
        {
            IsPlaying = false;
            IsPaused = true;
        }

        // running events get StopEvent; the timeline goes back to 0
        public void Stop()
        {
            _nStops++;
            foreach (USEventBase e in Events())
            {
                if (e.bFired && !e.bEnded)
                    e.StopEvent();
                e.bFired = false;
                e.bEnded = false;
            }
            RunningTime = 0f;
            IsPlaying = false;
            IsPaused = false;
        }

        // moves the playhead only; the next UpdateSequencer evaluates the timeline there
        public void SkipTimelineTo(float time)
        {
            RunningTime = time;
        }

        // advances the timeline: fires events whose time has come, processes the running ones
        // with the part of deltaTime inside them, ends those past their duration
        public void UpdateSequencer(float deltaTime)
        {
            float fPrev = RunningTime;
            RunningTime += deltaTime;
            int nStops = _nStops;
            foreach (USEventBase e in Events())
            {
                if (e.bEnded || RunningTime < e.FireTime)
                    continue;
                if (!e.bFired)
                {
                    e.bFired = true;
                    e.FireEvent();
                    if (nStops != _nStops)
                        return;
                }
                float fEnd = e.FireTime + e.Duration;
                e.ProcessEvent(Mathf.Max(0f, Mathf.Min(RunningTime, fEnd) - Mathf.Max(fPrev, e.FireTime)));
                if (nStops != _nStops)
                    return;
                if (RunningTime >= fEnd)
                {
                    e.bEnded = true;
                    e.EndEvent();
                    if (nStops != _nStops)
                        return;
                }
            }
            if (IsPlaying && RunningTime >= Duration)
            {
                IsPlaying = false;
                if (PlaybackFinished != null)
                    PlaybackFinished(this);
            }
        }

        void Update()
        {
            if (IsPlaying)
                UpdateSequencer(Time.deltaTime);
        }
    }
}
