// The game's start, run through the example's scene.
using UnityEngine;
using Xunit;

/// <summary>
/// Builds the scene, adds the start logic and runs half a second. It then checks the main menu's
/// first state, that the login reward window is active and that hero selection config has loaded.
/// Finally it checks that playing the book intro raises the menu to full opacity without any
/// exception being logged.
/// </summary>
public class StartTests : GameTest
{
    [Fact]
    public void StartShowsMenuAndLoginReward()
    {
        GameScene.Build();
        GameScene.AddStart();
        EngineHost.Run(0.5f);
        MainMenuPanel menu = GameScene.Find<MainMenuPanel>(UIWindowID.EN_UIWID_MAINMENU_PANEL);
        Assert.True(menu.gameObject.activeInHierarchy);
        // The menu is active but transparent until the book intro has played.
        Assert.Equal(0f, menu.widget.alpha);
        // Diamond, power and star labels joined with spaces: 0 diamonds, 10 of 10 power, 0 stars.
        Assert.Equal("[b]0[-] [b]10/10[-] [b]0[-]", menu.labDiamondNum.text + " " + menu.labPowerNum.text + " " + menu.labStarNum.text);
        Assert.Equal("main_tab_adventure_select_en", menu.imgAdvantureSelect.spriteName);
        Assert.True(ISingleton<UIWindowManager>.Instance().IsActiveWindow(UIWindowID.EN_UIWID_LOGINREWARD_PANEL));
        Assert.NotEmpty(ISingleton<SelectHeroConfigMgr>.Instance().GetSelectHeroConfigList());
        GameScene.PlayBookIntro();
        Assert.Equal(1f, menu.widget.alpha);
        Assert.DoesNotContain(EngineHost.Logs, s => s.StartsWith("Exception"));
    }
}
