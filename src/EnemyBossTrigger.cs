/// <summary>
/// BOSS事件.
/// </summary>
public enum EnemyBossTrigger
{
    Born,
    Hit,
    Dead,
}
