/// <summary>
/// 武士地鼠：攻击动作事件时调用Attack.
/// </summary>
public class SusliksWarriorSkill : SusliksSkill
{
    public void Attack()
    {
    }
}
