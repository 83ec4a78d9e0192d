/// <summary>
/// 购买钥匙界面的管理类
/// </summary>
public class BuyKeyPanelMgr : ISingleton<BuyKeyPanelMgr>
{
    public void ShowBuyKeyPanel()
    {
        // This is the same call as the buy-diamond manager's, with the buy-key window's ID.
        ISingleton<UIWindowManager>.Instance().AddShowWindow(UIWindowID.EN_UIWID_BUYKEY_PANEL, 300, true, true);
    }
}
