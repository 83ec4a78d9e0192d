// Stand-in for DOTween: tweens advance on the engine's frames (EngineHost.Updating); To, Kill, Transform shortcuts.
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public class Tween
    {
        internal object target;
        internal float duration;
        internal float delay;
        internal float time;
        internal bool started;
        internal System.Action onStart;
        internal System.Action<float> onUpdate;
        internal System.Action onComplete;

        public Tween SetDelay(float fDelay) { delay = fDelay; return this; }
        public Tween OnComplete(System.Action callback) { onComplete = callback; return this; }

        // returns true when done
        internal bool Step(float dt)
        {
            time += dt;
            if (time < delay)
                return false;
            if (!started)
            {
                started = true;
                if (onStart != null)
                    onStart();
            }
            float t = duration > 0f ? Mathf.Min((time - delay) / duration, 1f) : 1f;
            onUpdate(t);
            return t >= 1f;
        }

        internal void Complete()
        {
            if (onComplete != null)
                onComplete();
        }
    }

    public static class DOTween
    {
        private static readonly List<Tween> _tweens = new List<Tween>();

        static DOTween()
        {
            EngineHost.Updating += Update;
            EngineHost.Cleared += _tweens.Clear;
        }

        // onUpdate gets the linear progress 0..1; onStart runs when the delay is over
        internal static Tween Add(object target, float duration, System.Action onStart, System.Action<float> onUpdate)
        {
            Tween tween = new Tween { target = target, duration = duration, onStart = onStart, onUpdate = onUpdate };
            _tweens.Add(tween);
            return tween;
        }

        // DOTween's default ease (out quad)
        internal static float Ease(float t) { return 1f - (1f - t) * (1f - t); }

        public static Tween To(System.Action<float> setter, float from, float to, float duration)
        {
            return Add(null, duration, null, t => setter(from + (to - from) * Ease(t)));
        }

        public static int Kill(object target, bool complete = false)
        {
            int n = 0;
            foreach (Tween tween in _tweens.ToArray())
            {
                if (!Same(tween.target, target) || !_tweens.Remove(tween))
                    continue;
                n++;
                if (complete)
                {
                    if (!tween.started && tween.onStart != null)
                        tween.onStart();
                    tween.onUpdate(1f);
                    tween.Complete();
                }
            }
            return n;
        }

        /// <summary>
        /// Targets sharing a GameObject match here, so Kill on a Transform also kills tweens on
        /// that GameObject and its other components; DOTween itself matches a tween only by its own
        /// target or id.
        /// </summary>
        private static bool Same(object a, object b)
        {
            if (a == null || b == null)
                return false;
            if (a == b)
                return true;
            GameObject ga = ObjectOf(a);
            return (object)ga != null && (object)ga == ObjectOf(b);
        }

        private static GameObject ObjectOf(object o)
        {
            Component c = o as Component;
            return (object)c != null ? c.gameObject : o as GameObject;
        }

        private static void Update(float dt)
        {
            foreach (Tween tween in _tweens.ToArray())
            {
                if (!_tweens.Contains(tween))
                    continue;
                // a tween on a destroyed object is dropped
                Object obj = tween.target as Object;
                if ((object)obj != null && obj == null)
                    _tweens.Remove(tween);
                else if (tween.Step(dt) && _tweens.Remove(tween))
                    tween.Complete();
            }
        }
    }
}
