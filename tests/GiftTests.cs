// The gift panel lists the five packages; buying one goes through the SDK and grants it only when paid.
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class GiftTests : GameTest
{
    UserInfoMgr User { get { return ISingleton<UserInfoMgr>.Instance(); } }

    public GiftTests()
    {
        GameScene.Build();
        ISingleton<SelectHeroConfigMgr>.Instance().LoadResource();
        EngineHost.Frame();
    }

    /// <summary>
    /// Showing the panel needs a frame to load. The items come back in grid order, which later
    /// indexes rely on.
    /// </summary>
    GiftItem[] Open()
    {
        ISingleton<GiftPanelMgr>.Instance().ShowGiftPanel();
        EngineHost.Frame();
        return GameScene.Find<GiftPanel>(UIWindowID.EN_UIWID_GIFT_PANEL).goGrid.GetComponentsInChildren<GiftItem>();
    }

    // The job: five packages listed; the prop package unpaid grants nothing, paid grants five of each prop
    [Fact]
    public void ListsPackagesAndBuysPropPackageOnlyWhenPaid()
    {
        GiftItem[] items = Open();
        Assert.Equal(5, items.Length);
        Assert.Equal(new[] { "首冲礼包", "畅玩礼包", "道具礼包", "角色礼包", "七日大礼包" }, System.Array.ConvertAll(items, i => i.labTitle.text));
        Assert.Equal(new[] { "[b]1 元[-]", "[b]10 元[-]", "[b]5 元[-]", "[b]18 元[-]", "[b]未解锁[-]" }, System.Array.ConvertAll(items, i => i.labBtnBuy.text));
        // Index 2 is the prop package, priced 5.
        GiftItem prop = items[2];

        GameScene.Click(prop.btnBuy);
        EngineHost.Frame();
        // The request is expected to carry price, title, package id 103 and description, joined by
        // commas.
        Assert.Equal(new[] { "OnSDKPay:5,道具礼包,103,通关无压力道具大礼包" }, SDKController.GetSingleton().payRequests.ToArray());
        // Without a paid mark the payment fails quietly: nothing is granted, no GetPanel opens,
        // and the gift panel stays open.
        Assert.Equal(0, User.GetPropInfo(1).nNum);
        Assert.Equal(0, User.nRechargeTotal);
        Assert.Null(GameScene.Find<GetPanel>(UIWindowID.EN_UIWID_GET_PANEL));
        Assert.True(ISingleton<UIWindowManager>.Instance().IsActiveWindow(UIWindowID.EN_UIWID_GIFT_PANEL));

        // Only the next payment is reported as paid.
        SDKController.GetSingleton().MarkNextPaymentPaid();
        GameScene.Click(prop.btnBuy);
        // The button disables, its label changes, the recharge total grows by the price, and the
        // panel closes in the same click. The props and the GetPanel arrive only after a frame.
        Assert.False(prop.btnBuy.isEnabled);
        Assert.Equal("[b]已购买[-]", prop.labBtnBuy.text);
        Assert.Equal(5, User.nRechargeTotal);
        Assert.False(ISingleton<UIWindowManager>.Instance().IsActiveWindow(UIWindowID.EN_UIWID_GIFT_PANEL));
        EngineHost.Frame();
        // Props 1 to 4 each get 5.
        for (int i = 1; i <= 4; i++)
            Assert.Equal(5, User.GetPropInfo(i).nNum);
        Assert.True(ISingleton<UIWindowManager>.Instance().IsActiveWindow(UIWindowID.EN_UIWID_GET_PANEL));
    }

    // Contents and sign-limit marks; the seven-day package opens once login day 7 is got, and stays bought
    [Fact]
    public void ContentsAndSevenDayPackage()
    {
        GiftItem[] items = Open();
        Assert.Equal("prop_1 5 prop_4 5 hero_1012", GameScene.Texts(items[0].goGrid));
        Assert.Equal("∞", GameScene.Texts(items[1].goGrid));
        Assert.Equal("hero_1004 hero_1007 hero_1008 hero_1006", GameScene.Texts(items[3].goGrid));
        // Only the prop package and the seven-day package lack the sign-limit mark.
        Assert.Equal(new[] { true, true, false, true, false }, System.Array.ConvertAll(items, i => i.goSignLimit.activeSelf));
        Assert.False(items[4].btnBuy.isEnabled);

        // Items are built on open, so the panel is closed and reopened to see day 7 take effect.
        User.SetSignIn(7);
        ISingleton<UIWindowManager>.Instance().CloseWindow(UIWindowID.EN_UIWID_GIFT_PANEL);
        items = Open();
        // The seven-day package holds 50 diamonds and 5 of prop 3.
        Assert.Equal("50 prop_3 5", GameScene.Texts(items[4].goGrid));
        Assert.Equal("[b]免费领取[-]", items[4].labBtnBuy.text);
        Assert.True(items[4].btnBuy.isEnabled);

        // Even the free seven-day package goes through the payment path and needs the paid mark.
        SDKController.GetSingleton().MarkNextPaymentPaid();
        GameScene.Click(items[4].btnBuy);
        EngineHost.Frame();
        Assert.Equal(50, User.Diamond);
        Assert.Equal(5, User.GetPropInfo(3).nNum);
        // Reopening shows that the bought state persists.
        items = Open();
        Assert.Equal("[b]已购买[-]", items[4].labBtnBuy.text);
        Assert.False(items[4].btnBuy.isEnabled);
    }

    // The play package grants the infinite-power reward and one power
    [Fact]
    public void PlayPackageGrantsInfinitePower()
    {
        GiftItem[] items = Open();
        SDKController.GetSingleton().MarkNextPaymentPaid();
        GameScene.Click(items[1].btnBuy);
        EngineHost.Frame();
        Assert.Equal(1, User.bIsBuyPowerReward);
        // 11 = the starting 10 power plus the one granted, and the recharge total grows by the
        // package price of 10.
        Assert.Equal(11, User.Power);
        Assert.Equal(10, User.nRechargeTotal);
        // Package 2 is marked as already got, which is how the panel knows it is bought.
        Assert.Equal(AchievementGetType.kAlreadyGet, User.GetPackageIDState(2));
    }
}
