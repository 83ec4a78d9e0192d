// The eight-day login reward list and claiming a day.
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class LoginRewardTests : GameTest
{
    static UserInfoMgr User => ISingleton<UserInfoMgr>.Instance();

    static LoginRewardPanel Open()
    {
        // The login reward window is shown at depth 500. Running 0.1 s lets it load and fill its
        // grid.
        ISingleton<UIWindowManager>.Instance().AddShowWindow(UIWindowID.EN_UIWID_LOGINREWARD_PANEL, 500, true);
        EngineHost.Run(0.1f);
        return GameScene.Find<LoginRewardPanel>(UIWindowID.EN_UIWID_LOGINREWARD_PANEL);
    }

    static LoginRewardItem[] Items(LoginRewardPanel panel)
    {
        return panel.goGrid.GetComponentsInChildren<LoginRewardItem>();
    }

    [Fact]
    public void FirstDayClaimedThroughGetPanel()
    {
        GameScene.Build();
        LoginRewardItem[] items = Items(Open());
        Assert.Equal(8, items.Length);
        // A row's text is the day label, its rewards (day 1: 10 diamonds and one of prop 1) and
        // the button label.
        Assert.Equal("[b]第1天[-] 10 prop_1 1 [b]领取[-]", GameScene.Texts(items[0].gameObject));
        Assert.Equal("[b]第8天[-] prop_1 1 prop_2 1 [b]未领取[-]", GameScene.Texts(items[7].gameObject));
        // On a fresh user only day 1 can be claimed.
        Assert.Equal(new[] { true, false, false, false, false, false, false, false }, items.Select(i => i.btnGet.isEnabled));

        GameScene.Click(items[0].btnGet);
        EngineHost.Run(0.1f);
        GetPanel get = GameScene.Find<GetPanel>(UIWindowID.EN_UIWID_GET_PANEL);
        Assert.True(get.gameObject.activeSelf);
        // The GetPanel shows the day's two gains as x10 and x1.
        Assert.Equal("x10 x1", GameScene.Texts(get.goTable));
        Assert.Equal(10, User.Diamond);
        Assert.Equal(1, User.GetPropInfo(1).nNum);
        Assert.Contains("GainDiamondDataEye:签到奖励,10,0", SDKController.GetSingleton().analyticsEvents);
        Assert.Contains("CustomEventStatDE:ClickLoginReward,", SDKController.GetSingleton().analyticsEvents);

        // The panel is looked up again and its items re-read because claiming rebuilds the list.
        LoginRewardPanel panel = GameScene.Find<LoginRewardPanel>(UIWindowID.EN_UIWID_LOGINREWARD_PANEL);
        items = Items(panel);
        Assert.Equal(8, items.Length);
        Assert.Equal("[b]已领取[-]", items[0].labBtnGet.text);
        // One claim a day, so after claiming every button is disabled.
        Assert.All(items, i => Assert.False(i.btnGet.isEnabled));
        Assert.Equal(LoginRewardGetType.kGot, User.GetSignIn(1));
        Assert.False(User.CanSignIn());
    }

    [Fact]
    public void NextDayOnALaterDateOneADay()
    {
        GameScene.Build();
        LoginRewardPanel panel = Open();
        GameScene.Click(Items(panel)[0].btnGet);
        EngineHost.Run(0.1f);
        GameScene.Click(GameScene.Find<GetPanel>(UIWindowID.EN_UIWID_GET_PANEL).btnClose);
        GameScene.Click(panel.btnClose);
        Assert.False(User.CanSignIn());
        // Moving the last sign-in three days back opens sign-in again. The next day is still 2,
        // not 4: missed days are not counted.
        User.dtLastSignIn = DateTime.Now.AddDays(-3);
        Assert.True(User.CanSignIn());
        Assert.Equal(LoginRewardGetType.kCanGet, User.GetSignIn(2));
        Assert.Equal(LoginRewardGetType.kNotGet, User.GetSignIn(3));

        LoginRewardItem[] items = Items(Open());
        Assert.True(items[1].btnGet.isEnabled && !items[0].btnGet.isEnabled && !items[2].btnGet.isEnabled);
        GameScene.Click(items[1].btnGet);
        // The gains are read right after the click, before any frame. Day 2 gives hero 1005 first,
        // then diamonds.
        GetInfo[] gains = ISingleton<GetPanelMgr>.Instance().getInfoList.ToArray();
        Assert.Equal(GetPropType.kHero, gains[0].eType);
        Assert.Equal("1005", gains[0].strParam);
        Assert.Equal(GetPropType.kDiamond, gains[1].eType);
        Assert.Equal(2, gains.Length);
        EngineHost.Run(0.1f);
        Assert.Equal("battle_hero_1005 x10", GameScene.Texts(GameScene.Find<GetPanel>(UIWindowID.EN_UIWID_GET_PANEL).goTable));
        Assert.Equal(LoginRewardGetType.kGot, User.GetSignIn(2));

        // For each later day, moving the last sign-in one day back makes that day claimable, and
        // it is then marked got directly.
        for (int nDay = 3; nDay <= 8; nDay++)
        {
            User.dtLastSignIn = DateTime.Now.AddDays(-1);
            Assert.Equal(LoginRewardGetType.kCanGet, User.GetSignIn(nDay));
            User.SetSignIn(nDay);
        }
        // After day 8 there is nothing left to sign even a day later.
        User.dtLastSignIn = DateTime.Now.AddDays(-1);
        Assert.False(User.CanSignIn());
    }
}
