using UnityEngine;

/// <summary>
/// 武士地鼠：攻击动作事件时打中身边的英雄.
/// </summary>
public class SusliksWarriorSkill : SusliksSkill
{
    public float attackRange = 100f;

    public void Attack()
    {
        HeroObject hero = ISingleton<GameDataManager>.Instance().Hero;
        if (Attackable && hero != null && Mathf.Abs(hero.Obj.transform.position.x - transform.position.x) <= attackRange)
        {
            Messenger.Broadcast(SystemEventType.EN_KILL_HERO, hero);
            SuccessfulAttack = true;
        }
    }
}
