/*
 * Shows the reward-received window and applies every listed reward to the player's saved data
 * while it builds one display row per reward. Each time the window is enabled it binds its two
 * buttons once, reads the GetInfo list that GetPanelMgr stored before opening the window, updates
 * UserInfoMgr for each entry, and clones the matching template under goTable. Hero fragments for a
 * hero the player already owns, and album pieces that are already unlocked, are added up during
 * the loop and paid out as diamonds after it. Either button closes the window and runs the
 * one-shot callback held by GetPanelMgr.
 */
using UnityEngine;
using System.Collections.Generic;

public class GetPanel : BaseWindow
{
    /// <summary>
    /// Parent object that CreateItem clones one template per reward entry into; rows accumulate
    /// here across the loop.
    /// </summary>
    public GameObject goTable;
    /// <summary>
    /// Template for a hero-fragment row. Its icon, name and count widgets below are written just
    /// before the template is cloned.
    /// </summary>
    public GameObject goFragmentItem;
    public UISprite sprFragmentIcon;
    public UILabel labFragmentName;
    public UILabel labFragmentNum;
    /// <summary>
    /// Templates for the album, key, diamond, power, prop and hero rows follow, each with the
    /// widgets that CreateItem fills in before cloning it.
    /// </summary>
    public GameObject goAlbum;
    public UILabel labAlbumNum;
    public GameObject goKey;
    public UISprite sprKey;
    public UILabel labKeyNum;
    public GameObject goDiamond;
    public UISprite sprDiamond;
    public UILabel labDiamondNum;
    public GameObject goPower;
    public UISprite sprPower;
    public UILabel labPowerNum;
    public GameObject goCover;
    public UISprite sprCover;
    public UILabel labCoverNum;
    public GameObject goMagnet;
    public UISprite sprMagnet;
    public UILabel labMagnetNum;
    public GameObject goRevive;
    public UISprite sprRevive;
    public UILabel labReviveNum;
    public GameObject goInvincible;
    public UISprite sprInvincible;
    public UILabel labInvincibleNum;
    public GameObject goHero;
    public UISprite sprHero;
    public UILabel labFragmentTips;
    public UILabel labAlbumTips;
    public UIButton btnClose;
    public UIButton btnSure;

    /// <summary>
    /// Running diamond totals from converting duplicate fragments and album pieces. CreateItem adds
    /// them to Diamond once after the loop and then sets both back to 0, so each opening starts
    /// from zero.
    /// </summary>
    private int _nFragmentToDiamondNum = 0;
    private int _nAlbumToDiamondNum = 0;
    /// <summary>
    /// Tracks whether the button handlers are bound, so repeated OnEnable/OnDisable cycles never
    /// bind or unbind a handler twice.
    /// </summary>
    private bool _bInitListener = false;

    // Use this for initialization
    private void Awake () 
    {
        InitData();
    }
    /**************************************************************************
     *  function:OnEnable      
     *
     *  description: 激活当前GameObject时触发          
     *  @RETURN:              None
     **************************************************************************/
    private void OnEnable()
    {
        // Buttons are bound before CreateItem runs, then the hint sound plays once the rows exist.
        initUI();
        AddListener();
        // Applies whichever list GetPanelMgr last stored. GetPanelMgr.ShowGetPanel sets that list
        // before it asks for the window, so the list is ready by the time OnEnable fires.
        CreateItem();
        ISingleton<SoundManager>.Instance().PlayAudio("effect_get_hint", false, true);

    }
    /**************************************************************************
     *  function:OnDisable      
     *
     *  description: 非激活当前GameObject时触发          
     *  @RETURN:              None	
     **************************************************************************/
    private void OnDisable()
    {
        RemoveListener();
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
     *  function:InitData      
     *
     *  description:  初始化数据类
     *  @RETURN:              None	
     **************************************************************************/
    private void InitData()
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
        // A second call while already bound returns at once.
        if(_bInitListener == true)
        {
            return;
        }
        _bInitListener = true;
        // Close and confirm both go to OnClickBtnClose, so they behave the same.
        UtilityFunction.AddButtonClickListener(btnClose, OnClickBtnClose, "effect_click_btn");      //关闭
        UtilityFunction.AddButtonClickListener(btnSure, OnClickBtnClose, "effect_click_btn");      //确定
    }
    /**************************************************************************
     *  function:RemoveListener      
     *
     *  description:  销毁消息监听
     *  @RETURN:              None	
     **************************************************************************/
    private void RemoveListener()
    {
        // Unbinding only happens if AddListener bound the handlers earlier.
        if(_bInitListener == false)
        {
            return;
        }
        _bInitListener = false;

        UtilityFunction.RemoveButtonClickListener(btnClose);
        UtilityFunction.RemoveButtonClickListener(btnSure);
    }
    /**************************************************************************
     *  function:OnClickBtnClose      
     *
     *  description:  响应按钮点击事件
     *  @RETURN:              None
     **************************************************************************/
    private void OnClickBtnClose(GameObject go)
    {
        // The window is closed first, then the callback stored by GetPanelMgr runs.
        ISingleton<UIWindowManager>.Instance().CloseWindow(UIWindowID.EN_UIWID_GET_PANEL, true, true);

        if (ISingleton<GetPanelMgr>.Instance().callback != null)
        {
            ISingleton<GetPanelMgr>.Instance().callback();
            // The callback is cleared after it runs, so it fires at most once for each
            // ShowGetPanel call, even when both buttons are pressed.
            ISingleton<GetPanelMgr>.Instance().callback = null;
        }
    }

    private void CreateItem()
    {
        // The list is shared with GetPanelMgr and is only read here. An empty list adds no rows
        // and no diamonds.
        List<GetInfo> list = ISingleton<GetPanelMgr>.Instance().getInfoList;

        for (int i = 0; i < list.Count; i++ )
        {
            GetInfo info = list[i];

            switch(info.eType)
            {
                case GetPropType.kFragment:
                    {
                        int nHeroID = 0;
                        // TryParse leaves 0 when strParam is not an integer, so a bad or
                        // non-positive hero id skips the entry with no row and no state change.
                        int.TryParse(info.strParam, out nHeroID);

                        if (nHeroID <= 0)
                        {
                            break;
                        }

                        // Icon and name come from the hero's select-screen config, and the count
                        // comes from the localized "GetPanel_GetNum" format with info.nNum.
                        SelectHeroConfig heroUI = ISingleton<SelectHeroConfigMgr>.Instance().GetSelectHeroConfigByHeroID(nHeroID);
                        sprFragmentIcon.spriteName = heroUI.strHeroIcon;
                        labFragmentName.text = heroUI.strHeroName;
                        labFragmentNum.text = ISingleton<LocalizationMgr>.Instance().GetString("GetPanel_GetNum", info.nNum);

                        HeroOwnInfo ownInfo = ISingleton<UserInfoMgr>.Instance().GetHeroOwnInfo(nHeroID);

                        // For ids 1001, 1002 and 1003 nothing is added, but the record is still
                        // written back and a row is still shown.
                        if(ownInfo.nHeroID == 1001 || ownInfo.nHeroID == 1002 || ownInfo.nHeroID == 1003)
                        {
                            //主界面展示的那三个点头哈腰出现碎片的角色不能获得碎片
                        }
                        else if(ownInfo.bGet == true)
                        {
                            //如果已获得该角色，则将碎片转化成钻石
                            _nFragmentToDiamondNum += info.nNum * ISingleton<UserInfoMgr>.Instance().FragmentToDiamond;
                        }
                        else
                        {
                            // A hero not yet owned keeps the fragments. For example, 3 stored
                            // fragments plus nNum 2 gives 5.
                            ownInfo.nFragmentNum += info.nNum;
                        }

                        // The record is written back in all three branches.
                        ISingleton<UserInfoMgr>.Instance().SetHeroOwnInfo(nHeroID, ownInfo);
                        
                        GameObject child1 = NGUITools.AddChild(goTable, goFragmentItem);
                        child1.SetActive(true);
                        break;
                    }

                case GetPropType.kAlbum:
                    {
                        // strParam is expected as "characterId,order". For example "2,3" gives
                        // character 2 and album 3. Any text that does not split into exactly two
                        // parts skips the entry.
                        string [] arrAlbum = info.strParam.Split(',');
                        if(arrAlbum.Length != 2)
                        {
                            break;
                        }

                        int nCharacterId = 0;
                        int nAlbumOrder  = 0;

                        int.TryParse(arrAlbum[0], out nCharacterId);
                        int.TryParse(arrAlbum[1], out nAlbumOrder);

                        // Count text is set on the album template before the template is cloned
                        // below.
                        labAlbumNum.text = ISingleton<LocalizationMgr>.Instance().GetString("GetPanel_GetNum", info.nNum);
        
                        // An already-unlocked album counts as a repeat. For example, with nNum 1
                        // and an AlbumToDiamond rate of 20, the repeat adds 20 to the album
                        // diamond total.
                        bool bRepeat = ISingleton<UserInfoMgr>.Instance().GetAlbumState(nCharacterId, nAlbumOrder).bUnlock;

                        if (bRepeat == true)
                        {
                            //如果是重复获得立绘碎片，则转换为钻石
                            _nAlbumToDiamondNum += info.nNum * ISingleton<UserInfoMgr>.Instance().AlbumToDiamond;
                        }
                        else
                        {
                            // A new album is marked unlocked here, so a second copy in the same
                            // list counts as a repeat.
                            ISingleton<UserInfoMgr>.Instance().SetAlbumState(nCharacterId, nAlbumOrder, true, false);
                        }
                        
                        GameObject child2 = NGUITools.AddChild(goTable, goAlbum);
                        UISprite spr = child2.transform.FindChild("sprAlbum").GetComponent<UISprite>();
                        // listAtlas is indexed by characterId - 1, so character ids start at 1.
                        // For example "2,3" uses listAtlas[1] and the sprite "Album2_3".
                        spr.atlas = listAtlas[nCharacterId-1];
                        spr.spriteName = "Album" + nCharacterId + "_" + nAlbumOrder;
                        child2.SetActive(true);
                        break;
                    }
                case GetPropType.kKey:
                    {
                        labKeyNum.text = ISingleton<LocalizationMgr>.Instance().GetString("GetPanel_GetNum", info.nNum);

                        // Keys, diamonds and power are added straight to the user totals.
                        ISingleton<UserInfoMgr>.Instance().Key += info.nNum;
                        
                        GameObject child3 = NGUITools.AddChild(goTable, goKey);
                        child3.SetActive(true);
                        break;
                    }
                case GetPropType.kDiamond:
                    {
                        labDiamondNum.text = ISingleton<LocalizationMgr>.Instance().GetString("GetPanel_GetNum", info.nNum);

                        ISingleton<UserInfoMgr>.Instance().Diamond += info.nNum;

                        GameObject child4 = NGUITools.AddChild(goTable, goDiamond);
                        child4.SetActive(true);
                        break;
                    }

                case GetPropType.kPower:
                    {
                        labPowerNum.text = ISingleton<LocalizationMgr>.Instance().GetString("GetPanel_GetNum", info.nNum);
                        ISingleton<UserInfoMgr>.Instance().Power += info.nNum;

                        GameObject child5 = NGUITools.AddChild(goTable, goPower);
                        child5.SetActive(true);
                        break;
                    }

                case GetPropType.kCover:
                    {
                        labCoverNum.text = ISingleton<LocalizationMgr>.Instance().GetString("GetPanel_GetNum", info.nNum);

                        // Prop ids 1 to 4 stand for cover, magnet, revive and invincible here.
                        // GiftPanel.OnGetInfoKey uses the same mapping in reverse. Each case reads
                        // the record, adds nNum and writes it back with SetPropInfo.
                        PropInfo propInfo = ISingleton<UserInfoMgr>.Instance().GetPropInfo(1);
                        propInfo.nNum += info.nNum;
                
                        ISingleton<UserInfoMgr>.Instance().SetPropInfo(1, propInfo);

                        GameObject child6 = NGUITools.AddChild(goTable, goCover);
                        child6.SetActive(true);
                        break;
                    }

                case GetPropType.kMagnet:
                    {
                        labMagnetNum.text = ISingleton<LocalizationMgr>.Instance().GetString("GetPanel_GetNum", info.nNum);

                        PropInfo propInfo = ISingleton<UserInfoMgr>.Instance().GetPropInfo(2); 
                        propInfo.nNum += info.nNum;

                        ISingleton<UserInfoMgr>.Instance().SetPropInfo(2, propInfo);

                        GameObject child7 = NGUITools.AddChild(goTable, goMagnet);
                        child7.SetActive(true);
                        break;
                    }
                
                case GetPropType.kRevive:
                    {
                        labReviveNum.text = ISingleton<LocalizationMgr>.Instance().GetString("GetPanel_GetNum", info.nNum);

                        PropInfo propInfo = ISingleton<UserInfoMgr>.Instance().GetPropInfo(3);
                        propInfo.nNum += info.nNum;

                        ISingleton<UserInfoMgr>.Instance().SetPropInfo(3, propInfo);

                        GameObject child8 = NGUITools.AddChild(goTable, goRevive);
                        child8.SetActive(true);
                        break;
                    }

                case GetPropType.kInvincible:
                    {
                        labInvincibleNum.text = ISingleton<LocalizationMgr>.Instance().GetString("GetPanel_GetNum", info.nNum);

                        PropInfo propInfo = ISingleton<UserInfoMgr>.Instance().GetPropInfo(4);
                        propInfo.nNum += info.nNum;

                        ISingleton<UserInfoMgr>.Instance().SetPropInfo(4, propInfo);

                        GameObject child9 = NGUITools.AddChild(goTable, goInvincible);
                        child9.SetActive(true);
                        break;
                    }
                case GetPropType.kHero:
                    {
                        int nHeroID = 0;
                        // Same parsing as the fragment case, but no positive-id check is made
                        // here.
                        int.TryParse(info.strParam, out nHeroID);

                        // A fresh record with only bGet and nHeroID set replaces whatever record
                        // was stored for this hero.
                        HeroOwnInfo heroInfo = new HeroOwnInfo();
                        heroInfo.bGet = true;
                        heroInfo.nHeroID = nHeroID;

                        ISingleton<UserInfoMgr>.Instance().SetHeroOwnInfo(nHeroID, heroInfo);

                        GameObject child10 = NGUITools.AddChild(goTable, goHero);
                        UISprite spr = child10.transform.FindChild("spr").GetComponent<UISprite>();
                        // The row sprite comes from the id. For example, hero 1012 uses
                        // "battle_hero_1012".
                        spr.spriteName = "battle_hero_" + nHeroID.ToString();
                        child10.SetActive(true);
                        break;
                    }
                case GetPropType.kNone:
                    {
                        break;
                    }

                default:
                    break;
            }
        }

        // Both conversion totals are paid together in one Diamond update. For example, 30 from
        // fragments plus 20 from albums adds 50.
        if(_nFragmentToDiamondNum + _nAlbumToDiamondNum > 0)
        {
            ISingleton<UserInfoMgr>.Instance().Diamond += _nFragmentToDiamondNum + _nAlbumToDiamondNum;
        }

        // Reset so the totals do not carry over into the next opening of the window.
        _nFragmentToDiamondNum = 0;
        _nAlbumToDiamondNum = 0;
    }

    public UISprite sprTitleText;
    /// <summary>
    /// Album atlases, one per character, in character-id order. CreateItem indexes this list by
    /// characterId - 1.
    /// </summary>
    public List<UIAtlas> listAtlas;
}
