/*
 * Caches every ParticleSystem under this object, inactive ones included, and stops or plays them
 * all together. The array is filled the first time either call needs it and kept afterward.
 */
using UnityEngine;

/// <summary>
/// 界面上的粒子特效控制 (开关面板下所有的 ParticleSystem)
/// </summary>
public class UIParticleSystemControl : MonoBehaviour
{
    private ParticleSystem[] _arrParticle = null;

    // 重新收集子节点下的粒子 (子节点变化后调用)
    public void GetUIParticleSystemTypeArray()
    {
        _arrParticle = GetComponentsInChildren<ParticleSystem>(true);
    }

    // 粒子渲染层级: 没有渲染, 不做处理
    public void SetOrder()
    {
    }

    public void CloseAllUIParticle()
    {
        // The lazy fill means the first call captures the children present at that moment.
        if (_arrParticle == null)
            GetUIParticleSystemTypeArray();
        for (int i = 0; i < _arrParticle.Length; i++)
        {
            // Unity's null check skips particle systems destroyed since they were cached.
            if (_arrParticle[i] != null)
                _arrParticle[i].Stop();
        }
    }

    public void OpenAllUIParticle()
    {
        if (_arrParticle == null)
            GetUIParticleSystemTypeArray();
        for (int i = 0; i < _arrParticle.Length; i++)
        {
            if (_arrParticle[i] != null)
                _arrParticle[i].Play();
        }
    }
}
