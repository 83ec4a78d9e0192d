/// <summary>
/// UI消息类型.
/// </summary>
public enum UIEventType
{
    EN_UI_BOOK_ANIM_END,                // 书本动画结束
    EN_UI_BOOK_CLOSE_ANIM_END,          // 书本合上动画结束
    EN_UI_NEWBIEGUIDEUI_NEXT,           // 新手引导下一步 <int>
    EN_UI_PWOER_COUNT_DOWN,             // 体力倒计时
    EN_UI_REDPOINTS_NEWTIPS,            // 红点刷新
}
