/*
 * Stores which gift package to show and where the window was opened from, then asks the window
 * manager to show the gift window. GiftType values double as saved package-state ids and as the
 * goods-id offset used for payment.
 */
using UnityEngine;
/// <summary>
/// 礼包界面的管理类
/// </summary>
public class GiftPanelMgr : ISingleton<GiftPanelMgr>
{
    /// <summary>
    /// 礼包类型
    /// </summary>
    public enum GiftType
    {
        /// <summary>
        /// Values start at 1 and are passed as ints to the package-state calls, so changing a value
        /// changes which saved state it reads.
        /// </summary>
        kFirstPunchPackage = 1,//首冲礼包
        kPlayPackage = 2,//畅玩礼包
        kPropPackage = 3,//道具礼包
        kHeroPackage = 4,//角色礼包
        kSevenDaysPackage  = 5,//七天礼包
    }
    public enum GiftPanelOpenType
    {
        kOtherPanel = 0,    //其他界面
        kFromResultPanel,   //来自结算界面
        kFromHeroBuyPanel,  //来自英雄购买界面
        kFromMainPanel      //来自主界面
    }
    /// <summary>
    /// Shared state written by ShowGiftPanel for other code to read. It keeps its old value until
    /// the next call with arguments.
    /// </summary>
    public GiftType currGiftType = GiftType.kSevenDaysPackage;
    public GiftPanelOpenType currOpenType = GiftPanelOpenType.kOtherPanel;
    public ShopHeroItemInfo heroInfo = null;
    public void ShowGiftPanel(GiftType giftType,GiftPanelOpenType openType = GiftPanelOpenType.kOtherPanel, ShopHeroItemInfo info = null)
    {
        currGiftType = giftType;
        currOpenType = openType;
        // A null info leaves the previously stored heroInfo in place.
        if (info != null)
        {
            heroInfo = info;
        }
        ISingleton<UIWindowManager>.Instance().AddShowWindow(UIWindowID.EN_UIWID_GIFT_PANEL, 300, true, true);
    }
    /// <summary>
    /// 打开一元礼包界面
    /// </summary>
    public void ShowGiftPanel()
    {
        // This overload opens the window without changing currGiftType, currOpenType or heroInfo.
        ISingleton<UIWindowManager>.Instance().AddShowWindow(UIWindowID.EN_UIWID_GIFT_PANEL, 300, true, true);

    }
}
