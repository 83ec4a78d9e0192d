/// <summary>
/// 倒计时类型，TimesMgr 的键.
/// </summary>
public enum CountDownType
{
    kPower = 1,                 // 体力恢复
}
