using UnityEngine;
using GALNELOR;

/// <summary>
/// 法师地鼠的子弹：startTime后出现，再过TimeToLive销毁；打中英雄就报告.
/// </summary>
public class SusliksMageBullet : MonoBehaviour
{
    public float startTime;
    public float TimeToLive = 2f;

    private SusliksMageSkill Owner;

    public void Initialize(SusliksMageSkill owner)
    {
        Owner = owner;
        GameObject go = gameObject;
        GameTimerScheduler.Start(startTime + TimeToLive, () =>
        {
            Destroy(go);
        });
    }

    void OnTriggerEnter2D(Collider2D collider)
    {
        if (collider.gameObject.tag == "Hero")
        {
            Messenger.Broadcast<HeroObject>(SystemEventType.EN_KILL_HERO, ISingleton<GameObjectManager>.Instance().GetHeroObject(collider.gameObject));
            Owner.SuccessfulAttack = true;
        }
    }
}
