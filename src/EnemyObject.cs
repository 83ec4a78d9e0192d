/*
 * Enemy object that holds its model. Its constructor sets itself as its own Interface_, resets the
 * initial rotation and scale, and registers with GameObjectManager, so every constructed enemy is
 * registered before anything loads. Its root transform is read from GameControl on each access.
 */
using UnityEngine;

/// <summary>
/// 敌人对象：数据、场景根节点，向GameObjectManager登记.
/// </summary>
public class EnemyObject : BaseObject, GameInterface
{
    public EnemyModel Model { get; private set; }

    protected Transform _tansform;
    protected Animator _Animator;
    public bool _IsDead = false;

    public EnemyObject(EnemyModel model, EnemyData data)
    {
        Model = model;
        Interface_ = this;
        initRotation = Quaternion.identity;
        initScale = Vector3.one;
        ISingleton<GameObjectManager>.Instance().AddEnemy(this);
    }

    // 敌人根节点
    protected Transform Root_
    {
        get { return ISingleton<GameControl>.Instance().EnemyRoot; }
    }

    // 物体加载完成
    public virtual void DownloadCompleteHandleEvent()
    {
    }

    public virtual void TriggerEnter2D(Collider2D collider)
    {
    }
}
