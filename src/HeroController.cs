/*
 * Holds the hero's movement values: normal speed, extra skill speed and grounded state.
 * ResetObjSpeed zeroes both speeds together.
 */
using UnityEngine;

/// <summary>
/// 英雄控制器的状态（着地、速度），不含物理.
/// </summary>
public class HeroController
{
    public HeroControllerState State = new HeroControllerState();

    // 移动速度
    public Vector2 Speed;
    // 技能附加速度（冲刺）
    public Vector2 OtherSpeed;

    public void ResetObjSpeed()
    {
        Speed = Vector2.zero;
        OtherSpeed = Vector2.zero;
    }
}

public class HeroControllerState
{
    /// <summary>
    /// The hero starts as grounded until something clears this flag.
    /// </summary>
    public bool IsGrounded = true;
}
