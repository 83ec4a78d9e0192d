/*
 * Keeps one instance per UIWindowID. Opening a window shows the cached instance, or downloads
 * prefab_ui_<id> and parents it under UI Root first. Closing either hides it or destroys it and
 * forgets it.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 界面管理：从 Prefabs/UI/ 下载界面预制，挂到 UI Root 下，用 SetActive 显示和隐藏，或关闭时销毁.
/// </summary>
public class UIWindowManager : ISingleton<UIWindowManager>
{
    // Key: 界面ID; Value: 界面实例
    private Dictionary<UIWindowID, GameObject> _dicWindow = new Dictionary<UIWindowID, GameObject>();

    public void ShowWindow(UIWindowID id, bool bParam1, bool bParam2, bool bParam3, bool bParam4)
    {
        // The bool parameters are ignored, and -1 keeps the panel's current depth.
        OpenWindow(id, -1);
    }

    public void AddShowWindow(UIWindowID id, int nDepth, bool bParam1 = false, bool bParam2 = false)
    {
        OpenWindow(id, nDepth);
    }

    // bDestroy 为真时销毁界面，下次显示时重新从预制加载; 否则只隐藏
    public void CloseWindow(UIWindowID id, bool bDestroy = false, bool bParam2 = false)
    {
        GameObject goWindow = GetWindow(id);
        if (goWindow == null)
        {
            return;
        }
        if (bDestroy)
        {
            // The entry is removed before destroying, so the next open loads the prefab again.
            _dicWindow.Remove(id);
            Object.Destroy(goWindow);
        }
        else
        {
            goWindow.SetActive(false);
        }
    }

    public bool IsActiveWindow(UIWindowID id)
    {
        GameObject goWindow = GetWindow(id);
        return goWindow != null && goWindow.activeSelf;
    }

    // 已销毁的界面按没有处理
    private GameObject GetWindow(UIWindowID id)
    {
        GameObject goWindow;
        _dicWindow.TryGetValue(id, out goWindow);
        // Unity's overloaded comparison turns a destroyed window into a real null here.
        return goWindow != null ? goWindow : null;
    }

    // 层级小于0时不改层级
    private void OpenWindow(UIWindowID id, int nDepth)
    {
        if (GetWindow(id) != null)
        {
            ShowLoadedWindow(id, nDepth);
            return;
        }

        // Example: an id written EN_UIWID_SHOP maps to prefab_ui_shop.
        string strName = "prefab_ui_" + id.ToString().Replace("EN_UIWID_", "").ToLower();
        DownLoadResources.Instance().ResourcesDownload("Prefabs/UI/", strName, delegate (Object asset, DownLoadResult result)
        {
            if (asset == null || result != DownLoadResult.Success)
            {
                // On failure only a log is written and nothing is shown.
                Logger.e("UIWindowManager load failed : " + strName);
                return;
            }

            // 同一界面请求了两次时，后到的直接显示先加载好的
            if (GetWindow(id) == null)
            {
                GameObject goWindow = Object.Instantiate(asset) as GameObject;
                goWindow.name = strName;

                // The root is created when none is found, so windows always have a parent.
                GameObject goRoot = GameObject.Find("UI Root");
                if (goRoot == null)
                {
                    goRoot = new GameObject("UI Root");
                }
                UtilityFunction.SetParentAndReset(goWindow, goRoot);
                _dicWindow[id] = goWindow;
            }
            ShowLoadedWindow(id, nDepth);
        });
    }

    private void ShowLoadedWindow(UIWindowID id, int nDepth)
    {
        // This relies on the entry existing, which OpenWindow guarantees before calling it.
        GameObject goWindow = _dicWindow[id];
        UIPanel panel = goWindow.GetComponent<UIPanel>();
        if (panel != null && nDepth >= 0)
        {
            // Depth is applied only to windows with a UIPanel; a window without one ignores
            // nDepth.
            panel.depth = nDepth;
        }
        goWindow.SetActive(true);
    }
}
