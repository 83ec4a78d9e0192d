/*
 * The hit check needs Initialize to have set Owner before the first trigger. On contact with a
 * Hero-tagged collider, the bullet broadcasts EN_KILL_HERO and marks the owner's attack as
 * successful.
 */
using UnityEngine;

/// <summary>
/// 法师地鼠的子弹：由SusliksMageBulletManage在startTime后显示；打中英雄就报告.
/// </summary>
public class SusliksMageBullet : MonoBehaviour
{
    public float startTime;

    private SusliksMageSkill Owner;

    public void Initialize(SusliksMageSkill owner)
    {
        Owner = owner;
    }

    void OnTriggerEnter2D(Collider2D collider)
    {
        if (collider.gameObject.tag == "Hero")
        {
            // If the hero GameObject was never registered, GetHeroObject returns null and the
            // broadcast carries null.
            Messenger.Broadcast<HeroObject>(SystemEventType.EN_KILL_HERO, ISingleton<GameObjectManager>.Instance().GetHeroObject(collider.gameObject));
            Owner.SuccessfulAttack = true;
        }
    }
}
