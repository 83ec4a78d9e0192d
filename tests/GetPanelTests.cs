// The reward (get) panel shows the gains, applies them to the user data and closes.
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class GetPanelTests : GameTest
{
    UserInfoMgr User { get { return ISingleton<UserInfoMgr>.Instance(); } }

    /// <summary>
    /// strParam defaults to empty for gains that need no parameter, such as diamonds or keys.
    /// </summary>
    static GetInfo Gain(GetPropType eType, int nNum, string strParam = "")
    {
        GetInfo info = new GetInfo();
        info.eType = eType;
        info.nNum = nNum;
        info.strParam = strParam;
        return info;
    }

    /// <summary>
    /// One frame lets the panel window load before it is looked up by its window id.
    /// </summary>
    GetPanel Show(List<GetInfo> list, System.Action callback)
    {
        ISingleton<GetPanelMgr>.Instance().ShowGetPanel(list, callback);
        EngineHost.Frame();
        return GameScene.Find<GetPanel>(UIWindowID.EN_UIWID_GET_PANEL);
    }

    public GetPanelTests()
    {
        GameScene.Build();
        // The hero table is loaded because hero gains and fragment names are looked up in it.
        ISingleton<SelectHeroConfigMgr>.Instance().LoadResource();
        EngineHost.Frame();
    }

    // The job: gains applied (repeat album piece to diamonds), close and sure call the callback once
    [Fact]
    public void ShowAppliesGainsAndClosingCallsBack()
    {
        // Album piece (1,2) is set up front, so the kAlbum "1,2" gain below is a repeat.
        User.SetAlbumState(1, 2, true, false);
        int nCalls = 0;
        List<GetInfo> list = new List<GetInfo> { Gain(GetPropType.kDiamond, 30), Gain(GetPropType.kCover, 3),
            Gain(GetPropType.kHero, 1, "1004"), Gain(GetPropType.kAlbum, 2, "1,2") };
        GetPanel panel = Show(list, delegate { nCalls++; });

        // 40 = 30 from the diamond gain plus 10 from turning the repeat album piece into diamonds.
        Assert.Equal(40, User.Diamond);
        Assert.Equal(3, User.GetPropInfo(1).nNum);
        Assert.Equal(0, User.GetPropInfo(2).nNum);
        Assert.True(User.GetHeroOwnInfo(1004).bGet);
        // There is one row per gain, including the repeat album piece.
        Assert.Equal(4, panel.goTable.transform.childCount);
        Assert.Contains("effect_get_hint", ISingleton<SoundManager>.Instance().playedList);

        GameScene.Click(panel.btnClose);
        Assert.Equal(1, nCalls);
        Assert.False(ISingleton<UIWindowManager>.Instance().IsActiveWindow(UIWindowID.EN_UIWID_GET_PANEL));

        panel = Show(new List<GetInfo> { Gain(GetPropType.kKey, 2) }, delegate { nCalls++; });
        Assert.Equal(2, User.Key);
        // Diamonds stay at 40: the second panel applies only its own key gain.
        Assert.Equal(40, User.Diamond);
        GameScene.Click(panel.btnSure);
        Assert.Equal(2, nCalls);
        Assert.False(ISingleton<UIWindowManager>.Instance().IsActiveWindow(UIWindowID.EN_UIWID_GET_PANEL));
    }

    // A new album piece is unlocked without diamonds; one not "character,order" is skipped
    [Fact]
    public void AlbumNewUnlocksAndMalformedIsSkipped()
    {
        // Only "3,4" has the form character,order. Both "3" and "1,2,3" are skipped.
        GetPanel panel = Show(new List<GetInfo> { Gain(GetPropType.kAlbum, 1, "3,4"), Gain(GetPropType.kAlbum, 1, "3"),
            Gain(GetPropType.kAlbum, 1, "1,2,3"), Gain(GetPropType.kPower, 5) }, null);

        Assert.True(User.GetAlbumState(3, 4).bUnlock);
        Assert.Equal(0, User.Diamond);
        // 15 = the starting 10 plus the 5 power gained.
        Assert.Equal(15, User.Power);
        // Two rows remain: the valid album piece and the power.
        Assert.Equal(2, panel.goTable.transform.childCount);
        // The row's sprite name is built as Album{character}_{order}.
        Assert.Equal("Album3_4", panel.goTable.transform.GetChild(0).Find("sprAlbum").GetComponent<UISprite>().spriteName);
    }

    // Fragments of an owned hero become diamonds, except heroes 1001-1003; the name comes from the hero table
    [Fact]
    public void FragmentsOfOwnedHeroesBecomeDiamonds()
    {
        User.SetHeroOwnInfo(1004, new HeroOwnInfo { nHeroID = 1004, bGet = true });
        GetPanel panel = Show(new List<GetInfo> { Gain(GetPropType.kFragment, 3, "1001"), Gain(GetPropType.kFragment, 2, "1004"),
            Gain(GetPropType.kFragment, 4, "1005"), Gain(GetPropType.kInvincible, 1) }, null);

        // All 20 diamonds come from the two fragments of owned hero 1004. The three fragments of
        // 1001 give none, and unowned 1005 keeps its four as fragments.
        Assert.Equal(20, User.Diamond);
        Assert.False(User.GetHeroOwnInfo(1005).bGet);
        Assert.Equal(4, User.GetHeroOwnInfo(1005).nFragmentNum);
        // The kInvincible gain is expected to land in prop 4.
        Assert.Equal(1, User.GetPropInfo(4).nNum);
        // A row's text joins the icon, the count and the hero name from the table.
        Assert.Contains("hero_icon_1001 x3 Trouble Bear", GameScene.Texts(panel.goTable.transform.GetChild(0).gameObject));
        Assert.Contains("Hero 1005", GameScene.Texts(panel.goTable.transform.GetChild(2).gameObject));
    }
}
