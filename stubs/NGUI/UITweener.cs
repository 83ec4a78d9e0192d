// Stand-in for NGUI's UITweener and TweenPosition/TweenScale/TweenRotation: component tweens run each Update.
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
    public enum Method { Linear, EaseIn, EaseOut, EaseInOut }
    public enum Style { Once, Loop, PingPong }

    public Method method = Method.Linear;
    public Style style = Style.Once;
    public float duration = 1f;
    public float delay;
    public bool ignoreTimeScale = true;
    public float tweenFactor;
    private float _fTime;

    void Update()
    {
        _fTime += ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
        if (_fTime < delay)
            return;
        float t = duration > 0f ? (_fTime - delay) / duration : 1f;
        if (style == Style.Once)
            t = Mathf.Min(t, 1f);
        else if (style == Style.Loop)
            t = t % 1f;
        else
        {
            t = t % 2f;
            if (t > 1f)
                t = 2f - t;
        }
        tweenFactor = t;
        float f = t;
        // Eases here are quadratic and smoothstep; NGUI's EaseIn, EaseOut and EaseInOut use
        // sine-based curves, so in-between values differ.
        if (method == Method.EaseIn)
            f = t * t;
        else if (method == Method.EaseOut)
            f = 1f - (1f - t) * (1f - t);
        else if (method == Method.EaseInOut)
            f = t * t * (3f - 2f * t);
        OnUpdate(f);
        if (style == Style.Once && t >= 1f)
            enabled = false;
    }

    protected abstract void OnUpdate(float f);
}

public class TweenPosition : UITweener
{
    public Vector3 from;
    public Vector3 to;
    protected override void OnUpdate(float f) { transform.localPosition = Vector3.Lerp(from, to, f); }
}

public class TweenScale : UITweener
{
    public Vector3 from = Vector3.one;
    public Vector3 to = Vector3.one;
    protected override void OnUpdate(float f) { transform.localScale = Vector3.Lerp(from, to, f); }
}

public class TweenRotation : UITweener
{
    public Vector3 from;
    public Vector3 to;
    protected override void OnUpdate(float f) { transform.localRotation = Quaternion.Euler(Vector3.Lerp(from, to, f)); }
}
