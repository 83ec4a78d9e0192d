/*
 * Lists every gift package as a GiftItem row and handles buying one. When enabled it may unlock
 * the seven-day package, then builds one row per GiftType value, using contents hard-coded in
 * GetGiftItemInfo. A buy marks the package as bought and remembers the clicked info and row. It
 * then either starts an SDK payment or finishes at once. PayCompleteHandleEvent turns the package
 * into GetInfo entries, opens the reward window, refreshes the row, adds the cost to the recharge
 * total and closes this window.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using GALNELOR;

public class GiftPanel : BaseWindow
{
    public GameObject goGrid;
    public GameObject goItem;
    public UIScrollView scrollView;
    public UILabel labTitleName;
    public UIAtlas heroAtlas;
    public UIAtlas diamondAtlas;
    public UILabel labMoney;

    public UIButton btnBuy;
    public UIButton btnSprBg;
    public UIButton btnClose;
    public UISprite sprIcon;
    public GameObject goGot;
    public UILabel labContent;
    private bool _bInitListener = false;
    /// <summary>
    /// Set by OnClickBtnBuy and read later by PayCompleteHandleEvent, which may run after an SDK
    /// payment returns.
    /// </summary>
    private GiftItemInfo _curGiftItemInfo = null;
    private GiftItem _curGiftItem = null;

    /**************************************************************************
     *  function:OnEnable      
     *
     *  description: 激活窗口触发          
     *  @RETURN:              None
     **************************************************************************/
    private void OnEnable()
    {
        AddListener();
        InitUI();
    }
    /**************************************************************************
     *  function:OnDisable      
     *
     *  description: 禁用窗口触发        
     *  @RETURN:              None	
     **************************************************************************/
    private void OnDisable()
    {
        RemoveListener();
    }
    // Use this for initialization
    void Start()
    {
        UIPanel panel = this.transform.GetComponent<UIPanel>();
        if(panel !=null)
        {
            // Places the scroll view's panel one depth above this window's panel, so the rows draw
            // over the window.
            scrollView.panel.depth = panel.depth + 1;
        }
        
    }

    private void InitUI()
    {
        // Once the day-7 sign-in reward has been collected, package state 5 is set to kCanGet. 5
        // is the kSevenDaysPackage value. This check runs on every enable, before the rows are
        // built.
        if (ISingleton<UserInfoMgr>.Instance().GetSignIn(7) == LoginRewardGetType.kGot)
        {
            //七日礼包领取,获得后购买按钮可以点击。
            ISingleton<UserInfoMgr>.Instance().SetPackageIDState(5, AchievementGetType.kCanGet);
        }
        CreateItem();
    }
    /**************************************************************************
     *  function:AddListener      
     *
     *  description:  添加消息监听
     *  @RETURN:              None	
     **************************************************************************/

    private void AddListener()
    {
        if (_bInitListener == true)
        {
            return;
        }

        _bInitListener = true;
        UtilityFunction.AddButtonClickListener(btnClose, OnClickBtnClose, "effect_click_btn");      //关闭
    }
    /**************************************************************************
     *  function:RemoveListener      
     *
     *  description:  销毁消息监听
     *  @RETURN:              None	
     **************************************************************************/
    private void RemoveListener()
    {
        if (_bInitListener == false)
        {
            return;
        }
        _bInitListener = false;
        UtilityFunction.RemoveButtonClickListener(btnClose);
    }

    private void CreateItem()
    {
        // Old rows are destroyed first, so each enable shows exactly one row per package.
        NGUITools.DestroyChildren(goGrid.transform);
        // Enum.GetValues returns the values in ascending order, 1 to 5, so rows appear from
        // first-charge to seven-day.
        foreach (var item in Enum.GetValues(typeof(GiftPanelMgr.GiftType))) 
        {
            GiftItemInfo info = GetGiftItemInfo((GiftPanelMgr.GiftType)((int)item));
            GameObject obj = NGUITools.AddChild(goGrid, goItem);
            if (obj == null)
            {
                continue;
            }
            GiftItem giftItem = obj.GetComponent<GiftItem>();
            if (giftItem == null)
            {
                continue;
            }
            // Every row reports clicks back to OnClickBtnBuy.
            giftItem.SetData(info, OnClickBtnBuy);
            obj.SetActive(true);
        }
        goGrid.GetComponent<UIGrid>().repositionNow = true;
    }

    /// <summary>
    /// Builds the fixed contents of one package. Each package's state is read with its own GiftType
    /// value as the id (1, 5, 4 and 2). The prop package is always kCanGet. A type not listed gets
    /// an empty info with only giftType set.
    /// </summary>
    private GiftItemInfo GetGiftItemInfo(GiftPanelMgr.GiftType type)
    {
        #region 默认变量
        GiftItemInfo info = new GiftItemInfo();
        List<PropInfo> listPropInfo = new List<PropInfo>();
        List<int> listHeroID = new List<int>();
        switch (type)
        {
            case GiftPanelMgr.GiftType.kFirstPunchPackage:
                {
                    info.title = "首冲礼包"; 
                    PropInfo prop1 = new PropInfo();
                    prop1.nPropID = 1;
                    prop1.nNum = 5;
                    listPropInfo.Add(prop1);
                    PropInfo prop4 = new PropInfo();
                    prop4.nPropID = 4;
                    prop4.nNum = 5;
                    listPropInfo.Add(prop4);
                    info.propList = listPropInfo;
                    listHeroID.Add(1012);
                    info.heroList = listHeroID;
                    info.nCost = 1;
                    info.getType = ISingleton<UserInfoMgr>.Instance().GetPackageIDState(1);
                    info.strTips = "充值任意金额即可购买";
                }
                break;
            case GiftPanelMgr.GiftType.kSevenDaysPackage:
                {
                    info.title = "七日大礼包";
                    info.nDiamond = 50;
                    PropInfo prop3 = new PropInfo();
                    prop3.nPropID = 3;
                    prop3.nNum = 5;
                    listPropInfo.Add(prop3);
                    info.propList = listPropInfo;
                    info.nCost = 0;
                    info.getType = ISingleton<UserInfoMgr>.Instance().GetPackageIDState(5);
                    info.strTips = "累计登录七天即可领取";
                }
                break;
            case GiftPanelMgr.GiftType.kPropPackage:
                {
                    info.title = "道具礼包";
                    PropInfo prop1 = new PropInfo();
                    prop1.nPropID = 1;
                    prop1.nNum = 5;
                    listPropInfo.Add(prop1);
                    PropInfo prop2 = new PropInfo();
                    prop2.nPropID = 2;
                    prop2.nNum = 5;
                    listPropInfo.Add(prop2);
                    PropInfo prop4 = new PropInfo();
                    prop4.nPropID = 4;
                    prop4.nNum = 5;
                    listPropInfo.Add(prop4);
                    PropInfo prop3 = new PropInfo();
                    prop3.nPropID = 3;
                    prop3.nNum = 5;
                    listPropInfo.Add(prop3);
                    info.propList = listPropInfo;
                    info.nCost = 5;
                    // No saved state is read here, so this package can always be bought again.
                    info.getType = AchievementGetType.kCanGet;
                    info.strTips = "通关无压力道具大礼包";
                }
                break;
            case GiftPanelMgr.GiftType.kHeroPackage:
                {
                    info.title = "角色礼包";
                    listHeroID.Add(1004);
                    listHeroID.Add(1007);
                    listHeroID.Add(1008);
                    listHeroID.Add(1006);
                    info.heroList = listHeroID;
                    info.nCost = 18;
                    info.getType = ISingleton<UserInfoMgr>.Instance().GetPackageIDState(4);
                    info.strTips = string.Empty;   
                }
                break;
            case GiftPanelMgr.GiftType.kPlayPackage:
                {
                    info.title = "畅玩礼包";
                    info.getType = ISingleton<UserInfoMgr>.Instance().GetPackageIDState(2);
                    info.nCost = 10;
                    info.strTips = "进入副本将不消耗体力";
                }
                break;
        }
        // Set on every path, since the row and the payment code use it as the package id.
        info.giftType = type;
        return info;
        #endregion
    }
    /**************************************************************************
     *  function:OnClickBtnClose      
     *
     *  description:  响应按钮点击事件
     *  @RETURN:              None
     **************************************************************************/
    private void OnClickBtnClose(GameObject go)
    {
        ISingleton<UIWindowManager>.Instance().CloseWindow(UIWindowID.EN_UIWID_GIFT_PANEL, true, true);
    }
    /**************************************************************************
     *  function:OnClickBtnBuy      
     *
     *  description:  响应按钮点击事件
     *  @RETURN:              None
     **************************************************************************/
    private void OnClickBtnBuy(GiftItemInfo info, GiftItem item)
    {
        //刷新购买状态
        ISingleton<UserInfoMgr>.Instance().SetPackageIDState((int)info.giftType, AchievementGetType.kAlreadyGet);
        // Stored because PayCompleteHandleEvent takes no arguments and may be called later by the
        // SDK.
        _curGiftItemInfo = info;
        _curGiftItem = item;

        // Three payment paths. The YiJie SDK is called with a fixed product id "101". The user SDK
        // gets a goods id of 100 plus the type, for example kHeroPackage gives "104", along with
        // cost, title and tips. With no SDK enabled, the purchase completes immediately.
        if (SDKController.GetSingleton().bEnableYiJieSDK)
        {
            SDKController.GetSingleton().OnYiJiePay("101", PayCompleteHandleEvent);
        }
        else if (SDKController.GetSingleton().bEnableUserSDK)
        {
            string goodId= (100+(int)_curGiftItemInfo.giftType).ToString();
            string goodName= _curGiftItemInfo.title;
            string strPayLife = _curGiftItemInfo.strTips;
            SDKController.GetSingleton().OnSDKPay(_curGiftItemInfo.nCost.ToString(),goodName, goodId, strPayLife, PayCompleteHandleEvent);
        }
        else
        {
            PayCompleteHandleEvent();
        }
        
    }

    /// <summary>
    /// Turns a prop id into its reward type: 1 cover, 2 magnet, 3 revive, 4 invincible. Any other
    /// id falls back to cover.
    /// </summary>
    private GetPropType OnGetInfoKey(int propId)
    {
        GetPropType type = GetPropType.kCover;
        switch (propId)
        {
            case 1:
                type = GetPropType.kCover;
                break;
            case 2:
                type = GetPropType.kMagnet;
                break;
            case 3:
                type = GetPropType.kRevive;
                break;
            case 4:
                type = GetPropType.kInvincible;
                break;

        }
        return type;
    }

    private void PayCompleteHandleEvent()
    {
        int nDiamond = _curGiftItemInfo.nDiamond;
        List<PropInfo> listProp = _curGiftItemInfo.propList;
        List<int> listHero = _curGiftItemInfo.heroList;
        #region 遍历钻石、道具、角色 创建领取列表
        // Entries are added in this order: diamonds, props, heroes, and power for the play
        // package. GetPanel shows its rows in the same order.
        List<GetInfo> infoList = new List<GetInfo>();
        if (nDiamond > 0)
        {
            GetInfo info = new GetInfo();
            info.eType = GetPropType.kDiamond;
            info.nNum = nDiamond;
            infoList.Add(info);
        }
        if (listProp != null && listProp.Count > 0)
        {
            for (int index = 0; index < listProp.Count; ++index)
            {
                GetInfo info = new GetInfo();
                info.eType = OnGetInfoKey(listProp[index].nPropID);
                info.nNum = listProp[index].nNum;
                infoList.Add(info);
            }
        }
        if (listHero != null && listHero.Count > 0)
        {
            for (int index = 0; index < listHero.Count; ++index)
            {
                GetInfo info = new GetInfo();
                info.eType = GetPropType.kHero;
                // The hero id is passed as text, which GetPanel parses back with int.TryParse.
                info.strParam = listHero[index].ToString() ;//int  to  string
                info.nNum = 1;
                infoList.Add(info);
            }
        }
        if (_curGiftItemInfo.giftType == GiftPanelMgr.GiftType.kPlayPackage)
        {
            // The play package sets the power flag and adds a single power entry with nNum 1.
            ISingleton<UserInfoMgr>.Instance().bIsBuyPowerReward = 1;
            GetInfo info = new GetInfo();
            info.eType = GetPropType.kPower;
            info.nNum = 1;
            infoList.Add(info);
        }
        #endregion
        // No callback is passed, so closing the reward window does nothing extra.
        ISingleton<GetPanelMgr>.Instance().ShowGetPanel(infoList, null);
        // Redraws the clicked row from the saved state, which was already set to kAlreadyGet when
        // Buy was clicked.
        _curGiftItem.onRefreshButton();
        if (_curGiftItemInfo.giftType == GiftPanelMgr.GiftType.kPlayPackage)
        {
            ISingleton<UserInfoMgr>.Instance().bIsBuyPowerReward = 1;
        }

        // The package's nCost is added to the recharge total. For example, the hero package adds
        // 18.
        ISingleton<UserInfoMgr>.Instance().nRechargeTotal += _curGiftItemInfo.nCost;

        // The gift window closes after the reward window has been requested.
        ISingleton<UIWindowManager>.Instance().CloseWindow(UIWindowID.EN_UIWID_GIFT_PANEL, true, true);
    }
}
