/// <summary>
/// 购买体力界面的管理类
/// </summary>
public class BuyPowerPanelMgr : ISingleton<BuyPowerPanelMgr>
{
    public void ShowBuyPowerPanel()
    {
        // This is the same call as the buy-diamond manager's, with the buy-power window's ID.
        ISingleton<UIWindowManager>.Instance().AddShowWindow(UIWindowID.EN_UIWID_BUYPOWER_PANEL, 300, true, true);
    }
}
