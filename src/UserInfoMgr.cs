/*
 * Holds the player's profile in one singleton: diamonds, power, stars, keys, owned heroes, album
 * pieces, props, achievement and gift-package states, the eight login rewards and unlocked levels.
 * The constructor and Reset both fill it through InitData. The Diamond, Power and Star setters
 * broadcast a Messenger event only on a real change. Power also adds or removes the single kPower
 * countdown in TimesMgr, whose finishing callback adds one point back through the same setter.
 * Login-reward slots are advanced lazily each time they are read.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

// 用户数据 (只在内存中, 不存档)

public enum GetPropType
{
    kNone = 0,
    kFragment,          // 英雄碎片
    kAlbum,             // 图鉴碎片
    kKey,               // 钥匙
    kDiamond,           // 钻石
    kPower,             // 体力
    kCover,             // 道具1
    kMagnet,            // 道具2
    kRevive,            // 道具3
    kInvincible,        // 道具4
    kHero,              // 英雄
}

// 状态只前进: 未达成 -> 可领取 -> 已领取
public enum AchievementGetType
{
    /// <summary>
    /// SetAchievementState and SetPackageIDState compare these values numerically, so kNoGet &lt;
    /// kCanGet &lt; kAlreadyGet must stay in this order.
    /// </summary>
    kNoGet = 0,         // 未达成/未解锁
    kCanGet = 1,        // 可领取/可购买
    kAlreadyGet = 2,    // 已领取/已购买
}

public enum LoginRewardGetType
{
    kNotGet = 0,        // 未到
    kCanGet,            // 可领取
    kGot,               // 已领取
}

public class HeroOwnInfo
{
    public int nHeroID = 0;
    public bool bGet = false;
    public int nFragmentNum = 0;        // 未获得英雄的碎片数
}

public class PropInfo
{
    public int nPropID = 0;
    public int nNum = 0;
}

public class AlbumInfo
{
    public bool bUnlock = false;        // 已解锁
    public bool bNew = false;           // 新获得(未查看)
}

public class UserInfoMgr : ISingleton<UserInfoMgr>
{
    public const int POWER_RECOVER_SECONDS = 300;       // 体力恢复1点的间隔(秒)
    /// <summary>
    /// Also the starting power in the constructor and Reset; the Power setter does not clamp to it,
    /// and any value at or above it just removes the countdown.
    /// </summary>
    public readonly int PowerLimit = 10;                // 体力上限
    public readonly int FragmentToDiamond = 10;         // 已有英雄的碎片 -> 钻石
    public readonly int AlbumToDiamond = 5;             // 重复图鉴碎片 -> 钻石

    private int _nDiamond = 0;
    private int _nPower = 0;
    private int _nStar = 0;
    public int Key = 0;
    public int CurrLevelID = 0;
    public int nRechargeTotal = 0;
    public int bIsBuyPowerReward = 0;                   // 畅玩礼包(1 = 已购买)
    public DateTime dtLastSignIn;                       // 上次签到时间

    private Dictionary<int, HeroOwnInfo> _dictHero = new Dictionary<int, HeroOwnInfo>();
    /// <summary>
    /// Keyed by nCharacterID * 1000 + nOrder, e.g. character 3, order 12 gives 3012; keys stay
    /// distinct only while nOrder is 0 to 999.
    /// </summary>
    private Dictionary<int, AlbumInfo> _dictAlbum = new Dictionary<int, AlbumInfo>();
    private Dictionary<int, PropInfo> _dictProp = new Dictionary<int, PropInfo>();
    private Dictionary<int, AchievementGetType> _dictAchievement = new Dictionary<int, AchievementGetType>();
    private Dictionary<int, AchievementGetType> _dictPackage = new Dictionary<int, AchievementGetType>();
    /// <summary>
    /// Index i holds day i + 1; GetSignIn and SetSignIn take the 1-based day, so a day outside 1 to
    /// 8 throws IndexOutOfRangeException.
    /// </summary>
    private LoginRewardGetType[] _arrSignIn = new LoginRewardGetType[8];
    private List<int> _listOpenLevel = new List<int>();

    public UserInfoMgr()
    {
        // Assigned to the field, not the property, so construction broadcasts nothing and starts
        // no countdown.
        _nPower = PowerLimit;
        InitData();
    }

    // 首次启动的数据 (钻石/体力/星星除外)
    private void InitData()
    {
        Key = 0;
        CurrLevelID = 1001;
        nRechargeTotal = 0;
        bIsBuyPowerReward = 0;
        dtLastSignIn = DateTime.MinValue;

        _dictHero.Clear();
        HeroOwnInfo hero = new HeroOwnInfo();
        hero.nHeroID = 1001;
        hero.bGet = true;
        _dictHero[1001] = hero;

        _dictAlbum.Clear();
        _dictAchievement.Clear();

        _dictProp.Clear();
        for (int i = 1; i <= 4; i++)
        {
            PropInfo prop = new PropInfo();
            prop.nPropID = i;
            _dictProp[i] = prop;
        }

        // 礼包: 七日礼包要领完第7天登录奖励才可购买
        _dictPackage.Clear();
        foreach (GiftPanelMgr.GiftType type in Enum.GetValues(typeof(GiftPanelMgr.GiftType)))
        {
            _dictPackage[(int)type] = AchievementGetType.kCanGet;
        }
        _dictPackage[(int)GiftPanelMgr.GiftType.kSevenDaysPackage] = AchievementGetType.kNoGet;

        // 签到: 第1天在 UpdateSignIn 中变为可领取
        for (int i = 0; i < _arrSignIn.Length; i++)
        {
            _arrSignIn[i] = LoginRewardGetType.kNotGet;
        }

        _listOpenLevel.Clear();
        _listOpenLevel.Add(1001);
    }

    public int Diamond
    {
        get { return _nDiamond; }
        set
        {
            // Equal values return early, so listeners see only real changes; Power and Star work
            // the same way.
            if (_nDiamond == value)
                return;
            _nDiamond = value;
            Messenger.Broadcast(UserInfoEventType.EN_DIAMOND_CHANGE);
        }
    }

    public int Power
    {
        get { return _nPower; }
        set
        {
            if (_nPower == value)
                return;
            _nPower = value;
            Messenger.Broadcast(UserInfoEventType.EN_POWER_CHANGE);
            UpdatePowerCountDown();
        }
    }

    public int Star
    {
        get { return _nStar; }
        set
        {
            if (_nStar == value)
                return;
            _nStar = value;
            Messenger.Broadcast(UserInfoEventType.EN_STAR_CHANGE);
        }
    }

    // 体力不满时保持一个 kPower 倒计时 (非运行状态 TimesMgr 为空)
    private void UpdatePowerCountDown()
    {
        TimesMgr timesMgr = TimesMgr.Instance();
        if (timesMgr == null)
            return;

        // Below the limit a countdown is added only when GetInfo finds none, so spending more
        // power while one runs neither restarts nor stacks it.
        if (_nPower >= PowerLimit)
        {
            timesMgr.RemoveEvent(CountDownType.kPower);
        }
        else if (timesMgr.GetInfo(CountDownType.kPower) == null)
        {
            timesMgr.AddEvent(CountDownType.kPower, new TimesMgrItemInfo(TimesMgr.ConvertSToMS(POWER_RECOVER_SECONDS), OnPowerCountDown));
            Messenger.Broadcast(UIEventType.EN_UI_PWOER_COUNT_DOWN);
        }
    }

    private void OnPowerCountDown(TimesMgrItemInfo info, bool bFinish)
    {
        if (bFinish)
        {
            // Goes through the setter, which broadcasts EN_POWER_CHANGE and calls
            // UpdatePowerCountDown to start the next countdown while still below the limit.
            Power += 1;
        }
        Messenger.Broadcast(UIEventType.EN_UI_PWOER_COUNT_DOWN);
    }

    /// <summary>
    /// An unknown hero gets a fresh unowned object that is not stored; changes to it are kept only
    /// if passed to SetHeroOwnInfo.
    /// </summary>
    public HeroOwnInfo GetHeroOwnInfo(int nHeroID)
    {
        HeroOwnInfo info = null;
        if (!_dictHero.TryGetValue(nHeroID, out info))
        {
            info = new HeroOwnInfo();
            info.nHeroID = nHeroID;
        }
        return info;
    }

    public void SetHeroOwnInfo(int nHeroID, HeroOwnInfo info)
    {
        _dictHero[nHeroID] = info;
    }

    public AlbumInfo GetAlbumState(int nCharacterID, int nOrder)
    {
        AlbumInfo info = null;
        // A missing key gives a new locked, not-new AlbumInfo without storing it.
        if (!_dictAlbum.TryGetValue(nCharacterID * 1000 + nOrder, out info))
        {
            info = new AlbumInfo();
        }
        return info;
    }

    public void SetAlbumState(int nCharacterID, int nOrder, bool bUnlock, bool bNew)
    {
        AlbumInfo info = new AlbumInfo();
        info.bUnlock = bUnlock;
        info.bNew = bNew;
        _dictAlbum[nCharacterID * 1000 + nOrder] = info;
        Messenger.Broadcast(UIEventType.EN_UI_REDPOINTS_NEWTIPS);
    }

    public bool HasNewAlbum()
    {
        foreach (AlbumInfo info in _dictAlbum.Values)
        {
            if (info.bUnlock && info.bNew)
                return true;
        }
        return false;
    }

    public PropInfo GetPropInfo(int nPropID)
    {
        // Only IDs 1 to 4 exist after InitData; any other ID throws KeyNotFoundException unless
        // SetPropInfo added it.
        return _dictProp[nPropID];
    }

    public void SetPropInfo(int nPropID, PropInfo info)
    {
        _dictProp[nPropID] = info;
    }

    public AchievementGetType GetAchievementState(int nID)
    {
        AchievementGetType type = AchievementGetType.kNoGet;
        // For an unknown ID TryGetValue writes default(AchievementGetType), kNoGet, so unknown
        // achievements read as not reached.
        _dictAchievement.TryGetValue(nID, out type);
        return type;
    }

    public void SetAchievementState(int nID, AchievementGetType type)
    {
        // 每帧都可能设置 kCanGet, 已领取的不退回
        if (type <= GetAchievementState(nID))
            return;
        // Example: a stored kAlreadyGet (2) with an incoming kCanGet (1) returns above with no
        // broadcast; kNoGet is never stored, as it cannot exceed the default.
        _dictAchievement[nID] = type;
        Messenger.Broadcast(UIEventType.EN_UI_REDPOINTS_NEWTIPS);
    }

    public bool HasAchievementCanGet()
    {
        return _dictAchievement.ContainsValue(AchievementGetType.kCanGet);
    }

    public AchievementGetType GetPackageIDState(int nPackageID)
    {
        AchievementGetType type = AchievementGetType.kNoGet;
        _dictPackage.TryGetValue(nPackageID, out type);
        return type;
    }

    public void SetPackageIDState(int nPackageID, AchievementGetType type)
    {
        // GiftPanel 每次打开都会把七日礼包设为 kCanGet, 已购买的不退回
        if (type > GetPackageIDState(nPackageID))
        {
            // Unlike SetAchievementState, no red-point event is broadcast.
            _dictPackage[nPackageID] = type;
        }
    }

    // 登录奖励 (第1~8天)
    public LoginRewardGetType GetSignIn(int nDay)
    {
        // Reading any day may first turn the next unclaimed day into kCanGet.
        UpdateSignIn();
        return _arrSignIn[nDay - 1];
    }

    public void SetSignIn(int nDay)
    {
        // Overwrites the slot with kGot whatever its state; stamping now keeps UpdateSignIn from
        // opening another day until the date changes.
        _arrSignIn[nDay - 1] = LoginRewardGetType.kGot;
        dtLastSignIn = DateTime.Now;
    }

    public bool CanSignIn()
    {
        UpdateSignIn();
        return Array.IndexOf(_arrSignIn, LoginRewardGetType.kCanGet) >= 0;
    }

    // 上次签到之后的新一天: 下一天变为可领取 (一天一个)
    private void UpdateSignIn()
    {
        // Example: after claiming day 1 today this returns for the rest of today; tomorrow, with
        // no kCanGet slot waiting, index 1 (day 2) opens. Missed days are not made up, and once
        // all eight are claimed IndexOf gives -1 and nothing changes.
        if (DateTime.Now.Date <= dtLastSignIn.Date || Array.IndexOf(_arrSignIn, LoginRewardGetType.kCanGet) >= 0)
            return;

        int nIndex = Array.IndexOf(_arrSignIn, LoginRewardGetType.kNotGet);
        if (nIndex >= 0)
        {
            _arrSignIn[nIndex] = LoginRewardGetType.kCanGet;
        }
    }

    public bool IsLevelOpen(int nLevelID)
    {
        return _listOpenLevel.Contains(nLevelID);
    }

    // 关卡表: 第一行表头, 之后每行一个关卡ID
    public void OpenAllLevel()
    {
        TextAsset text = Resources.Load("Data/LevelConfig") as TextAsset;
        if (text == null)
            return;

        // Splitting on '\n' leaves any '\r', so lines are trimmed before parsing; index 0 is the
        // header, and blank or non-numeric lines and IDs already open are skipped.
        string[] arrLine = text.text.Split('\n');
        for (int i = 1; i < arrLine.Length; i++)
        {
            int nLevelID = 0;
            if (int.TryParse(arrLine[i].Trim(), out nLevelID) && !_listOpenLevel.Contains(nLevelID))
            {
                _listOpenLevel.Add(nLevelID);
            }
        }
    }

    public void OpenAllHero()
    {
        // Each configured hero is replaced by a new owned entry, so any fragment count stored for
        // it resets to 0.
        List<SelectHeroConfig> list = ISingleton<SelectHeroConfigMgr>.Instance().GetSelectHeroConfigList();
        for (int i = 0; i < list.Count; i++)
        {
            HeroOwnInfo info = new HeroOwnInfo();
            info.nHeroID = list[i].nHeroID;
            info.bGet = true;
            SetHeroOwnInfo(info.nHeroID, info);
        }
    }

    // 数据还原为首次启动
    public void Reset()
    {
        // The three properties then go through their setters, so each broadcasts only if it
        // changed, and a Power change to the limit removes the countdown; the final broadcast
        // covers the cleared albums and achievements.
        InitData();
        Diamond = 0;
        Power = PowerLimit;
        Star = 0;
        Messenger.Broadcast(UIEventType.EN_UI_REDPOINTS_NEWTIPS);
    }
}
