/*
 * Game camera with a follow flag that shakes its local position with DOTween. Shake first stops
 * any running shake so the stored start is the resting spot, and StopShake kills the tween without
 * completing it and puts the camera back there.
 */
using UnityEngine;
using DG.Tweening;

/// <summary>
/// 游戏摄像机：是否跟随英雄，震屏.
/// </summary>
public class CameraController : MonoBehaviour
{
    public bool FollowsPlayer = true;

    private bool _bShaking = false;
    private Vector3 _vecShakeStart;

    public void Shake(float fDuration, float fStrength, int nVibrato, float fRandomness)
    {
        StopShake();
        _bShaking = true;
        _vecShakeStart = transform.localPosition;
        transform.DOShakePosition(fDuration, fStrength, nVibrato, fRandomness);
    }

    // 停止震屏，摄像机回到原位
    public void StopShake()
    {
        if (_bShaking)
        {
            _bShaking = false;
            // Passing false kills the transform's tweens without jumping them to their end values.
            DOTween.Kill(transform, false);
            transform.localPosition = _vecShakeStart;
        }
    }
}
