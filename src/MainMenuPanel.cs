/*
 * Runs the main menu: resource counters, five tab toggles that open their windows, red-point
 * badges, and the menu's fade in and out around the book animation. Awake builds the toggle
 * delegates once. Each enable registers button, toggle and Messenger listeners and refreshes
 * labels and red points; each disable removes the listeners again. Messenger events from
 * UserInfoMgr update the diamond, power and star labels, and EN_UI_BOOK_ANIM_END from
 * BookController fades the widget in when MainMenuPanelMgr.bAlpha is set. Toggle taps open windows
 * through UIWindowManager, while each toggle's onChange delegate swaps its normal and selected
 * sprites.
 */
using System;
using DG.Tweening;
using UnityEngine;

public class MainMenuPanel : BaseWindow
{
    public UILabel labDiamondNum = null;
    public UILabel labPowerNum = null;
    public UILabel labPowerCountDown = null;
    public UILabel labStarNum = null;
    public UIButton btnBack = null;
    public UIButton btnAddDiamond = null;
    public UIButton btnAddPower = null;








    public UIToggle togSelectHero = null;                // 选择英雄
    public UIToggle togShop = null;                      // 商店
    public UIToggle togSelectLevel = null;               // 冒险
    public UIToggle togAchievement = null;               // 成就
    public UIToggle togAlbum = null;                     // 图鉴

    /// <summary>
    /// Root widget whose alpha is tweened for the fade in and out; InitUI zeroes it when bAlpha is
    /// set.
    /// </summary>
    public UIWidget widget = null;
    /// <summary>
    /// Book object that OnBookCloseStart shows, positions and scales.
    /// </summary>
    public GameObject goBook = null;
    /// <summary>
    /// Drives the book's fade and close animation started from OnBookCloseStart.
    /// </summary>
    public BookController bookController = null;

    /// <summary>
    /// Guards AddListener and RemoveListener so OnEnable and OnDisable never register or remove the
    /// listeners twice.
    /// </summary>
    private bool _bInitListener = false;

    public UISprite imgSelectHeroNormal = null;          // 选择英雄 - 未选中图片
    public UISprite imgSelectHeroSelect = null;          // 选择英雄 - 选中图片
    public UISprite imgShopNormal = null;                // 商店 - 未选中图片
    public UISprite imgShopSelect = null;                // 商店 - 选中图片
    public UISprite imgAchieveNormal = null;             // 成就 - 未选中图片
    public UISprite imgAchieveSelect = null;             // 成就 - 选中图片
    public UISprite imgAdvantureNormal = null;           // 冒险 - 未选中图片
    public UISprite imgAdvantureSelect = null;           // 冒险 - 选中图片
    public UISprite imgAtlasNormal = null;               // 图鉴 - 未选中图片
    public UISprite imgAtlasSelect = null;               // 图鉴 - 选中图片

    // Toggle委托
    EventDelegate _edSelectHero = null;                 // 选择英雄 - Toggle切换委托事件
    EventDelegate _edShop = null;                       // 商店 - Toggle切换委托事件
    EventDelegate _edSelectLevel = null;                // 冒险 - Toggle切换委托事件
    EventDelegate _edAchievement = null;                // 成就 - Toggle切换委托事件
    EventDelegate _edAtlas = null;                      // 图鉴 - Toggle切换委托事件

    /// <summary>
    /// Badges switched on enable, and on EN_UI_REDPOINTS_NEWTIPS, by RefreshNewTips.
    /// </summary>
    public GameObject goAchievementRedPoint = null;     // 成就红点图片
    public GameObject goShopRedPoint = null;            // 商店红点图片
    public GameObject goAlbumRedPoint = null;         // 图鉴红点图片
    public UIButton btnGift = null;                     //大礼包按钮
    private void Awake()
    {
        InitData();
    }

    // Use this for initialization
    void Start()
    {
        // Requests remote config values through the SDK once per panel lifetime, not on every
        // enable.
        SDKController.GetSingleton().DCConfigGetValue();
        SDKController.GetSingleton().DCConfigGetGameMode();
    }

    private void OnEnable()
    {
        AddListener();

        // InitUI runs on every enable, so counters, sprites and the power countdown are refreshed
        // whenever the menu comes back.
        InitUI();

        RefreshNewTips();
    }

    private void OnDisable()
    {
        RemoveListener();
    }

    private void InitData()
    {
        // Delegates are created once and kept in fields because EventDelegate.Remove in
        // RemoveListener must be given the same instances that AddListener added.
        _edSelectHero = new EventDelegate(onSelectHeroToggleChange);
        _edShop = new EventDelegate(onShopToggleChange);
        _edSelectLevel = new EventDelegate(onSelectLevelToggleChange);
        _edAchievement = new EventDelegate(onAchieveToggleChange);
        _edAtlas = new EventDelegate(onAtlasToggleChange);
    }

    private void InitUI()
    {
        // 图片地图国际化
        imgSelectHeroNormal.spriteName = ISingleton<LocalizationMgr>.Instance().GetString("MainMenuPanel_labSelectHeroNormal");
        // Each tab's normal and selected sprite names come from LocalizationMgr, so the tab art
        // follows the current language.
        imgSelectHeroSelect.spriteName = ISingleton<LocalizationMgr>.Instance().GetString("MainMenuPanel_labSelectHeroSelect");

        imgShopNormal.spriteName = ISingleton<LocalizationMgr>.Instance().GetString("MainMenuPanel_labShopNormal");
        imgShopSelect.spriteName = ISingleton<LocalizationMgr>.Instance().GetString("MainMenuPanel_labShopSelect");

        imgAchieveNormal.spriteName = ISingleton<LocalizationMgr>.Instance().GetString("MainMenuPanel_labAchieveNormal");
        imgAchieveSelect.spriteName = ISingleton<LocalizationMgr>.Instance().GetString("MainMenuPanel_labAchieveSelect");

        imgAdvantureNormal.spriteName = ISingleton<LocalizationMgr>.Instance().GetString("MainMenuPanel_labAdventureNormal");
        imgAdvantureSelect.spriteName = ISingleton<LocalizationMgr>.Instance().GetString("MainMenuPanel_labAdventureSelect");

        imgAtlasNormal.spriteName = ISingleton<LocalizationMgr>.Instance().GetString("MainMenuPanel_labAtlasNormal");
        imgAtlasSelect.spriteName = ISingleton<LocalizationMgr>.Instance().GetString("MainMenuPanel_labAtlasSelect");

        // 刷新UI
        labDiamondNum.text = "[b]" + ISingleton<UserInfoMgr>.Instance().Diamond.ToString() + "[-]";
        // Power is shown as current over limit; for example, Power 3 and PowerLimit 10 give 3/10
        // inside the markup tags.
        labPowerNum.text = "[b]" + ISingleton<UserInfoMgr>.Instance().Power + "/" + ISingleton<UserInfoMgr>.Instance().PowerLimit + "[-]";
        labStarNum.text = "[b]" + ISingleton<UserInfoMgr>.Instance().Star + "[-]";

        // 开始界面动画
        if(ISingleton<MainMenuPanelMgr>.Instance().bAlpha)
        {
            // When bAlpha is set, the menu starts invisible with its UI particles off, and
            // OnBookAnimComplete fades it back in once the book animation ends.
            widget.alpha = 0.0f;
            transform.GetComponent<UIParticleSystemControl>().CloseAllUIParticle();
        }

        if (ISingleton<UserInfoMgr>.Instance().CanSignIn())
        {
            // Queues the login reward window whenever UserInfoMgr reports a sign-in is available,
            // so it is queued on every enable while that holds.
            ISingleton<UIWindowManager>.Instance().AddShowWindow(UIWindowID.EN_UIWID_LOGINREWARD_PANEL, 500,true);
        }

        TimesMgrItemInfo powerInfo = TimesMgr.Instance().GetInfo(CountDownType.kPower);
        // The countdown label is visible only while TimesMgr holds a kPower timer; with none, it
        // is hidden.
        if (powerInfo != null)
        {
            labPowerCountDown.gameObject.SetActive(true);
            labPowerCountDown.text = powerInfo.TimeToString(TimesFormatType.kColonNoHourAddZero);
        }
        else
        {
            labPowerCountDown.gameObject.SetActive(false);
        }
    }

    // 刷新红点UI
    private void RefreshNewTips()
    {
        // Each badge mirrors one NewTipsMgr flag; this method also runs on the
        // EN_UI_REDPOINTS_NEWTIPS message.
        goAchievementRedPoint.SetActive(ISingleton<NewTipsMgr>.Instance().GetNewTipsState(NewTipsMgr.NewTipsType.newAchievement));
        goShopRedPoint.SetActive(ISingleton<NewTipsMgr>.Instance().GetNewTipsState(NewTipsMgr.NewTipsType.newShopCanBuyHero));
        goAlbumRedPoint.SetActive(ISingleton<NewTipsMgr>.Instance().GetNewTipsState(NewTipsMgr.NewTipsType.newAlbum));
    }

    /// <summary>
    /// Handles EN_UI_PWOER_COUNT_DOWN with the same show/hide logic as the end of InitUI, so the
    /// label follows the timer between enables.
    /// </summary>
    private void refreshPowerCountDown()
    {
        TimesMgrItemInfo powerInfo = TimesMgr.Instance().GetInfo(CountDownType.kPower);
        Debug.Log("==================================>:" + powerInfo);
        if (powerInfo != null)
        {
            labPowerCountDown.gameObject.SetActive(true);
            labPowerCountDown.text = powerInfo.TimeToString(TimesFormatType.kColonNoHourAddZero);
        }
        else
        {
            labPowerCountDown.gameObject.SetActive(false);
        }
    }

    private void AddListener()
    {
        if (_bInitListener)
            return;

        _bInitListener = true;

        // 按钮
        UtilityFunction.AddButtonClickListener(btnBack, OnClickBtnBack, "effect_click_btn");
        UtilityFunction.AddButtonClickListener(btnAddDiamond, OnClickBtnAddDiamond, "effect_click_btn");
        UtilityFunction.AddButtonClickListener(btnAddPower, OnClickBtnAddPower, "effect_click_btn");

        // toggle
        UtilityFunction.AddToggleSelectListener(togSelectHero, OnClickBtnSelectHero, "effect_click_btn");
        UtilityFunction.AddToggleSelectListener(togShop, OnClickBtnShop, "effect_click_btn");
        UtilityFunction.AddToggleSelectListener(togSelectLevel, OnClickBtnSelectLevel, "effect_click_btn");
        UtilityFunction.AddToggleSelectListener(togAchievement, OnClickBtnAchievement, "effect_click_btn");
        UtilityFunction.AddToggleSelectListener(togAlbum, OnClickBtnAlbum, "effect_click_btn");

        // 礼包
        UtilityFunction.AddButtonClickListener(btnGift, OnClickBtnGift, "effect_click_btn");

        // 监听
        Messenger.AddListener(OnDiamondChange, UserInfoEventType.EN_DIAMOND_CHANGE);
        Messenger.AddListener(OnPowerChange, UserInfoEventType.EN_POWER_CHANGE);
        Messenger.AddListener(OnStarChange, UserInfoEventType.EN_STAR_CHANGE);
        // The end of the book fade-out in BookController triggers the fade-in of this menu.
        Messenger.AddListener(OnBookAnimComplete, UIEventType.EN_UI_BOOK_ANIM_END);

        Messenger.AddListener(RefreshNewTips, UIEventType.EN_UI_REDPOINTS_NEWTIPS);
        // The countdown message keeps the power timer label current while the menu stays enabled.
        Messenger.AddListener(refreshPowerCountDown, UIEventType.EN_UI_PWOER_COUNT_DOWN);

        // Toggle监听
        EventDelegate.Add(togSelectHero.onChange, _edSelectHero);
        EventDelegate.Add(togShop.onChange, _edShop);
        EventDelegate.Add(togSelectLevel.onChange, _edSelectLevel);
        EventDelegate.Add(togAchievement.onChange, _edAchievement);
        EventDelegate.Add(togAlbum.onChange, _edAtlas);
    }

    private void RemoveListener()
    {
        if (!_bInitListener)
            return;

        _bInitListener = false;

        // 按钮
        UtilityFunction.RemoveButtonClickListener(btnBack);
        UtilityFunction.RemoveButtonClickListener(btnAddDiamond);
        UtilityFunction.RemoveButtonClickListener(btnAddPower);

        // toggle
        UtilityFunction.RemoveToggleSelectListener(togSelectHero);
        UtilityFunction.RemoveToggleSelectListener(togShop);
        UtilityFunction.RemoveToggleSelectListener(togSelectLevel);
        UtilityFunction.RemoveToggleSelectListener(togAchievement);
        UtilityFunction.RemoveToggleSelectListener(togAlbum);

        UtilityFunction.RemoveButtonClickListener(btnGift);

        // 移除监听
        Messenger.RemoveListener(OnDiamondChange, UserInfoEventType.EN_DIAMOND_CHANGE);
        Messenger.RemoveListener(OnPowerChange, UserInfoEventType.EN_POWER_CHANGE);
        Messenger.RemoveListener(OnStarChange, UserInfoEventType.EN_STAR_CHANGE);
        Messenger.RemoveListener(OnBookAnimComplete, UIEventType.EN_UI_BOOK_ANIM_END);

        Messenger.RemoveListener(RefreshNewTips, UIEventType.EN_UI_REDPOINTS_NEWTIPS);

        Messenger.RemoveListener(refreshPowerCountDown, UIEventType.EN_UI_PWOER_COUNT_DOWN);

        // Toggle监听
        EventDelegate.Remove(togSelectHero.onChange, _edSelectHero);
        EventDelegate.Remove(togShop.onChange, _edShop);
        EventDelegate.Remove(togSelectLevel.onChange, _edSelectLevel);
        EventDelegate.Remove(togAchievement.onChange, _edAchievement);
        EventDelegate.Remove(togAlbum.onChange, _edAtlas);
    }

    private void OnClickBtnBack(GameObject go)
    {
        // Back on the adventure tab exits the game, through OnYiJieExitWithUI when bEnableYiJieSDK
        // is set and OnGameQuit otherwise. On any other tab it returns to the adventure tab.
        if(togSelectLevel.value)
        {
            if (SDKController.GetSingleton().bEnableYiJieSDK)
            {
                SDKController.GetSingleton().OnYiJieExitWithUI();
            }
            else
            {
				SDKController.GetSingleton().OnGameQuit();
            }
        }
        else
        {
            // Selects the adventure toggle, then calls its sprite swap and its tap handler
            // directly, so the tab looks and behaves as if it had been tapped.
            togSelectLevel.value = true;
            onSelectLevelToggleChange();
            OnClickBtnSelectLevel(togSelectLevel.gameObject, togSelectLevel.value);
        }
    }

    private void OnClickBtnAddDiamond(GameObject go)
    {
        ISingleton<BuyDiamondPanelMgr>.Instance().ShowBuyDiamondPanel();
    }

    private void OnClickBtnAddPower(GameObject go)
    {
        ISingleton<BuyPowerPanelMgr>.Instance().ShowBuyPowerPanel();
    }

    private void OnClickBtnAddKey(GameObject go)
    {
        ISingleton<BuyKeyPanelMgr>.Instance().ShowBuyKeyPanel();
    }

    private void OnClickBtnSelectHero(GameObject go, bool bSelect)
    {
        // Stores the listener's value on the toggle, then opens the hero selection window only on
        // selection; deselection does nothing more.
        togSelectHero.value = bSelect;

        if (bSelect)
        {
            ISingleton<UIWindowManager>.Instance().ShowWindow(UIWindowID.EN_UIWID_SELECTHERO_PANEL, true,false,true,true);

            // While the newbie guide window is active, opening this tab advances the guide to the
            // step after NewbieGuideUIPanelMgr.Index.
            if (ISingleton<UIWindowManager>.Instance().IsActiveWindow(UIWindowID.EN_UIWID_NEWBIEGUIDEUI_PANEL))
            {
                Messenger.Broadcast<int>(UIEventType.EN_UI_NEWBIEGUIDEUI_NEXT, ISingleton<NewbieGuideUIPanelMgr>.Instance().Index + 1);
            }
        }
    }

    /// <summary>
    /// 选择英雄Toggle切换时触发.
    /// </summary>
    private void onSelectHeroToggleChange()
    {
        onToggleImageChange(imgSelectHeroNormal.gameObject, imgSelectHeroSelect.gameObject, togSelectHero.value);
    }

    /// <summary>
    /// 商店Toggle切换时触发.
    /// </summary>
    private void onShopToggleChange()
    {
        onToggleImageChange(imgShopNormal.gameObject, imgShopSelect.gameObject, togShop.value);
    }

    /// <summary>
    /// 冒险Toggle切换时触发.
    /// </summary>
    private void onSelectLevelToggleChange()
    {
        onToggleImageChange(imgAdvantureNormal.gameObject, imgAdvantureSelect.gameObject, togSelectLevel.value);
    }

    /// <summary>
    /// 成就Toggle切换时触发.
    /// </summary>
    private void onAchieveToggleChange()
    {
        onToggleImageChange(imgAchieveNormal.gameObject, imgAchieveSelect.gameObject, togAchievement.value);
    }

    /// <summary>
    /// 图鉴Toggle切换时触发.
    /// </summary>
    private void onAtlasToggleChange()
    {
        onToggleImageChange(imgAtlasNormal.gameObject, imgAtlasSelect.gameObject, togAlbum.value);
    }

    /// <summary>
    /// Toggle切换时，图片切换.
    /// </summary>
    /// <param name="goNormal"></param>
    /// <param name="goSelect"></param>
    /// <param name="bSelect"></param>
    private void onToggleImageChange(GameObject goNormal, GameObject goSelect, bool bSelect)
    {
        // Shows exactly one of the two sprites: the selected one when bSelect is true, the normal
        // one otherwise.
        if (bSelect)
        {
            goNormal.SetActive(false);
            goSelect.SetActive(true);
        }
        else
        {
            goNormal.SetActive(true);
            goSelect.SetActive(false);
        }
    }

    private void OnClickBtnShop(GameObject go, bool bSelect)
    {
        // Same pattern as the other tabs: store the value, then open the shop window only when
        // selected.
        togShop.value = bSelect;

        if (bSelect)
        {
            ISingleton<UIWindowManager>.Instance().ShowWindow(UIWindowID.EN_UIWID_SHOP_PANEL, true,false,true,true);
        }
    }

    private void OnClickBtnSelectLevel(GameObject go, bool bSelect)
    {
        togSelectLevel.value = bSelect;

        if (bSelect)
        {
            // Uses the same ShowWindow arguments as the other tabs; as with hero selection, an
            // active newbie guide is moved to its next step.
            ISingleton<UIWindowManager>.Instance().ShowWindow(UIWindowID.EN_UIWID_SELECTLEVEL_PANEL, true,false,true,true);
            if (ISingleton<UIWindowManager>.Instance().IsActiveWindow(UIWindowID.EN_UIWID_NEWBIEGUIDEUI_PANEL))
            {
                Messenger.Broadcast<int>(UIEventType.EN_UI_NEWBIEGUIDEUI_NEXT, ISingleton<NewbieGuideUIPanelMgr>.Instance().Index + 1);
            }
        }
    }

    private void OnClickBtnAchievement(GameObject go, bool bSelect)
    {
        togAchievement.value = bSelect;

        if (bSelect)
        {
            ISingleton<UIWindowManager>.Instance().ShowWindow(UIWindowID.EN_UIWID_ACHIEVEMENT_PANEL, true,false,true,true);
        }
    }

    private void OnClickBtnAlbum(GameObject go, bool bSelect)
    {
        togAlbum.value = bSelect;

        if (bSelect)
        {
            ISingleton<UIWindowManager>.Instance().ShowWindow(UIWindowID.EN_UIWID_ALBUM_PANEL, true,false,true,true);
        }
    }

    private void OnClickBtnGift(GameObject go)
    {
        ISingleton<GiftPanelMgr>.Instance().ShowGiftPanel();
    }

    private void OnDiamondChange()
    {
        // Uses the same markup as InitUI, so the label looks the same after an update.
        labDiamondNum.text = "[b]" + ISingleton<UserInfoMgr>.Instance().Diamond.ToString() + "[-]";
    }

    private void OnPowerChange()
    {
        labPowerNum.text = "[b]" + ISingleton<UserInfoMgr>.Instance().Power + "/" + ISingleton<UserInfoMgr>.Instance().PowerLimit + "[-]";
        // Any power change hides the countdown; it reappears only when EN_UI_PWOER_COUNT_DOWN or
        // the next InitUI finds a kPower timer.
        labPowerCountDown.gameObject.SetActive(false);
    }

    private void OnStarChange()
    {
        labStarNum.text = "[b]" + ISingleton<UserInfoMgr>.Instance().Star + "[-]";
    }

    /// 动画结束，table面板渐显
    private void OnBookAnimComplete()
    {
        // Does nothing unless the menu was opened with ShowMainMenuPanelWithAlpha, that is, while
        // bAlpha is still set.
        if (!ISingleton<MainMenuPanelMgr>.Instance().bAlpha)
            return;

        // Tweens widget alpha from 0 to 1 over 0.5 s. On completion it clears bAlpha, so later
        // enables show the menu at once, and turns the UI particles back on.
        DOTween.To((a) =>
        {
            widget.alpha = a;
        }, 0.0f, 1.0f, 0.5f).OnComplete(() =>
        {
            ISingleton<MainMenuPanelMgr>.Instance().bAlpha = false;
            transform.GetComponent<UIParticleSystemControl>().OpenAllUIParticle();
        });
    }

    private void OnBookCloseStart()
    {
        // Reverse of OnBookAnimComplete: particles off, then widget alpha from 1 to 0 over 0.5 s
        // before the book appears.
        transform.GetComponent<UIParticleSystemControl>().CloseAllUIParticle();
        DOTween.To((a) =>
        {
            widget.alpha = a;
        }, 1.0f, 0.0f, 0.5f).OnComplete(() =>
        {
            goBook.SetActive(true);
            // The book starts at (375, 3095) with scale (1.1, 0.75). After a 0.5 s delay it moves
            // to (465, 3125) and scales to (1, 1) over 1 s while BookController fades it in.
            goBook.transform.localPosition = new Vector3(375.0f,3095.0f,0.0f);
            goBook.transform.localScale = new Vector3(1.1f, 0.75f, 1.0f);
            // BookCloseAnimStart blanks the book's materials before playing CloseState, so the
            // book fades up from transparent.
            bookController.BookCloseAnimStart();

            goBook.transform.DOLocalMoveX(465.0f, 1.0f).SetDelay(0.5f);
            goBook.transform.DOLocalMoveY(3125.0f, 1.0f).SetDelay(0.5f);
            goBook.transform.DOScaleX(1.0f, 1.0f).SetDelay(0.5f);
            goBook.transform.DOScaleY(1.0f, 1.0f).SetDelay(0.5f);
        });
    }
}
