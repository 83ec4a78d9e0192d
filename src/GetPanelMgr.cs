/*
 * Holds the reward list and optional completion callback for the reward window, and asks the
 * window manager to show that window. GetPanel reads both fields when it is enabled and clears the
 * callback after running it.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// One reward entry. eType picks the handling in GetPanel.CreateItem and nNum is the amount.
/// strParam holds a hero id for fragments and heroes, or "characterId,order" for albums.
/// </summary>
public class GetInfo
{
    public GetPropType eType;
    public int nNum = 0;
    public string strParam = string.Empty;
}
/// <summary>
/// 获得奖励的管理，
/// 用户获得奖励后，显示获得界面
/// </summary>
public class GetPanelMgr : ISingleton<GetPanelMgr>
{
    /// <summary>
    /// Both fields are set before AddShowWindow, because GetPanel reads them as soon as it is
    /// enabled. Each call replaces any list or callback that is still stored.
    /// </summary>
    public void ShowGetPanel(List<GetInfo> list, System.Action _callback = null)
    {
        getInfoList = list;
        callback = _callback;

        ISingleton<UIWindowManager>.Instance().AddShowWindow(UIWindowID.EN_UIWID_GET_PANEL, 200, true, true);
    }

    /// <summary>
    /// Run and then cleared by GetPanel when the window is closed by either button. When null,
    /// closing does nothing extra.
    /// </summary>
    public System.Action callback = null;
    public List<GetInfo> getInfoList = new List<GetInfo>();
}
