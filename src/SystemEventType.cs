/// <summary>
/// 系统消息类型.
/// </summary>
public enum SystemEventType
{
    EN_CONFIG_COMPLETE,                         // 配置加载完成 <object>
    EN_HERO_ATTACK,                             // 英雄攻击
    EN_HERO_ATTACK_END,                         // 英雄攻击结束
    EN_HERO_DASH_OUT,                           // 英雄冲出
    EN_KILL_ENEMY,                              // 击杀敌人 <EnemyObject, GameObject, OperationStateCode>
    EN_KILL_HERO,                               // 英雄被杀 <HeroObject>
    EN_ON_BOSS_ENABLE,                          // BOSS激活
    EN_ON_BOSS_RELEASE,                         // BOSS释放
    EN_ON_BOSS_TRIGGER,                         // BOSS触发 <EnemyBossTrigger, int>
    EN_ON_EVENT_POST,                           // 事件投递 <BaseObject, string, string[]>
    EN_ON_HERO_FLIP,                            // 英雄转向 <bool>
    EN_ON_PROJECTILE_DESTROY,                   // 投射物销毁 <Collider2D>
    EN_SEND_AI_COLLISIONEVENT_TO_NATUREOBJECT,  // AI碰撞发给自然物体
}
