/// <summary>
/// 商店英雄项 (礼包界面从英雄购买界面打开时传入)
/// </summary>
public class ShopHeroItemInfo
{
}
