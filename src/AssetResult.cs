using UnityEngine;

/// <summary>
/// AssetBundle 下载结果.
/// </summary>
public class AssetResult
{
    public AssetBundle AssetBundleObj;
    public string strName;
}
