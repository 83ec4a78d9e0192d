// Stand-in for DOTween's Transform shortcuts: each tween's target is the Transform.
using UnityEngine;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        // axis 0 = x, 1 = y; the start value is read when the tween starts (after its delay)
        private static Tween Axis(Transform tr, bool bScale, int axis, float to, float duration)
        {
            float from = 0f;
            return DOTween.Add(tr, duration, () =>
            {
                Vector3 v = bScale ? tr.localScale : tr.localPosition;
                from = axis == 0 ? v.x : v.y;
            }, t =>
            {
                Vector3 v = bScale ? tr.localScale : tr.localPosition;
                float f = from + (to - from) * DOTween.Ease(t);
                if (axis == 0) v.x = f; else v.y = f;
                if (bScale) tr.localScale = v; else tr.localPosition = v;
            });
        }

        public static Tween DOLocalMoveX(this Transform tr, float to, float duration) { return Axis(tr, false, 0, to, duration); }
        public static Tween DOLocalMoveY(this Transform tr, float to, float duration) { return Axis(tr, false, 1, to, duration); }
        public static Tween DOScaleX(this Transform tr, float to, float duration) { return Axis(tr, true, 0, to, duration); }
        public static Tween DOScaleY(this Transform tr, float to, float duration) { return Axis(tr, true, 1, to, duration); }

        // moves the local position to a new random point in the x/y plane vibrato times a second,
        // within strength (shrinking to 0); each new direction turns by 180 +- randomness degrees;
        // back on the start position at the end
        public static Tween DOShakePosition(this Transform tr, float duration, float strength = 1f, int vibrato = 10, float randomness = 90f)
        {
            Vector3 from = Vector3.zero;
            int nStep = -1;
            float fAngle = UnityEngine.Random.Range(0f, 360f);
            return DOTween.Add(tr, duration, () => from = tr.localPosition, t =>
            {
                int n = (int)(t * duration * vibrato);
                if (t >= 1f)
                    tr.localPosition = from;
                else if (n != nStep)
                {
                    nStep = n;
                    fAngle += 180f + UnityEngine.Random.Range(-randomness, randomness);
                    float r = strength * (1f - t);
                    float rad = fAngle * Mathf.Deg2Rad;
                    tr.localPosition = from + new Vector3(Mathf.Cos(rad) * r, Mathf.Sin(rad) * r, 0f);
                }
            });
        }
    }
}
