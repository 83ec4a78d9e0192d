/*
 * Wraps one hero for the game. It holds its HeroModel, a fresh HeroController, and the initial
 * transform values it sets on the inherited BaseObject fields. When its GameObject has finished
 * loading, DownloadCompleteHandleEvent makes it the current hero in GameDataManager. The Player
 * property finds or adds the HeroPlayer on that GameObject on first use. The attack and trigger
 * hooks are empty virtuals for subclasses.
 */
using UnityEngine;

/// <summary>
/// 英雄对象：数据、控制器状态和英雄物体上的HeroPlayer.
/// </summary>
public class HeroObject : BaseObject, GameInterface
{
    public HeroModel Model { get; private set; }
    public HeroController Controller { get; private set; }

    // 冲刺攻击中
    public bool IsHeroDashAttack = false;

    // 模型显示偏移
    public Vector3 vecModelOffset;

    private HeroPlayer _player;

    public HeroObject(HeroModel model, Vector3 position)
    {
        Model = model;
        Controller = new HeroController();
        // The object registers itself as its own GameInterface, so its DownloadCompleteHandleEvent
        // is the one used.
        Interface_ = this;
        initPosition = position;
        initRotation = Quaternion.identity;
        initScale = Vector3.one;
    }

    /// <summary>
    /// 英雄物体上的HeroPlayer，没有就添加.
    /// </summary>
    public HeroPlayer Player
    {
        get
        {
            // Returns null until Obj_ exists; after that the component is found or added once and
            // then cached.
            if (_player == null && Obj_ != null)
            {
                _player = Obj_.GetComponent<HeroPlayer>();
                if (_player == null)
                {
                    _player = Obj_.AddComponent<HeroPlayer>();
                }
            }
            return _player;
        }
    }

    // 物体加载完成，成为当前英雄
    public virtual void DownloadCompleteHandleEvent()
    {
        // Each hero that finishes loading replaces the previous current hero.
        ISingleton<GameDataManager>.Instance().Hero = this;
    }

    public virtual void StartAttack(HeroStateType stateType)
    {
    }

    public virtual void TriggerEnter2D(Collider2D collider)
    {
    }

    public virtual void TriggerStay2D(Collider2D collider)
    {
    }

    public virtual void TriggerExit2D(Collider2D collider)
    {
    }
}
