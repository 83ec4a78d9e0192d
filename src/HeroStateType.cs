// 英雄攻击类型
public enum HeroStateType
{
    /// <summary>
    /// Passed to HeroObject.StartAttack, whose base version ignores it.
    /// </summary>
    Attack,
    MovingAttack,
    AirAttack,
}
