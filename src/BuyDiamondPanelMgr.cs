/// <summary>
/// 购买钻石界面的管理类
/// </summary>
public class BuyDiamondPanelMgr : ISingleton<BuyDiamondPanelMgr>
{
    public void ShowBuyDiamondPanel()
    {
        // Asks UIWindowManager to show the buy-diamond window; the buy-key and buy-power managers
        // make the same call with their own IDs.
        ISingleton<UIWindowManager>.Instance().AddShowWindow(UIWindowID.EN_UIWID_BUYDIAMOND_PANEL, 300, true, true);
    }
}
