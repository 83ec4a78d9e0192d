/// <summary>
/// 用户数据消息类型.
/// </summary>
public enum UserInfoEventType
{
    EN_DIAMOND_CHANGE,          // 钻石变化
    EN_POWER_CHANGE,            // 体力变化
    EN_STAR_CHANGE,             // 星星变化
}
