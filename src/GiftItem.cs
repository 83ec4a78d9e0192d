/*
 * Describes one gift package and draws it as a single row: title, tips, buy button state and a
 * grid of contents. The owning panel calls SetData with the package info and a buy callback.
 * SetData clears the grid and adds a diamond row, one row per prop, one row per hero, and an "∞"
 * row for the play package. The buy button passes the stored info and this row back to that
 * callback, and onRefreshButton later redraws the button from the saved package state.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 礼包项
/// </summary>
public class GiftItemInfo { 
    public int nDiamond = 0;//钻石
    public List<PropInfo> propList = null;//道具
    public List<int> heroList = null;//角色列表
    public int nCost = 0;//礼包价格
    public string title = string.Empty;//标题
    /// <summary>
    /// Drives the buy button: only kCanGet enables it. kNoGet shows the locked text, and any other
    /// state shows the bought text.
    /// </summary>
    public AchievementGetType getType = AchievementGetType.kNoGet;//购买状态
    /// <summary>
    /// Also decides whether the limited sign and the special "∞" row appear.
    /// </summary>
    public GiftPanelMgr.GiftType giftType = GiftPanelMgr.GiftType.kFirstPunchPackage;//礼包类型
    public string strTips = string.Empty;
}

public class GiftItem : MonoBehaviour
{
    public GameObject goGrid;
    public GameObject goDiamondItem;
    public GameObject goPropItem;
    public GameObject goHeroItem;
    public GameObject goSpecialItem;
    public UILabel labTitle;
    public GameObject goSignLimit;
    public UIButton btnBuy;
    public UILabel labBtnBuy;
    public UILabel labTips;
    
    private GiftItemInfo _itemInfo = null;              //BTN数据
    /// <summary>
    /// Set by SetData and called with the stored info and this row when Buy is clicked.
    /// </summary>
    private System.Action<GiftItemInfo,GiftItem> callback = null;
    /// <summary>
    /// Keeps the Buy handler from being bound or unbound twice across enable cycles.
    /// </summary>
    private bool _bInitListener = false;

    private void Awake()
    {
        InitData();
    }
    /**************************************************************************
     *  function:OnEnable      
     *
     *  description: 激活窗口触发          
     *  @RETURN:              None
     **************************************************************************/
    private void OnEnable()
    {
        AddListener();
        initUI();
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

    /**************************************************************************
     *  function:InitData      
     *
     *  description:  初始化数据类
     *  @RETURN:              None	
     **************************************************************************/
    private void InitData()
    {

    }
    /**************************************************************************
     *  function:initUI      
     *
     *  description:  初始化界面UI
     *  @RETURN:              None	
     **************************************************************************/
    private void initUI()
    {

    }

    /**************************************************************************
     *  function:AddListener      
     *
     *  description:  添加消息监听
     *  @RETURN:              None	
     **************************************************************************/

    private void AddListener()
    {
        if(_bInitListener == true)
        {
            return;
        }

        _bInitListener = true;
        UtilityFunction.AddButtonClickListener(btnBuy, OnClickBtnBuy, "effect_click_btn");      //购买
        
    }
    /**************************************************************************
     *  function:RemoveListener      
     *
     *  description:  销毁消息监听
     *  @RETURN:              None	
     **************************************************************************/
    private void RemoveListener()
    {
        if(_bInitListener == false)
        {
            return;
        }
        _bInitListener = false;
        UtilityFunction.RemoveButtonClickListener(btnBuy);
    }

    /// <summary>
    /// Must be called before the row can act on a click, since the click handler reads _itemInfo
    /// and callback. Calling it again replaces both and rebuilds the grid from scratch.
    /// </summary>
    public void SetData(GiftItemInfo info, System.Action<GiftItemInfo, GiftItem> _callback)
    {
        //记录信息
        _itemInfo = info;
        callback = _callback;

        //刷新
        labTitle.text = _itemInfo.title;
        labTips.text = _itemInfo.strTips;
        // Enabled only for kCanGet, which is also the only branch that shows a price.
        btnBuy.isEnabled = _itemInfo.getType == AchievementGetType.kCanGet;
        if(_itemInfo.getType == AchievementGetType.kCanGet)
        {
            // The price is shown from nCost. For example, nCost 18 shows "18 元". A cost of 0
            // replaces this with the free-claim text.
            labBtnBuy.text = string.Format("[b]{0} 元[-]", _itemInfo.nCost);
            if (_itemInfo.nCost == 0)
            {
                labBtnBuy.text = string.Format("[b]免费领取[-]");
            }
        }
        else if (_itemInfo.getType == AchievementGetType.kNoGet)
        {
            labBtnBuy.text = string.Format("[b]未解锁[-]");
            labBtnBuy.effectColor = new Color(0.0f, 0.0f, 0.0f, 1.0f);
        }
        else
        {
            labBtnBuy.text = string.Format("[b]已购买[-]");
            labBtnBuy.effectColor = new Color(0.0f, 0.0f, 0.0f, 1.0f);
        }

        // The limited sign shows for the first-charge, play and hero packages, and is hidden for
        // all others.
        if ((_itemInfo.giftType == GiftPanelMgr.GiftType.kFirstPunchPackage) || (_itemInfo.giftType == GiftPanelMgr.GiftType.kPlayPackage)
            || (_itemInfo.giftType == GiftPanelMgr.GiftType.kHeroPackage))
        {
            goSignLimit.SetActive(true);
        }
        else
        {
            goSignLimit.SetActive(false);
        }
        
        //刷新道具内容
        NGUITools.DestroyChildren(goGrid.transform);
        
        // The grid was cleared just above, so only this info's contents appear. A diamond row is
        // added only when nDiamond is above 0.
        if (_itemInfo.nDiamond > 0)
        {
            //刷新钻石
            GameObject objDiamond = NGUITools.AddChild(goGrid, goDiamondItem);
            if (objDiamond != null)
            {
                UILabel labDiamondNum = objDiamond.transform.FindChild("labNum").GetComponent<UILabel>();
                labDiamondNum.text = _itemInfo.nDiamond.ToString();
                objDiamond.SetActive(true);
                // The grid is told to lay out again after each added row.
                UIGrid grid = goGrid.GetComponent<UIGrid>();
                if (grid != null)
                    grid.repositionNow = true;
            }
        }
        List<PropInfo> prop = _itemInfo.propList;
        // A null or empty prop list adds nothing. Each prop row uses the sprite "prop_" plus the
        // prop id, for example "prop_3".
        if (prop != null && prop.Count > 0) 
        {
            for (int i = 0; i < prop.Count; ++i)
            {
                //刷新道具
                GameObject objProp = NGUITools.AddChild(goGrid, goPropItem);
                if (objProp == null)
                {
                    continue;
                }
                UISprite goIcon = objProp.transform.FindChild("sprIcon").GetComponent<UISprite>();
                goIcon.spriteName = "prop_" + prop[i].nPropID;
                UILabel labNum = objProp.transform.FindChild("labNum").GetComponent<UILabel>();
                labNum.text = prop[i].nNum.ToString();
                objProp.SetActive(true);
                UIGrid grid = goGrid.GetComponent<UIGrid>();
                if (grid != null)
                    grid.repositionNow = true;
            }
        }
        List<int> hero = _itemInfo.heroList;
        // Hero rows use the sprite "hero_" plus the hero id, for example "hero_1012".
        if (hero != null && hero.Count > 0)
        {
            for (int i = 0; i < hero.Count; ++i)
            {
                //刷新角色
                GameObject objHero = NGUITools.AddChild(goGrid, goHeroItem);
                if (objHero == null)
                {
                    continue;
                }
                UISprite goIcon = objHero.transform.FindChild("sprIcon").GetComponent<UISprite>();
                goIcon.spriteName = "hero_" + hero[i];
                objHero.SetActive(true);
                UIGrid grid = goGrid.GetComponent<UIGrid>();
                if(grid != null)
                    grid.repositionNow = true;
            }
        }
        // Only the play package gets the extra row, with its count set to "∞".
        if (_itemInfo.giftType == GiftPanelMgr.GiftType.kPlayPackage)
        {
            //刷新 体力∞
            GameObject objSpecial = NGUITools.AddChild(goGrid, goSpecialItem);
            if (objSpecial != null)
            {
                UILabel labNum = objSpecial.transform.FindChild("labNum").GetComponent<UILabel>();
                labNum.text = "∞";
                objSpecial.SetActive(true);
                UIGrid grid = goGrid.GetComponent<UIGrid>();
                if (grid != null)
                    grid.repositionNow = true;
            }
            
        }
    }
    /**************************************************************************
     *  function:OnClickBtnBuy      
     *
     *  description:  响应按钮点击事件
     *  @RETURN:              None
     **************************************************************************/
    private void OnClickBtnBuy(GameObject go)
    {
        // Clicks are ignored until SetData has supplied a callback.
        if (callback != null)
             callback(_itemInfo,this);
    }

    /// <summary>
    /// Re-reads the saved state for this package, using giftType as the package id. The button
    /// stays enabled only if that state is kCanGet, and the label is set to the bought text in
    /// every case.
    /// </summary>
    public void onRefreshButton()
    {
        btnBuy.isEnabled = ISingleton<UserInfoMgr>.Instance().GetPackageIDState((int)_itemInfo.giftType) == AchievementGetType.kCanGet;
         labBtnBuy.text = string.Format("[b]已购买[-]");
         labBtnBuy.effectColor = new Color(0.0f, 0.0f, 0.0f, 1.0f);
    }
}
