/// <summary>
/// 新手引导界面的管理类
/// </summary>
public class NewbieGuideUIPanelMgr : ISingleton<NewbieGuideUIPanelMgr>
{
    public int Index = 0;       // 当前引导步骤
}
