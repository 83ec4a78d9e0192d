/*
 * Shows one day of a login reward list in NGUI. SetData fills in the day label and sets the button
 * state. It then rebuilds the reward grid from the diamond and prop templates. The get button's
 * click listener is added on enable and removed on disable. A click passes the stored
 * LoginRewardItemInfo back to the callback given to SetData.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 登录奖励项
/// </summary>
public class LoginRewardItemInfo
{
    public int nDay = 0;                                                // 第几天
    public int nDiamond = 0;                                            // 钻石
    public List<PropInfo> propList = null;                              // 道具
    /// <summary>
    /// kNotGet is the default state, which shows the button disabled with the 未领取 label.
    /// </summary>
    public LoginRewardGetType eGetType = LoginRewardGetType.kNotGet;    // 领取状态
}

public class LoginRewardItem : MonoBehaviour
{
    public UILabel labDay;
    public GameObject goGrid;
    public GameObject goDiamondItem;
    public GameObject goPropItem;
    public UIButton btnGet;
    public UILabel labBtnGet;

    private LoginRewardItemInfo _itemInfo = null;
    private System.Action<LoginRewardItemInfo> _callback = null;
    private bool _bInitListener = false;

    private void OnEnable()
    {
        AddListener();
    }

    private void OnDisable()
    {
        RemoveListener();
    }

    private void AddListener()
    {
        // The flag stops a second registration if OnEnable runs again without OnDisable.
        if (_bInitListener == true)
        {
            return;
        }
        _bInitListener = true;
        UtilityFunction.AddButtonClickListener(btnGet, OnClickBtnGet, "effect_click_btn");      //领取
    }

    private void RemoveListener()
    {
        if (_bInitListener == false)
        {
            return;
        }
        _bInitListener = false;
        UtilityFunction.RemoveButtonClickListener(btnGet);
    }

    public void SetData(LoginRewardItemInfo info, System.Action<LoginRewardItemInfo> callback)
    {
        _itemInfo = info;
        _callback = callback;

        labDay.text = string.Format("[b]第{0}天[-]", info.nDay);

        // 只有可领取的那天按钮可用
        btnGet.isEnabled = info.eGetType == LoginRewardGetType.kCanGet;
        // The button text follows the state: kCanGet shows 领取, kGot shows 已领取, and any other state
        // shows 未领取.
        if (info.eGetType == LoginRewardGetType.kCanGet)
        {
            labBtnGet.text = "[b]领取[-]";
        }
        else if (info.eGetType == LoginRewardGetType.kGot)
        {
            labBtnGet.text = "[b]已领取[-]";
        }
        else
        {
            labBtnGet.text = "[b]未领取[-]";
        }

        //刷新奖励内容
        NGUITools.DestroyChildren(goGrid.transform);

        // The old children are destroyed first, so each call rebuilds the grid from scratch. The
        // diamond entry, when there is one, comes before the props. A diamond count of zero or
        // less adds no diamond entry.
        if (info.nDiamond > 0)
        {
            // The templates are cloned under goGrid and then activated. Each clone must have a
            // child named labNum, and prop clones also need sprIcon.
            GameObject objDiamond = NGUITools.AddChild(goGrid, goDiamondItem);
            objDiamond.transform.FindChild("labNum").GetComponent<UILabel>().text = info.nDiamond.ToString();
            objDiamond.SetActive(true);
        }

        List<PropInfo> prop = info.propList;
        if (prop != null)
        {
            for (int i = 0; i < prop.Count; ++i)
            {
                GameObject objProp = NGUITools.AddChild(goGrid, goPropItem);
                // The sprite name is built from the prop id: an nPropID of 12 gives "prop_12".
                objProp.transform.FindChild("sprIcon").GetComponent<UISprite>().spriteName = "prop_" + prop[i].nPropID;
                objProp.transform.FindChild("labNum").GetComponent<UILabel>().text = prop[i].nNum.ToString();
                objProp.SetActive(true);
            }
        }

        UIGrid grid = goGrid.GetComponent<UIGrid>();
        // This asks NGUI's UIGrid to lay out the new children again.
        if (grid != null)
            grid.repositionNow = true;
    }

    private void OnClickBtnGet(GameObject go)
    {
        // If SetData has not been called, no callback is stored and the click does nothing.
        if (_callback != null)
            _callback(_itemInfo);
    }
}
