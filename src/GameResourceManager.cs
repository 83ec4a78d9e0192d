/*
 * Name-to-asset cache. A lookup of an unknown name returns null, and adding under an existing name
 * replaces the old asset.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 已下载资源的缓存，按名字取.
/// </summary>
public class GameResourceManager
{
    // Key: 资源名; Value: 资源
    private Dictionary<string, Object> _dicAsset = new Dictionary<string, Object>();

    public Object GetAssetBundleObj(string strName)
    {
        Object asset;
        _dicAsset.TryGetValue(strName, out asset);
        return asset;
    }

    public void AddAssetBundle(string strName, Object asset)
    {
        _dicAsset[strName] = asset;
    }
}
