// The main menu, its windows, red points, power countdown and book intro.
using UnityEngine;
using Xunit;

public class MainMenuTests : GameTest
{
    static UserInfoMgr User => ISingleton<UserInfoMgr>.Instance();
    static UIWindowManager Windows => ISingleton<UIWindowManager>.Instance();
    static bool Open(UIWindowID id) => Windows.IsActiveWindow(id);
    static bool On(Component c) => c.gameObject.activeSelf;

    /// <summary>
    /// Builds the scene and shows the menu, either fading in or at once. Running 0.1 s lets it load
    /// before it is looked up.
    /// </summary>
    static MainMenuPanel ShowMenu(bool bAlpha)
    {
        GameScene.Build();
        MainMenuPanelMgr mgr = ISingleton<MainMenuPanelMgr>.Instance();
        if (bAlpha)
            mgr.ShowMainMenuPanelWithAlpha();
        else
            mgr.ShowMainMenuPanel();
        EngineHost.Run(0.1f);
        return GameScene.Find<MainMenuPanel>(UIWindowID.EN_UIWID_MAINMENU_PANEL);
    }

    [Fact]
    public void MenuShowsDataFollowsChangesOpensTabsAndFadesIn()
    {
        MainMenuPanel menu = ShowMenu(true);
        Assert.Equal("main_tab_shop_normal_en", menu.imgShopNormal.spriteName);
        Assert.Equal("[b]0[-] [b]10/10[-] [b]0[-]", menu.labDiamondNum.text + " " + menu.labPowerNum.text + " " + menu.labStarNum.text);
        // At full power the countdown is hidden. Shown with alpha, the widget starts at 0 and
        // waits for the book intro.
        Assert.False(On(menu.labPowerCountDown));
        Assert.Equal(0f, menu.widget.alpha);

        // The labels follow user data as soon as it changes, with no refresh call.
        User.Diamond = 25;
        Assert.Equal("[b]25[-]", menu.labDiamondNum.text);
        User.Power = 9;
        Assert.Equal("[b]9/10[-]", menu.labPowerNum.text);
        Assert.True(On(menu.labPowerCountDown));
        // Dropping below the power limit starts the recovery countdown at 05:00.
        Assert.Equal("05:00", menu.labPowerCountDown.text);

        // Selecting a tab through OnSelect opens its window and swaps its normal and selected
        // sprites. The adventure tab goes back to normal.
        menu.togShop.SendMessage("OnSelect", true);
        EngineHost.Frame();
        Assert.True(Open(UIWindowID.EN_UIWID_SHOP_PANEL));
        Assert.True(On(menu.imgShopSelect) && !On(menu.imgShopNormal));
        Assert.True(On(menu.imgAdvantureNormal) && !On(menu.imgAdvantureSelect));

        // The book intro finishes the fade to alpha 1, plays the particles and clears bAlpha.
        GameScene.PlayBookIntro();
        Assert.Equal(1f, menu.widget.alpha);
        Assert.True(menu.GetComponentInChildren<ParticleSystem>().isPlaying);
        Assert.False(ISingleton<MainMenuPanelMgr>.Instance().bAlpha);

        // Once closed, the menu no longer follows data, so the label keeps 25.
        Windows.CloseWindow(UIWindowID.EN_UIWID_MAINMENU_PANEL);
        User.Diamond = 40;
        Assert.Equal("[b]25[-]", menu.labDiamondNum.text);
    }

    [Fact]
    public void PowerRecoversOnePerIntervalUntilLimit()
    {
        MainMenuPanel menu = ShowMenu(false);
        Assert.Equal(1f, menu.widget.alpha);
        User.Power = 8;
        // Time advances in 0.25 s steps. One interval plus 0.5 s adds one point, and half a second
        // into the next interval the label reads 04:59, one below the 05:00 shown at its start.
        EngineHost.Run(UserInfoMgr.POWER_RECOVER_SECONDS + 0.5f, 0.25f);
        Assert.Equal(9, User.Power);
        Assert.True(On(menu.labPowerCountDown));
        Assert.Equal("04:59", menu.labPowerCountDown.text);
        EngineHost.Run(UserInfoMgr.POWER_RECOVER_SECONDS, 0.25f);
        Assert.Equal(10, User.Power);
        // At the limit the power countdown is removed from TimesMgr and its label hidden.
        Assert.Null(TimesMgr.Instance().GetInfo(CountDownType.kPower));
        Assert.False(On(menu.labPowerCountDown));
        Assert.Equal("[b]10/10[-]", menu.labPowerNum.text);
    }

    [Fact]
    public void RedPointsFollowAchievementsAndAlbum()
    {
        MainMenuPanel menu = ShowMenu(false);
        GameObject ach = menu.goAchievementRedPoint, alb = menu.goAlbumRedPoint;
        Assert.False(ach.activeSelf || alb.activeSelf || menu.goShopRedPoint.activeSelf);
        User.SetAchievementState(3, AchievementGetType.kCanGet);
        Assert.True(ach.activeSelf);
        User.SetAchievementState(3, AchievementGetType.kAlreadyGet);
        // Once the achievement is already got, setting it back to can-get does not bring the red
        // point back.
        User.SetAchievementState(3, AchievementGetType.kCanGet);
        Assert.False(ach.activeSelf);
        // The album red point shows only when both flags are true.
        User.SetAlbumState(1, 2, false, true);
        Assert.False(alb.activeSelf);
        User.SetAlbumState(1, 2, true, true);
        Assert.True(alb.activeSelf);
        User.SetAlbumState(1, 2, true, false);
        Assert.False(alb.activeSelf);
    }

    [Fact]
    public void ButtonsAndGuideAndBack()
    {
        MainMenuPanel menu = ShowMenu(false);
        int nNext = -1;
        Messenger.AddListener<int>(n => nNext = n, UIEventType.EN_UI_NEWBIEGUIDEUI_NEXT);
        // The guide's next event fires only while the guide panel is shown. With Index 4 it sends
        // 5.
        menu.togSelectHero.SendMessage("OnSelect", true);
        Assert.Equal(-1, nNext);
        Windows.ShowWindow(UIWindowID.EN_UIWID_NEWBIEGUIDEUI_PANEL, true, false, true, true);
        EngineHost.Frame();
        ISingleton<NewbieGuideUIPanelMgr>.Instance().Index = 4;
        menu.togSelectHero.SendMessage("OnSelect", true);
        Assert.Equal(5, nNext);

        GameScene.Click(menu.btnAddDiamond);
        GameScene.Click(menu.btnAddPower);
        GameScene.Click(menu.btnGift);
        EngineHost.Frame();
        // All four windows stay open together.
        Assert.True(Open(UIWindowID.EN_UIWID_SELECTHERO_PANEL) && Open(UIWindowID.EN_UIWID_BUYDIAMOND_PANEL)
            && Open(UIWindowID.EN_UIWID_BUYPOWER_PANEL) && Open(UIWindowID.EN_UIWID_GIFT_PANEL));

        // The first back returns to the level tab and its window. A second back from there
        // requests quit.
        GameScene.Click(menu.btnBack);
        EngineHost.Frame();
        Assert.True(menu.togSelectLevel.value && !menu.togSelectHero.value);
        Assert.True(On(menu.imgAdvantureSelect) && On(menu.imgSelectHeroNormal));
        Assert.True(Open(UIWindowID.EN_UIWID_SELECTLEVEL_PANEL));
        Assert.False(EngineHost.QuitRequested);
        GameScene.Click(menu.btnBack);
        Assert.True(EngineHost.QuitRequested);
    }

    [Fact]
    public void WindowsLoadOnceUnderRootWithDepth()
    {
        GameScene.Build();
        // AddShowWindow loads asynchronously. ShowWindow right after it neither opens the window
        // early nor loads a second copy: one frame later there is a single instance under UI Root.
        Windows.AddShowWindow(UIWindowID.EN_UIWID_GIFT_PANEL, 300);
        Windows.ShowWindow(UIWindowID.EN_UIWID_GIFT_PANEL, true, false, true, true);
        Assert.False(Open(UIWindowID.EN_UIWID_GIFT_PANEL));
        EngineHost.Frame();
        Assert.Single(GameObject.Find("UI Root").GetComponentsInChildren<GiftPanel>(true));
        GiftPanel gift = GameScene.Find<GiftPanel>(UIWindowID.EN_UIWID_GIFT_PANEL);
        Assert.Equal(300, gift.GetComponent<UIPanel>().depth);
        Windows.CloseWindow(UIWindowID.EN_UIWID_GIFT_PANEL);
        Assert.False(gift.gameObject.activeSelf);
        // Reopening reuses the same instance at once and applies the new depth.
        Windows.AddShowWindow(UIWindowID.EN_UIWID_GIFT_PANEL, 50);
        Assert.True(gift.gameObject.activeSelf);
        Assert.Equal(50, gift.GetComponent<UIPanel>().depth);
        // After Clear and Build the window loads afresh and opens, so the manager does not keep
        // the cleared object.
        EngineHost.Clear();
        GameScene.Build();
        Windows.AddShowWindow(UIWindowID.EN_UIWID_GIFT_PANEL, 300);
        EngineHost.Frame();
        Assert.True(Open(UIWindowID.EN_UIWID_GIFT_PANEL));
    }

    [Fact]
    public void BookCloseAnimation()
    {
        MainMenuPanel menu = ShowMenu(false);
        BookController book = menu.bookController;
        Animator anim = book.bookAnimator;
        bool bEnd = false;
        Messenger.AddListener(() => bEnd = true, UIEventType.EN_UI_BOOK_CLOSE_ANIM_END);
        book.BookCloseAnimStart();
        // The book is in CloseState at 0.3 s and in Close at 0.6 s.
        EngineHost.Run(0.3f);
        Assert.True(anim.GetCurrentAnimatorStateInfo(0).IsName("CloseState"));
        EngineHost.Run(0.3f);
        Assert.True(anim.GetCurrentAnimatorStateInfo(0).IsName("Close"));
        EngineHost.Run(1f);
        // After 1.6 s the mesh material's alpha is about 1.
        Assert.InRange(book.skinnedMeshRendererArray[0].material.GetColor("_Color").a, 0.99f, 1.03f);
        // The end event comes only from the BookCloseAnimEnd message, which an animation would
        // send and which is sent by hand here.
        book.SendMessage("BookCloseAnimEnd");
        Assert.True(bEnd);
    }
}
