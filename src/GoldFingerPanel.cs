/*
 * Debug window that changes the player's data directly through UserInfoMgr. Its buttons unlock all
 * heroes, unlock all levels, reset user data, close the window, or copy the typed values into
 * diamonds, power, keys and stars. Handlers are bound through UIEventListener on enable and
 * removed on disable.
 */
using UnityEngine;

public class GoldFingerPanel : BaseWindow
{
    public UIInput inputDiamond;
    public UIInput inputPower;
    public UIInput inputKey;
    public UIInput inputStar;
    public UIButton btnOpenHero;
    public UIButton btnOpenLevel;
    public UIButton btnReset;
    public UIButton btnOK;
    public UIButton btnClose;
    /// <summary>
    /// Keeps the five handlers from being added or removed twice across enable cycles.
    /// </summary>
    private bool _bInitListener = false;

    /**************************************************************************
    *  function:OnEnable      
    *
    *  description: 激活这个GameObject时触发的回调         
    *  @RETURN:              None
    **************************************************************************/
    private void OnEnable()
    {
        AddListener();
    }
    /**************************************************************************
    *  function:OnDisable      
    *
    *  description: 禁用这个GameObject时触发的回调          
    *  @RETURN:              None	
    **************************************************************************/
    private void OnDisable()
    {
        RemoveListener();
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
        // Handlers are added to UIEventListener's onClick delegates with +=, so RemoveListener
        // must remove exactly the same methods with -=.
        UIEventListener.Get(btnOK.gameObject).onClick += OnClickBtnOK;                    //确定按钮
        UIEventListener.Get(btnOpenHero.gameObject).onClick += OnClickBtnOpenHero;    //开启全部英雄
        UIEventListener.Get(btnOpenLevel.gameObject).onClick += OnClickBtnOpenLevel;  //开启全部关卡
        UIEventListener.Get(btnReset.gameObject).onClick += OnClickBtnReset;              //数据还原
        UIEventListener.Get(btnClose.gameObject).onClick += OnClickBtnClose;              //关闭界面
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

        UIEventListener.Get(btnOK.gameObject).onClick -= OnClickBtnOK;
        UIEventListener.Get(btnOpenHero.gameObject).onClick -= OnClickBtnOpenHero;
        UIEventListener.Get(btnOpenLevel.gameObject).onClick -= OnClickBtnOpenLevel;
        UIEventListener.Get(btnReset.gameObject).onClick -= OnClickBtnReset;
        UIEventListener.Get(btnClose.gameObject).onClick -= OnClickBtnClose;
    }
    /**************************************************************************
     *  function:OnClickBtnOpenHero      
     *
     *  description:  响应按钮开启全部英雄点击事件
     *  @RETURN:              None
     **************************************************************************/
    private void OnClickBtnOpenHero(GameObject go)
    {
        // Each of these three buttons is a single UserInfoMgr call. The window stays open
        // afterwards.
        ISingleton<UserInfoMgr>.Instance().OpenAllHero();

    }
    /**************************************************************************
     *  function:OnClickBtnOpenLevel      
     *
     *  description:  响应按钮开启全部关卡点击事件
     *  @RETURN:              None
     **************************************************************************/
    private void OnClickBtnOpenLevel(GameObject go)
    {
        ISingleton<UserInfoMgr>.Instance().OpenAllLevel();

    }
    /**************************************************************************
     *  function:OnClickBtnReset      
     *
     *  description:  响应按钮重置数据点击事件
     *  @RETURN:              None
     **************************************************************************/
    private void OnClickBtnReset(GameObject go)
    {
        ISingleton<UserInfoMgr>.Instance().Reset();
    }
    /**************************************************************************
     *  function:OnClickBtnOK      
     *
     *  description:  响应按钮确定点击事件
     *  @RETURN:              None
     **************************************************************************/
    private void OnClickBtnOK(GameObject go)
    {
        UserInfoMgr user = ISingleton<UserInfoMgr>.Instance();
        // An empty field leaves that value unchanged. Non-empty text must be a valid integer,
        // because int.Parse throws on anything else and fields later in the list are then not
        // applied.
        if (string.IsNullOrEmpty(inputDiamond.value) == false)
        {
            user.Diamond = int.Parse(inputDiamond.value);
        }
        if(string.IsNullOrEmpty(inputPower.value) == false)
        {
            user.Power = int.Parse(inputPower.value);
        }
        if (string.IsNullOrEmpty(inputKey.value) == false)
        {
            user.Key = int.Parse(inputKey.value);
        }
        if (string.IsNullOrEmpty(inputStar.value) == false)
        {
            user.Star = int.Parse(inputStar.value);
        }
    }
    /**************************************************************************
     *  function:OnClickBtnClose      
     *
     *  description:  响应按钮关闭界面点击事件
     *  @RETURN:              None
     **************************************************************************/
    private void OnClickBtnClose(GameObject go)
    {
        ISingleton<UIWindowManager>.Instance().CloseWindow(UIWindowID.EN_UIWID_GOLDFINGER_PANEL, true, true);
    }
}
