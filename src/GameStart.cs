/*
 * Startup order is fixed. LocalizationMgr is created first, so its constructor reads the
 * localization table. Next the achievement, camera and hero-select configs are loaded. The main
 * menu is opened last.
 */
using UnityEngine;

/// <summary>
/// 游戏入口：加载本地化和配置表，打开主菜单（书本动画后渐显）.
/// </summary>
public class GameStart : MonoBehaviour
{
    void Start()
    {
        ISingleton<LocalizationMgr>.Instance();
        ISingleton<AchievementConfigMgr>.Instance().LoadResource();
        ISingleton<CameraConfig>.Instance().LoadResource();
        ISingleton<SelectHeroConfigMgr>.Instance().LoadResource();

        ISingleton<MainMenuPanelMgr>.Instance().ShowMainMenuPanelWithAlpha();
    }
}
