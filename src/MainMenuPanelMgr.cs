/// <summary>
/// 主菜单UI管理.
/// </summary>
public class MainMenuPanelMgr : ISingleton<MainMenuPanelMgr>
{
    /// <summary>
    /// MainMenuPanel reads this flag to fade the menu in after the book animation, and clears it
    /// once that fade ends.
    /// </summary>
    public bool bAlpha = false;

    public void ShowMainMenuPanel()
    {
        ISingleton<UIWindowManager>.Instance().AddShowWindow(UIWindowID.EN_UIWID_MAINMENU_PANEL, 100);
    }

    public void ShowMainMenuPanelWithAlpha()
    {
        bAlpha = true;
        ISingleton<UIWindowManager>.Instance().AddShowWindow(UIWindowID.EN_UIWID_MAINMENU_PANEL, 100);
    }
}
