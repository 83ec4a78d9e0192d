/// <summary>
/// 红点提示管理, 数据来自 UserInfoMgr
/// </summary>
public class NewTipsMgr : ISingleton<NewTipsMgr>
{
    public enum NewTipsType
    {
        newAchievement,         // 有可领取的成就
        newAlbum,               // 有新解锁的图鉴
        newShopCanBuyHero,      // 商店有可购买的英雄
    }

    /// <summary>
    /// Reads live state from UserInfoMgr on every call. Any type without a case, including
    /// newShopCanBuyHero, returns false.
    /// </summary>
    public bool GetNewTipsState(NewTipsType type)
    {
        switch (type)
        {
            case NewTipsType.newAchievement:
                return ISingleton<UserInfoMgr>.Instance().HasAchievementCanGet();
            case NewTipsType.newAlbum:
                return ISingleton<UserInfoMgr>.Instance().HasNewAlbum();
        }
        // newShopCanBuyHero: 项目中没有英雄何时可购买的数据
        return false;
    }
}
