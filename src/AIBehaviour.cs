/*
 * Forwards Unity's per-frame Update, 2D trigger entries and animation events to the objects held
 * in its two fields. Update goes to _Interface as a BaseObject, triggers go there only when it is
 * an EnemyObject, and animation events go to _AniInterface instead; a null or mismatched field
 * makes the call do nothing.
 */
using UnityEngine;

/// <summary>
/// 敌人物体上的脚本：每帧驱动所属对象，把碰撞和动画事件交给它.
/// </summary>
public class AIBehaviour : MonoBehaviour
{
    public GameInterface _Interface;
    public object _AniInterface;

    void Update()
    {
        BaseObject owner = _Interface as BaseObject;
        if (owner != null)
        {
            owner.Update();
        }
    }

    void OnTriggerEnter2D(Collider2D collider)
    {
        EnemyObject owner = _Interface as EnemyObject;
        if (owner != null)
        {
            owner.TriggerEnter2D(collider);
        }
    }

    // 动画事件
    void OnEventPost(string eventName)
    {
        BaseObject owner = _AniInterface as BaseObject;
        if (owner != null)
        {
            owner.OnEventPost(eventName, null);
        }
    }
}
