/*
 * Loads a Resources asset by path plus name on a hidden runner's coroutine and calls back one
 * frame later. The result is Success when the asset loaded and Failure when Resources.Load
 * returned null. The runner object is created on first use and again after it is destroyed.
 */
using System.Collections;
using UnityEngine;

public enum DownLoadResult
{
    Success,
    Failure,
}

/// <summary>
/// 资源下载：Resources.Load(path + name)，结果在下一帧回调，同下载一样.
/// </summary>
public class DownLoadResources : ISingleton<DownLoadResources>
{
    // 跑协程的隐藏对象，被销毁后重新创建
    private class DownLoadRunner : MonoBehaviour
    {
    }

    private DownLoadRunner _runner;

    public void ResourcesDownload(string strPath, string strName, System.Action<Object, DownLoadResult> callback)
    {
        if (_runner == null)
        {
            _runner = new GameObject("DownLoadResources").AddComponent<DownLoadRunner>();
        }
        _runner.StartCoroutine(DownLoad(strPath + strName, callback));
    }

    private IEnumerator DownLoad(string strAssetPath, System.Action<Object, DownLoadResult> callback)
    {
        // Waiting one frame means the callback never runs inside ResourcesDownload itself.
        yield return null;

        Object asset = Resources.Load(strAssetPath);
        callback(asset, asset != null ? DownLoadResult.Success : DownLoadResult.Failure);
    }
}
