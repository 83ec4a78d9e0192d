// The example host's scene: what the Unity editor would have held (screen, cameras, UI root, window prefabs), built in code.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Builds in code every object the example needs before GameStart runs: two orthographic cameras
/// wired into a CameraManager, a parentless "UI Root", and one registered root object per window.
/// Each window root is named by PrefabName and registered under "Prefabs/UI/" plus that name, so
/// the registered path and the name Find later searches for always agree. Call Build once before
/// AddStart. The helpers below only create objects, and every builder fills its script's fields
/// before Register activates the root.
/// </summary>
public static class GameScene
{
    /// <summary>
    /// The login reward item template is registered under this path, and its last segment is also
    /// the item object's name.
    /// </summary>
    public const string ItemPrefabPath = "Prefabs/UI/prefab_ui_loginreward_item";

    // Screen, language, cameras, UI root and every window prefab
    public static void Build(int nWidth = 1136, int nHeight = 640)
    {
        // The defaults give a 1136 by 640 full-screen resolution.
        Screen.SetResolution(nWidth, nHeight, true);
        Application.systemLanguage = SystemLanguage.English;

        GameObject goMain = new GameObject("Main Camera");
        // The MainCamera tag is what lets Unity's Camera.main return this camera; the UI camera
        // stays untagged.
        goMain.tag = "MainCamera";
        Camera sceneCamera = goMain.AddComponent<Camera>();
        sceneCamera.orthographic = true;
        Camera uiCamera = new GameObject("UICamera").AddComponent<Camera>();
        uiCamera.orthographic = true;

        GameObject goCameras = new GameObject("CameraManager");
        // The object is inactive while the component is added, so CameraManager's Awake and
        // OnEnable, if it has them, run only after both cameras are assigned and the object is
        // activated.
        goCameras.SetActive(false);
        CameraManager cameras = goCameras.AddComponent<CameraManager>();
        cameras.SceneCamera = sceneCamera;
        cameras.UICamera = uiCamera;
        goCameras.SetActive(true);

        // Find looks this object up by exactly this name and searches only its direct children, so
        // the name must not change.
        new GameObject("UI Root");

        BuildMainMenu();
        BuildLoginReward();
        BuildGetPanel();
        BuildGiftPanel();
        BuildGoldFinger();
        // Windows with no script here still get a bare UIPanel root registered at their path, so
        // every listed ID has an asset.
        UIWindowID[] blanks = { UIWindowID.EN_UIWID_SELECTHERO_PANEL, UIWindowID.EN_UIWID_SHOP_PANEL,
            UIWindowID.EN_UIWID_SELECTLEVEL_PANEL, UIWindowID.EN_UIWID_ACHIEVEMENT_PANEL, UIWindowID.EN_UIWID_ALBUM_PANEL,
            UIWindowID.EN_UIWID_BUYDIAMOND_PANEL, UIWindowID.EN_UIWID_BUYPOWER_PANEL, UIWindowID.EN_UIWID_BUYKEY_PANEL,
            UIWindowID.EN_UIWID_NEWBIEGUIDEUI_PANEL };
        foreach (UIWindowID id in blanks)
        {
            // For example, EN_UIWID_SHOP_PANEL is registered as "Prefabs/UI/prefab_ui_shop_panel".
            Register(Window(id), "Prefabs/UI/" + PrefabName(id));
        }
    }

    // The first scene's start object
    public static GameStart AddStart()
    {
        // Program calls this right after Build, so the whole scene exists before the start object
        // does anything.
        return new GameObject("GameStart").AddComponent<GameStart>();
    }

    // The book's entry state plays for its one-second clip; its animation event then calls BookAnimEnd
    public static void PlayBookIntro()
    {
        MainMenuPanel menu = Find<MainMenuPanel>(UIWindowID.EN_UIWID_MAINMENU_PANEL);
        menu.bookController.bookAnimator.Play("OpenState");
        // One second of host time covers the one-second entry clip before the end message is sent.
        EngineHost.Run(1f);
        menu.goBook.SendMessage("BookAnimEnd");
        EngineHost.Run(1.7f);
    }

    public static string PrefabName(UIWindowID id)
    {
        // This strips the enum prefix and lowercases the rest: EN_UIWID_MAINMENU_PANEL becomes
        // "MAINMENU_PANEL", then "prefab_ui_mainmenu_panel".
        return "prefab_ui_" + id.ToString().Replace("EN_UIWID_", "").ToLower();
    }

    // The script of a loaded window (null until it is loaded)
    public static T Find<T>(UIWindowID id) where T : Component
    {
        // GameObject.Find sees only active objects, so "UI Root" must exist and be active or this
        // throws; t is null when no direct child carries the window's name.
        Transform t = GameObject.Find("UI Root").transform.Find(PrefabName(id));
        return t == null ? null : t.GetComponent<T>();
    }

    // A tap on a button, as NGUI delivers it
    public static void Click(Component target)
    {
        // SendMessage calls OnClick on every script on the target's object; with no receiver,
        // Unity logs an error rather than throwing.
        target.gameObject.SendMessage("OnClick");
    }

    // Sprite names and label texts under an object
    public static string Texts(GameObject go)
    {
        List<string> list = new List<string>();
        // Passing true includes inactive objects, so disabled templates are read too; the object
        // itself is included, and the order follows the hierarchy.
        foreach (UIWidget w in go.GetComponentsInChildren<UIWidget>(true))
        {
            // Labels give their text, sprites their sprite name, and other widgets nothing; a
            // sprite "icon" and a label "x5" join as "icon x5", and empty values are dropped.
            string s = w is UILabel ? ((UILabel)w).text : w is UISprite ? ((UISprite)w).spriteName : null;
            if (!string.IsNullOrEmpty(s))
                list.Add(s);
        }
        return string.Join(" ", list);
    }

    static GameObject Go(GameObject parent, string name, bool active = true)
    {
        GameObject go = new GameObject(name);
        // Passing false keeps the new object's local position, rotation and scale instead of
        // preserving its world placement.
        go.transform.SetParent(parent.transform, false);
        // An inactive child stays inactive when its parent later activates; active children still
        // wait for their parent.
        go.SetActive(active);
        return go;
    }

    static T Add<T>(GameObject parent, string name) where T : Component
    {
        return Go(parent, name).AddComponent<T>();
    }

    // Built inactive so no script runs before its fields are set
    static GameObject Window(UIWindowID id)
    {
        // The root is named by PrefabName so that Find locates the loaded copy under the same
        // name.
        GameObject go = new GameObject(PrefabName(id));
        go.SetActive(false);
        go.AddComponent<UIPanel>();
        return go;
    }

    static void Register(GameObject go, string path)
    {
        // Registration comes first and activation last, so every field the builders set is in
        // place before any window script wakes.
        EngineHost.RegisterAsset(path, go);
        go.SetActive(true);
    }

    // A template: an inactive child with its icon and number label
    static GameObject Entry(GameObject parent, string name, out UISprite spr, out UILabel lab)
    {
        // The template itself is inactive while its sprIcon and labNum children are active, so a
        // copy only needs its own root activated.
        GameObject go = Go(parent, name, false);
        spr = Add<UISprite>(go, "sprIcon");
        lab = Add<UILabel>(go, "labNum");
        return go;
    }

    static UIToggle Tab(GameObject parent, string name, bool bOn, out UISprite imgNormal, out UISprite imgSelect)
    {
        UIToggle tog = Add<UIToggle>(parent, name);
        // All tabs share group 1, which NGUI treats as one radio group: turning one on turns the
        // others off.
        tog.group = 1;
        tog.value = bOn;
        imgNormal = Add<UISprite>(tog.gameObject, "imgNormal");
        imgSelect = Add<UISprite>(tog.gameObject, "imgSelect");
        // Exactly one of the two images shows, matching the starting value.
        imgNormal.gameObject.SetActive(!bOn);
        imgSelect.gameObject.SetActive(bOn);
        return tog;
    }

    /// <summary>
    /// The menu's widgets all sit under "Widget", whose alpha Program prints; the book is a
    /// separate child of the root.
    /// </summary>
    static void BuildMainMenu()
    {
        GameObject root = Window(UIWindowID.EN_UIWID_MAINMENU_PANEL);
        MainMenuPanel p = root.AddComponent<MainMenuPanel>();
        root.AddComponent<UIParticleSystemControl>();
        p.widget = Add<UIWidget>(root, "Widget");
        GameObject w = p.widget.gameObject;
        p.labDiamondNum = Add<UILabel>(w, "labDiamondNum");
        p.labPowerNum = Add<UILabel>(w, "labPowerNum");
        p.labPowerCountDown = Add<UILabel>(w, "labPowerCountDown");
        p.labStarNum = Add<UILabel>(w, "labStarNum");
        p.btnBack = Add<UIButton>(w, "btnBack");
        p.btnAddDiamond = Add<UIButton>(w, "btnAddDiamond");
        p.btnAddPower = Add<UIButton>(w, "btnAddPower");
        p.btnGift = Add<UIButton>(w, "btnGift");
        p.togSelectHero = Tab(w, "togSelectHero", false, out p.imgSelectHeroNormal, out p.imgSelectHeroSelect);
        p.togShop = Tab(w, "togShop", false, out p.imgShopNormal, out p.imgShopSelect);
        // Select level is the only tab that starts on; the Advanture and Atlas field names are
        // used as declared.
        p.togSelectLevel = Tab(w, "togSelectLevel", true, out p.imgAdvantureNormal, out p.imgAdvantureSelect);
        p.togAchievement = Tab(w, "togAchievement", false, out p.imgAchieveNormal, out p.imgAchieveSelect);
        p.togAlbum = Tab(w, "togAlbum", false, out p.imgAtlasNormal, out p.imgAtlasSelect);
        // Each red point is a child of its tab, so it hides along with the tab's object.
        p.goAchievementRedPoint = Add<UISprite>(p.togAchievement.gameObject, "sprRedPoint").gameObject;
        p.goShopRedPoint = Add<UISprite>(p.togShop.gameObject, "sprRedPoint").gameObject;
        p.goAlbumRedPoint = Add<UISprite>(p.togAlbum.gameObject, "sprRedPoint").gameObject;
        Add<ParticleSystem>(w, "UIParticle");

        p.goBook = Go(root, "Book");
        p.bookController = p.goBook.AddComponent<BookController>();
        p.bookController.bookAnimator = p.goBook.AddComponent<Animator>();
        // Each array holds one renderer, and each renderer sits on its own child of the book.
        p.bookController.skinnedMeshRendererArray = new SkinnedMeshRenderer[] { Add<SkinnedMeshRenderer>(p.goBook, "BookPages") };
        p.bookController.meshRenderer = new MeshRenderer[] { Add<MeshRenderer>(p.goBook, "BookCover") };
        Register(root, "Prefabs/UI/" + PrefabName(UIWindowID.EN_UIWID_MAINMENU_PANEL));
    }

    static void BuildLoginReward()
    {
        // The item is its own prefab: the panel adds it under the grid without activating it
        GameObject item = new GameObject("prefab_ui_loginreward_item");
        // The item is inactive while its script and fields are added, so LoginRewardItem runs
        // nothing before they are set.
        item.SetActive(false);
        LoginRewardItem it = item.AddComponent<LoginRewardItem>();
        it.labDay = Add<UILabel>(item, "labDay");
        it.goGrid = Add<UIGrid>(item, "Grid").gameObject;
        UISprite spr;
        UILabel lab;
        // The icon and label outputs are discarded here; the item script keeps only the entry
        // objects.
        it.goDiamondItem = Entry(item, "DiamondItem", out spr, out lab);
        it.goPropItem = Entry(item, "PropItem", out spr, out lab);
        it.btnGet = Add<UIButton>(item, "btnGet");
        it.labBtnGet = Add<UILabel>(it.btnGet.gameObject, "labBtnGet");
        Register(item, ItemPrefabPath);

        GameObject root = Window(UIWindowID.EN_UIWID_LOGINREWARD_PANEL);
        LoginRewardPanel p = root.AddComponent<LoginRewardPanel>();
        p.labTitle = Add<UILabel>(root, "labTitle");
        p.btnClose = Add<UIButton>(root, "btnClose");
        p.scrollView = Add<UIScrollView>(root, "ScrollView");
        p.scrollView.gameObject.AddComponent<UIPanel>();
        p.goGrid = Add<UIGrid>(p.scrollView.gameObject, "Grid").gameObject;
        p.scrollbar = Add<UIScrollBar>(root, "ScrollBar");
        // goItem points at the separate template registered above, not at a child of this window.
        p.goItem = item;
        Register(root, "Prefabs/UI/" + PrefabName(UIWindowID.EN_UIWID_LOGINREWARD_PANEL));
    }

    static void BuildGetPanel()
    {
        GameObject root = Window(UIWindowID.EN_UIWID_GET_PANEL);
        GetPanel p = root.AddComponent<GetPanel>();
        p.sprTitleText = Add<UISprite>(root, "sprTitleText");
        p.goTable = Go(root, "Table");
        // The fragment entry adds name and tips labels to the usual icon and number pair.
        p.goFragmentItem = Entry(root, "FragmentItem", out p.sprFragmentIcon, out p.labFragmentNum);
        p.labFragmentName = Add<UILabel>(p.goFragmentItem, "labName");
        p.labFragmentTips = Add<UILabel>(p.goFragmentItem, "labTips");
        // The album entry is built by hand: its sprite is named "sprAlbum" rather than "sprIcon",
        // and the script keeps no reference to that sprite.
        p.goAlbum = Go(root, "AlbumItem", false);
        Add<UISprite>(p.goAlbum, "sprAlbum");
        p.labAlbumNum = Add<UILabel>(p.goAlbum, "labNum");
        p.labAlbumTips = Add<UILabel>(p.goAlbum, "labTips");
        p.goKey = Entry(root, "KeyItem", out p.sprKey, out p.labKeyNum);
        p.goDiamond = Entry(root, "DiamondItem", out p.sprDiamond, out p.labDiamondNum);
        p.goPower = Entry(root, "PowerItem", out p.sprPower, out p.labPowerNum);
        p.goCover = Entry(root, "CoverItem", out p.sprCover, out p.labCoverNum);
        p.goMagnet = Entry(root, "MagnetItem", out p.sprMagnet, out p.labMagnetNum);
        p.goRevive = Entry(root, "ReviveItem", out p.sprRevive, out p.labReviveNum);
        p.goInvincible = Entry(root, "InvincibleItem", out p.sprInvincible, out p.labInvincibleNum);
        p.goHero = Go(root, "HeroItem", false);
        p.sprHero = Add<UISprite>(p.goHero, "spr");
        p.listAtlas = new List<UIAtlas>();
        // i runs from 1 to 10 inclusive, giving AlbumAtlas1 through AlbumAtlas10 in that order.
        for (int i = 1; i <= 10; i++)
        {
            p.listAtlas.Add(Add<UIAtlas>(root, "AlbumAtlas" + i));
        }
        p.btnClose = Add<UIButton>(root, "btnClose");
        p.btnSure = Add<UIButton>(root, "btnSure");
        Register(root, "Prefabs/UI/" + PrefabName(UIWindowID.EN_UIWID_GET_PANEL));
    }

    static void BuildGiftPanel()
    {
        GameObject root = Window(UIWindowID.EN_UIWID_GIFT_PANEL);
        GiftPanel p = root.AddComponent<GiftPanel>();
        p.labTitleName = Add<UILabel>(root, "labTitleName");
        p.scrollView = Add<UIScrollView>(root, "ScrollView");
        p.scrollView.gameObject.AddComponent<UIPanel>();
        p.goGrid = Add<UIGrid>(p.scrollView.gameObject, "Grid").gameObject;
        p.heroAtlas = Add<UIAtlas>(root, "HeroAtlas");
        p.diamondAtlas = Add<UIAtlas>(root, "DiamondAtlas");
        p.labMoney = Add<UILabel>(root, "labMoney");
        p.btnBuy = Add<UIButton>(root, "btnBuy");
        p.btnSprBg = Add<UIButton>(root, "btnSprBg");
        p.btnClose = Add<UIButton>(root, "btnClose");
        p.sprIcon = Add<UISprite>(root, "sprIcon");
        p.goGot = Go(root, "goGot");
        p.labContent = Add<UILabel>(root, "labContent");

        // The item template: the panel activates each copy
        GameObject item = Go(root, "GiftItem", false);
        GiftItem it = item.AddComponent<GiftItem>();
        it.labTitle = Add<UILabel>(item, "labTitle");
        it.labTips = Add<UILabel>(item, "labTips");
        it.goSignLimit = Add<UISprite>(item, "sprSignLimit").gameObject;
        it.goGrid = Add<UIGrid>(item, "Grid").gameObject;
        UISprite spr;
        UILabel lab;
        // Four reward kinds share the Entry layout; as in the login item, the outputs are thrown
        // away.
        it.goDiamondItem = Entry(item, "DiamondItem", out spr, out lab);
        it.goPropItem = Entry(item, "PropItem", out spr, out lab);
        it.goHeroItem = Entry(item, "HeroItem", out spr, out lab);
        it.goSpecialItem = Entry(item, "SpecialItem", out spr, out lab);
        it.btnBuy = Add<UIButton>(item, "btnBuy");
        it.labBtnBuy = Add<UILabel>(it.btnBuy.gameObject, "labBtnBuy");
        // Unlike the login reward item, this template is a child of the window and is registered
        // along with it.
        p.goItem = item;
        Register(root, "Prefabs/UI/" + PrefabName(UIWindowID.EN_UIWID_GIFT_PANEL));
    }

    /// <summary>
    /// This window has four inputs and five buttons, and no templates.
    /// </summary>
    static void BuildGoldFinger()
    {
        GameObject root = Window(UIWindowID.EN_UIWID_GOLDFINGER_PANEL);
        GoldFingerPanel p = root.AddComponent<GoldFingerPanel>();
        p.inputDiamond = Add<UIInput>(root, "inputDiamond");
        p.inputPower = Add<UIInput>(root, "inputPower");
        p.inputKey = Add<UIInput>(root, "inputKey");
        p.inputStar = Add<UIInput>(root, "inputStar");
        p.btnOpenHero = Add<UIButton>(root, "btnOpenHero");
        p.btnOpenLevel = Add<UIButton>(root, "btnOpenLevel");
        p.btnReset = Add<UIButton>(root, "btnReset");
        p.btnOK = Add<UIButton>(root, "btnOK");
        p.btnClose = Add<UIButton>(root, "btnClose");
        Register(root, "Prefabs/UI/" + PrefabName(UIWindowID.EN_UIWID_GOLDFINGER_PANEL));
    }
}
