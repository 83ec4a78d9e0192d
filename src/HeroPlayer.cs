/*
 * Per-hero MonoBehaviour that holds flags and input values. HeroBehaviorState holds attack and
 * dash flags, HeroPermissions gates attacking, and SetHorizontalMove stores the raw horizontal
 * input unchanged.
 */
using UnityEngine;

/// <summary>
/// 英雄物体上的玩家脚本：行为状态、权限和水平移动输入.
/// </summary>
public class HeroPlayer : MonoBehaviour
{
    public HeroBehaviorState BehaviorState = new HeroBehaviorState();
    public HeroPermissions Permissions = new HeroPermissions();

    // 水平移动输入
    public float HorizontalMove;

    public void SetHorizontalMove(float fMove)
    {
        HorizontalMove = fMove;
    }
}

public class HeroBehaviorState
{
    /// <summary>
    /// Attacks are allowed from the start, while every other state flag starts false.
    /// </summary>
    public bool CanAttack = true;
    public bool Attacking;
    public bool AttackFinished;
    public bool IsBodyState;            // 刚体碰撞
    public bool IsIgnoreGravity;        // 禁用重力
    public bool SkillDashing;
    public bool SkillingDashingCanJumpOrMove;   // 技能冲刺可操作
}

public class HeroPermissions
{
    public bool AttackEnabled = true;
}
