/*
 * Shows an eight-day login reward list and hands out the reward the player taps. Each enable
 * registers the close button, sets the localized title and calls GetData, which rebuilds one item
 * per day from the fixed table in GetLoginRewardByDays and remembers the claimable day in
 * _nSignDay. A tap on an item's get button reaches OnClickGetBtn, which records that day with
 * UserInfoMgr, builds the list of gains for the get panel, reports diamonds to the SDK and calls
 * GetData again to redraw the list.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 累计登录奖励Panel.
/// </summary>
public class LoginRewardPanel : BaseWindow
{
    public GameObject goGrid = null;               // 父节点
    public GameObject goItem = null;               // 子节点

    public UIScrollView scrollView = null;         // 主(触控)滚动View
    public UIScrollBar scrollbar = null;           // 滚动条
    public UIButton btnClose = null;               // 关闭按钮
    /// <summary>
    /// Claimable day found by the most recent GetData. If several days are claimable, the highest
    /// one wins; if none is, the earlier value is kept.
    /// </summary>
    private int _nSignDay = 0;                     // 签到天数

    /// <summary>
    /// Guards AddListener and RemoveListener so the close button is registered at most once per
    /// enable/disable pair.
    /// </summary>
    private bool _bInitListener = false;           // 监听标容

    public UILabel labTitle = null;

    private void Awake()
    {
        InitData();
    }

    private void Start()
    {
        // 设置ScrollView的Panel的层级关系
        UIPanel panel = transform.GetComponent<UIPanel>();
        if(panel!=null)
        {
            // Puts the scroll view's panel one depth above this window's panel, so the scrolled
            // items draw over this panel's widgets.
            scrollView.panel.depth = panel.depth + 1;
        }
    }

    private void OnEnable()
    {
        AddListener();

        InitUI();

        // The list is rebuilt on every enable, so claim states come fresh from UserInfoMgr each
        // time the panel reopens.
        GetData();
    }

    private void OnDisable()
    {
        RemoveListener();
    }

    private void InitData()
    {
    }

    private void InitUI()
    {
        labTitle.text = "[b]" + ISingleton<LocalizationMgr>.Instance().GetString("LoginRewardPanel_Title") + "[-]";
    }

    private void AddListener()
    {
        if (_bInitListener)
            return;

        _bInitListener = true;

        UtilityFunction.AddButtonClickListener(btnClose, OnClickCloseBtn, "effect_click_btn");
    }

    private void RemoveListener()
    {
        if (!_bInitListener)
            return;

        _bInitListener = false;

        UtilityFunction.RemoveButtonClickListener(btnClose);
    }

    /// <summary>
    /// 点击关闭按钮.
    /// </summary>
    /// <param name="go"></param>
    private void OnClickCloseBtn(GameObject go)
    {
        ISingleton<UIWindowManager>.Instance().CloseWindow(UIWindowID.EN_UIWID_LOGINREWARD_PANEL);
    }

    /// <summary>
    /// 点击获取按钮.
    /// </summary>
    /// <param name="itemInfo"></param>
    private void OnClickGetBtn(LoginRewardItemInfo itemInfo)
    {
        // Records the sign-in for _nSignDay from the last GetData, not for itemInfo.nDay, so it
        // depends on the list having been built before any tap.
        ISingleton<UserInfoMgr>.Instance().SetSignIn(_nSignDay);

        int diamond = itemInfo.nDiamond;
        List<PropInfo> propList = itemInfo.propList;

        List<GetInfo> getList = new List<GetInfo>();

        // Day 2 adds a hero entry ahead of the diamonds. The table gives day 2 ten diamonds and no
        // prop list, so getList ends with two entries: hero, then diamonds.
        if(_nSignDay==2)
        {
            GetInfo getInfo = new GetInfo();
            getInfo.eType = GetPropType.kHero;
            getInfo.strParam = "1005";
            getInfo.nNum = 1;
            getList.Add(getInfo);
        }

        if (diamond > 0)
        {
            GetInfo getInfo = new GetInfo();
            getInfo.eType = GetPropType.kDiamond;
            getInfo.nNum = diamond;
            getList.Add(getInfo);
        }

        // The null check matters because days without props (day 2) leave propList unset. Each
        // prop becomes one entry whose type comes from OnGetInfoKey; for example, day 3 yields
        // diamonds, kMagnet x2 and kRevive x2.
        if (propList != null && propList.Count > 0)
        {
            for (int i = 0; i < propList.Count; i++)
            {
                GetInfo getInfo = new GetInfo();
                getInfo.eType = OnGetInfoKey(propList[i].nPropID);
                getInfo.nNum = propList[i].nNum;
                getList.Add(getInfo);
            }
        }

        // The get panel is shown once with every gain collected above, in the order hero,
        // diamonds, props.
        ISingleton<GetPanelMgr>.Instance().ShowGetPanel(getList);

        if (diamond > 0)
        {
            // The diamond gain is reported to the SDK only when the day pays diamonds, so days 5
            // and 8 report nothing.
            SDKController.GetSingleton().GainDiamondDataEye("签到奖励", diamond, ISingleton<UserInfoMgr>.Instance().Diamond);
        }


        // Rebuilds the list from UserInfoMgr so it reflects the sign-in just recorded.
        GetData();

        SDKController.GetSingleton().CustomEventStatDE(CustomEventStatDEType.ClickLoginReward,string.Empty);
    }

    /// <summary>
    /// 取得物品的类型.
    /// </summary>
    /// <param name="propId"></param>
    /// <returns></returns>
    private GetPropType OnGetInfoKey(int propId)
    {
        // Maps prop IDs 1 to 4 to kCover, kMagnet, kRevive and kInvincible; any other ID falls
        // back to kCover.
        GetPropType type = GetPropType.kCover;

        if (propId == 1)
        {
            type = GetPropType.kCover;
        }
        else if (propId == 2)
        {
            type = GetPropType.kMagnet;
        }
        else if (propId == 3)
        {
            type = GetPropType.kRevive;
        }
        else if (propId == 4)
        {
            type = GetPropType.kInvincible;
        }

        return type;
    }

    /// <summary>
    /// 取得数据，刷新UI.
    /// </summary>
    private void GetData()
    {
        // Old items are destroyed first, so repeated calls do not stack rows.
        NGUITools.DestroyChildren(goGrid.transform);

        // Covers days 1 through 8, matching the eight cases of GetLoginRewardByDays.
        for(int i=0;i<8;i++)
        {
            int day = (i + 1);
            LoginRewardItemInfo itemInfo = this.GetLoginRewardByDays(day);

            GameObject goAchieveItem = NGUITools.AddChild(goGrid, goItem);
            // A day whose item or LoginRewardItem script is missing is skipped, so the grid can
            // hold fewer than eight rows.
            if (goAchieveItem == null)
                continue;

            LoginRewardItem itemScript = goAchieveItem.GetComponent<LoginRewardItem>();
            if (itemScript == null)
                continue;

            itemScript.SetData(itemInfo, OnClickGetBtn);

            if(itemInfo.eGetType == LoginRewardGetType.kCanGet)
            {
                _nSignDay = itemInfo.nDay;
            }
        }

        // Asks the UIGrid to lay out the new children on its next update.
        goGrid.GetComponent<UIGrid>().repositionNow = true;

        UIParticleSystemControl script = transform.GetComponent< UIParticleSystemControl>();
        if (script != null)
        {
            // Re-collects particle systems and reapplies their sorting order, so particles under
            // the freshly added items are included.
            script.GetUIParticleSystemTypeArray();
            script.SetOrder();
        }
    }

    /// <summary>
    /// Sets the scrollbar by day after a 0.3 s wait. Day 1 gives 0, day 8 gives 1, and other days
    /// give (nDays - 2) x 0.2, so day 2 is 0, day 5 is 0.6 and day 7 is 1.0.
    /// </summary>
    private IEnumerator onChangeScrollbar(int nDays)
    {
        yield return new WaitForSeconds(0.3f);
        float value = 0.0f;
        if(nDays == 1)
        {
            value = 0.0f;
        }
        else if (nDays == 8)
        {
            value = 1.0f;
        }
        else
        {
            value = (nDays - 2) * 0.2f;
        }
        scrollbar.value = value;
    }

    /// <summary>
    /// 取得登录奖励数据.
    /// </summary>
    /// <param name="nDays"></param>
    /// <returns></returns>
    private LoginRewardItemInfo GetLoginRewardByDays(int nDays)
    {
        // Returns a new info for days 1 to 8 from a hard-coded table of diamonds and props, with
        // eGetType read from UserInfoMgr. Any other day falls to default and comes back with every
        // field unset, including a null propList.
        LoginRewardItemInfo info = new LoginRewardItemInfo();
        List<PropInfo> propList = new List<PropInfo>();

        switch (nDays)
        {
            case 1:
                info.nDay = nDays;
                info.nDiamond = 10;
                PropInfo prop = new PropInfo();
                prop.nPropID = 1;
                prop.nNum = 1;

                propList.Add(prop);
                info.propList = propList;

                info.eGetType = ISingleton<UserInfoMgr>.Instance().GetSignIn(nDays);
                break;
            // Day 2 has diamonds only; propList stays null, which OnClickGetBtn checks for.
            case 2:
                info.nDay = nDays;
                info.nDiamond = 10;
                info.eGetType = ISingleton<UserInfoMgr>.Instance().GetSignIn(nDays);
                break;
            case 3:
                info.nDay = nDays;
                info.nDiamond = 10;
                PropInfo prop13 = new PropInfo();
                prop13.nPropID = 2;
                prop13.nNum = 2;
                propList.Add(prop13);

                PropInfo prop23 = new PropInfo();
                prop23.nPropID = 3;
                prop23.nNum = 2;
                propList.Add(prop23);

                info.propList = propList;

                info.eGetType = ISingleton<UserInfoMgr>.Instance().GetSignIn(nDays);

                break;
            case 4:
                info.nDay = nDays;
                info.nDiamond = 10;
                PropInfo prop14 = new PropInfo();
                prop14.nPropID = 4;
                prop14.nNum = 2;
                propList.Add(prop14);

                info.propList = propList;

                info.eGetType = ISingleton<UserInfoMgr>.Instance().GetSignIn(nDays);

                break;
            case 5:
                info.nDay = nDays;
                info.nDiamond = 0;
                PropInfo prop15 = new PropInfo();
                prop15.nPropID = 1;
                prop15.nNum = 2;
                propList.Add(prop15);

                PropInfo prop25 = new PropInfo();
                prop25.nPropID = 3;
                prop25.nNum = 2;
                propList.Add(prop25);

                info.propList = propList;

                info.eGetType = ISingleton<UserInfoMgr>.Instance().GetSignIn(nDays);

                break;
            case 6:
                info.nDay = nDays;
                info.nDiamond = 20;
                PropInfo prop16 = new PropInfo();
                prop16.nPropID = 4;
                prop16.nNum = 1;
                propList.Add(prop16);

                info.propList = propList;

                info.eGetType = ISingleton<UserInfoMgr>.Instance().GetSignIn(nDays);

                break;
            case 7:
                info.nDay = nDays;
                info.nDiamond = 10;
                PropInfo prop17 = new PropInfo();
                prop17.nPropID = 4;
                prop17.nNum = 3;
                propList.Add(prop17);

                info.propList = propList;

                info.eGetType = ISingleton<UserInfoMgr>.Instance().GetSignIn(nDays);

                break;
            case 8:
                info.nDay = nDays;
                info.nDiamond = 0;
                PropInfo prop18 = new PropInfo();
                prop18.nPropID = 1;
                prop18.nNum = 1;
                propList.Add(prop18);

                PropInfo prop28 = new PropInfo();
                prop28.nPropID = 2;
                prop28.nNum = 1;
                propList.Add(prop28);

                info.propList = propList;

                info.eGetType = ISingleton<UserInfoMgr>.Instance().GetSignIn(nDays);

                break;
            default:
                break;
        }

        return info;
    }
}
