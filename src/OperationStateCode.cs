/// <summary>
/// 攻击结果码.
/// </summary>
public enum OperationStateCode
{
    ScAttackHit,        // 投射物打中
    ScNormalAttackHit,  // 普通攻击打中
}
