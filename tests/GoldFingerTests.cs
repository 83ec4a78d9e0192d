// The cheat (gold finger) panel sets values, opens heroes and levels, resets the user data and closes.
using UnityEngine;
using Xunit;

public class GoldFingerTests : GameTest
{
    UserInfoMgr User { get { return ISingleton<UserInfoMgr>.Instance(); } }
    GoldFingerPanel _panel;

    public GoldFingerTests()
    {
        GameScene.Build();
        ISingleton<SelectHeroConfigMgr>.Instance().LoadResource();
        ISingleton<UIWindowManager>.Instance().AddShowWindow(UIWindowID.EN_UIWID_GOLDFINGER_PANEL, 400);
        EngineHost.Frame();
        _panel = GameScene.Find<GoldFingerPanel>(UIWindowID.EN_UIWID_GOLDFINGER_PANEL);
    }

    // The job: OK sets the non-empty inputs; open all heroes owns the table; reset brings back the first values
    [Fact]
    public void OkOpenHeroesAndReset()
    {
        _panel.inputDiamond.value = "120";
        _panel.inputPower.value = "";
        _panel.inputKey.value = "7";
        _panel.inputStar.value = "3";
        GameScene.Click(_panel.btnOK);
        Assert.Equal(120, User.Diamond);
        Assert.Equal(10, User.Power);
        Assert.Equal(7, User.Key);
        Assert.Equal(3, User.Star);

        GameScene.Click(_panel.btnOpenHero);
        foreach (int nHeroID in new[] { 1001, 1002, 1003, 1004, 1005, 1006, 1007, 1008, 1012 })
            Assert.True(User.GetHeroOwnInfo(nHeroID).bGet);

        User.GetPropInfo(2).nNum = 4;
        User.SetPackageIDState(1, AchievementGetType.kAlreadyGet);
        GameScene.Click(_panel.btnReset);
        Assert.Equal(0, User.Diamond);
        Assert.Equal(10, User.Power);
        Assert.Equal(0, User.Key);
        Assert.Equal(0, User.Star);
        Assert.True(User.GetHeroOwnInfo(1001).bGet);
        Assert.False(User.GetHeroOwnInfo(1004).bGet);
        Assert.Equal(0, User.GetPropInfo(2).nNum);
        Assert.Equal(AchievementGetType.kCanGet, User.GetPackageIDState(1));
        Assert.Equal(AchievementGetType.kNoGet, User.GetPackageIDState(5));
    }

    // Open all levels opens every level id of the level data; reset closes them again; close hides the panel
    [Fact]
    public void OpenAllLevelsAndClose()
    {
        Assert.False(User.IsLevelOpen(2003));
        GameScene.Click(_panel.btnOpenLevel);
        foreach (int nLevelID in new[] { 1001, 1002, 1003, 2001, 2002, 2003 })
            Assert.True(User.IsLevelOpen(nLevelID));

        GameScene.Click(_panel.btnReset);
        Assert.True(User.IsLevelOpen(1001));
        Assert.False(User.IsLevelOpen(1002));

        GameScene.Click(_panel.btnClose);
        Assert.False(ISingleton<UIWindowManager>.Instance().IsActiveWindow(UIWindowID.EN_UIWID_GOLDFINGER_PANEL));
    }
}
