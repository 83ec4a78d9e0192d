/// <summary>
/// 界面ID，预制名为 "prefab_ui_" + 去掉 "EN_UIWID_" 的小写名.
/// </summary>
public enum UIWindowID
{
    EN_UIWID_MAINMENU_PANEL,            // 主菜单
    EN_UIWID_LOGINREWARD_PANEL,         // 登录奖励
    EN_UIWID_GET_PANEL,                 // 获得
    EN_UIWID_GIFT_PANEL,                // 礼包
    EN_UIWID_GOLDFINGER_PANEL,          // 金手指
    EN_UIWID_SELECTHERO_PANEL,          // 选择英雄
    EN_UIWID_SHOP_PANEL,                // 商店
    EN_UIWID_SELECTLEVEL_PANEL,         // 选择关卡
    EN_UIWID_ACHIEVEMENT_PANEL,         // 成就
    EN_UIWID_ALBUM_PANEL,               // 图鉴
    EN_UIWID_NEWBIEGUIDEUI_PANEL,       // 新手引导
    EN_UIWID_BUYDIAMOND_PANEL,          // 购买钻石
    EN_UIWID_BUYPOWER_PANEL,            // 购买体力
    EN_UIWID_BUYKEY_PANEL,              // 购买钥匙
}
