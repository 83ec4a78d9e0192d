/*
 * Runs the hero's melee attack on a trigger collider, choosing on each attack event between a
 * standing strike and a dash. The collider is switched off when an attack starts and is only on
 * during either coroutine's active window. Contacts within CollisionMask during that window become
 * enemy-kill or nature-collision broadcasts. A dash adds controller speed, plays the effect for
 * the current facing and sets a 0.4 s lockout that Update counts down. The dash-out event cancels
 * a running dash.
 */
using UnityEngine;
using System.Collections;
using System.Diagnostics;
using GALNELOR;

public class TroubleBearSkill : MonoBehaviour
{
    public LayerMask CollisionMask;

    public GameObject Owner;

    #region 拉斐尔技能

    // 冲刺速度
    public Vector2 DashSpeed = Vector2.zero;

    // 动作时间
    public float AttackAnimatorDuration = 0.10f;

    // 技能时间
    public float SkillDuration = 2f;

    /// <summary>
    /// Passed as the standing strike's time; its hit window lasts this value minus 0.25, so the
    /// default 0.3 gives 0.05 s.
    /// </summary>
    public float IdleAttackWaitTime = 0.3f;

    private float nMoveAttackWaitTime = 0.4f;

    // Debug时间
    Stopwatch sw = new Stopwatch();

    //是否朝右方
    private bool bIsHeroFacingRight = true;

    #endregion

    Collider2D colider_;

    Coroutine AttackCoroutine_;

    /// <summary>
    /// True for the whole standing strike, including its first wait, so CloseAttack leaves that
    /// strike to finish on its own.
    /// </summary>
    bool IsIdleAttack = false;   //是否为静止攻击处理

    int nCurrTimeMilliSecond = 0;

    // 左右喷射的效果
    public ParticleSystem leftEffectPrefab;
    public ParticleSystem rightEffectPrefab;

    /// <summary>
    /// Seconds left in the dash lockout; Attack ignores events while it is non-zero, and Update
    /// pins it to exactly zero once it runs out.
    /// </summary>
    float fEscapeTime;

    void OnEnable()
    {
        if (colider_ == null)
        {
            colider_ = gameObject.GetComponent<Collider2D>();
        }
        Messenger.AddListener(Attack, SystemEventType.EN_HERO_ATTACK);
        Messenger.AddListener(CloseAttack, SystemEventType.EN_HERO_DASH_OUT);
        Messenger.AddListener<bool>(OnHeroFlip, SystemEventType.EN_ON_HERO_FLIP);
        Messenger.AddListener< BaseObject, string, string[]>(OnEventPost, SystemEventType.EN_ON_EVENT_POST);
        // Resets any dash left from a previous activation; if AttackFinished is already set,
        // CloseAttack only re-enables attacking.
        if (ISingleton<GameDataManager>.Instance().Hero != null)
        {
            ISingleton<GameDataManager>.Instance().Hero.IsHeroDashAttack = false;
            CloseAttack();
        }
    }
    void OnDisable()
    {
        Messenger.RemoveListener(Attack, SystemEventType.EN_HERO_ATTACK);
        Messenger.RemoveListener(CloseAttack, SystemEventType.EN_HERO_DASH_OUT);
        Messenger.RemoveListener<bool>(OnHeroFlip, SystemEventType.EN_ON_HERO_FLIP);
        Messenger.RemoveListener<BaseObject, string, string[]>(OnEventPost, SystemEventType.EN_ON_EVENT_POST);
    }

    void OnEventPost(BaseObject owner, string eventName, string[] context)
    {
        // Only events from this bear hero matter. When the owner faces left, each child under the
        // effect point except the point itself has its local Z negated, so a child at Z 5 moves to
        // -5.
        if (owner as TroubleBearObject != null)
        {
            Transform effectTransform = Owner.transform.FindChild("Point/EffectPoint");
            if (effectTransform != null)
            {
                if (Owner.transform.localScale.x < 0)
                {
                    Transform[] childTransforms = effectTransform.GetComponentsInChildren<Transform>();
                    for (int index = 0; index < childTransforms.Length; index++)
                    {
                        if (childTransforms[index] == effectTransform)
                        {
                            continue;
                        }
                        childTransforms[index].localPosition = new Vector3(childTransforms[index].localPosition.x, childTransforms[index].localPosition.y, -childTransforms[index].localPosition.z);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Once the lockout reaches zero, Attacking is cleared every frame unless a dash is in
    /// progress.
    /// </summary>
    void Update()
    {
        if (fEscapeTime > 0)
        {
            fEscapeTime -= Time.deltaTime;
        }
        else
        {
            fEscapeTime = 0;
            if (ISingleton<GameDataManager>.Instance().Hero != null
                && !ISingleton<GameDataManager>.Instance().Hero.Player.BehaviorState.SkillingDashingCanJumpOrMove)
            {
                ISingleton<GameDataManager>.Instance().Hero.Player.BehaviorState.Attacking = false;
            }
        }
    }

    /// <summary>
    /// Speed below 100 with no dash running gives the standing strike. A grounded speed of 200 or
    /// more, or any speed during a dash, gives a dash. Anything else, such as 150 on the ground or
    /// any airborne speed, gives the standing strike.
    /// </summary>
    void Attack()
    {
        if (fEscapeTime != 0)
        {
            return;
        }

        // Only one attack coroutine runs at a time; the handle lets CloseAttack stop a dash.
        if (AttackCoroutine_ != null)
        {
            StopCoroutine(AttackCoroutine_);
        }

        colider_.enabled = false;

        if (System.Math.Abs(ISingleton<GameDataManager>.Instance().Hero.Controller.Speed.x) < 100
            && !ISingleton<GameDataManager>.Instance().Hero.Player.BehaviorState.SkillingDashingCanJumpOrMove)
        {
            AttackCoroutine_ = StartCoroutine(AttackIdleEnd(IdleAttackWaitTime));
        }
        else
        {
            if (ISingleton<GameDataManager>.Instance().Hero.Controller.State.IsGrounded && System.Math.Abs(ISingleton<GameDataManager>.Instance().Hero.Controller.Speed.x) >= 200)
            {
                AttackCoroutine_ = StartCoroutine(AttackMoveEnd(AttackAnimatorDuration));
                fEscapeTime = 0.4f;
                ISingleton<SoundManager>.Instance().PlayAudio("effect_troublebear_attack", false, true);
            }
            else 
            { 
                if(ISingleton<GameDataManager>.Instance().Hero.Player.BehaviorState.SkillingDashingCanJumpOrMove)
                {
                    AttackCoroutine_ = StartCoroutine(AttackMoveEnd(AttackAnimatorDuration));
                    fEscapeTime = 0.4f;
                    ISingleton<SoundManager>.Instance().PlayAudio("effect_troublebear_attack", false, true);
                }
                else{ AttackCoroutine_ = StartCoroutine(AttackIdleEnd(IdleAttackWaitTime)); }                
            }
        }
    }

    // 方向改变
    void OnHeroFacingChange(bool bFacingRight)
    {
        // Leaves exactly one side's effect active; Stop then Play replays it from the start even
        // if it was already playing.
        if (bFacingRight)
        {

            leftEffectPrefab.transform.parent.gameObject.SetActive(false);
            rightEffectPrefab.transform.parent.gameObject.SetActive(true);
            rightEffectPrefab.Stop();
            rightEffectPrefab.Play();

        }
        else
        {
            leftEffectPrefab.transform.parent.gameObject.SetActive(true);
            rightEffectPrefab.transform.parent.gameObject.SetActive(false);
            leftEffectPrefab.Stop();
            leftEffectPrefab.Play();
        }
    }

    //左右朝向改变回调
    void OnHeroFlip(bool isFacingRight)
    {
        bIsHeroFacingRight = isFacingRight;
        // Outside a dash, only the stored facing changes, and the next dash reads it at 0.1 s.
        if (ISingleton<GameDataManager>.Instance().Hero.Player.BehaviorState.SkillingDashingCanJumpOrMove)
        {
            OnHeroFacingChange(bIsHeroFacingRight);
        }
    }


    /// <summary>
    /// At 0.1 s the dash shows its effect, sets extra speed and opens the hit window. At the time
    /// argument it closes all of these and marks the attack finished. Attacking is re-enabled
    /// SkillDuration later, which is 2.1 s with the defaults.
    /// </summary>
    IEnumerator AttackMoveEnd(float time)
    {
        yield return new WaitForSeconds(0.1f);

        OnHeroFacingChange(bIsHeroFacingRight);

        ISingleton<SoundManager>.Instance().PlayAudio("effect_lightgod_moveattack", false, true);
        ISingleton<GameDataManager>.Instance().Hero.Controller.ResetObjSpeed();
        // Multiplying by the X scale points the dash along the facing: a DashSpeed of (800, 0)
        // with scale -1 gives (-800, 0).
        ISingleton<GameDataManager>.Instance().Hero.Controller.OtherSpeed = DashSpeed* ISingleton<GameDataManager>.Instance().Hero.Obj.transform.localScale.x;

        ISingleton<GameDataManager>.Instance().Hero.Player.BehaviorState.SkillingDashingCanJumpOrMove = true;  //技能进入冲刺可操作状态
        ISingleton<GameDataManager>.Instance().Hero.Player.BehaviorState.IsBodyState = true;  //开启刚体碰撞
        colider_.enabled = true;
        
        // The first wait already used 0.1 s, so the closing step lands at the time argument
        // measured from the start.
        yield return new WaitForSeconds(time-0.1f);

        rightEffectPrefab.Stop();
        leftEffectPrefab.Stop();

        leftEffectPrefab.transform.parent.gameObject.SetActive(false);
        rightEffectPrefab.transform.parent.gameObject.SetActive(false);

        ISingleton<GameDataManager>.Instance().Hero.Player.BehaviorState.Attacking = false;
        colider_.enabled = false;

        ISingleton<GameDataManager>.Instance().Hero.Player.BehaviorState.SkillingDashingCanJumpOrMove = false;  //技能冲刺冲刺可操作状态结束
        ISingleton<GameDataManager>.Instance().Hero.Player.BehaviorState.IsBodyState = false;  //关闭刚体碰撞
        ISingleton<GameDataManager>.Instance().Hero.Controller.OtherSpeed = Vector2.zero;

        //end
        ISingleton<GameDataManager>.Instance().Hero.Player.BehaviorState.AttackFinished = true;

        yield return new WaitForSeconds(SkillDuration);

        ISingleton<GameDataManager>.Instance().Hero.Player.Permissions.AttackEnabled = true;
    }


    /// <summary>
    /// After 0.3 s the speed is reset, gravity is suspended and the hit window opens. After a
    /// further time minus 0.25 s the window closes and gravity returns. With the defaults,
    /// attacking is re-enabled at 2.35 s.
    /// </summary>
    IEnumerator AttackIdleEnd(float time)
    {
        IsIdleAttack = true;
        yield return new WaitForSeconds(0.3f);
        ISingleton<GameDataManager>.Instance().Hero.Controller.ResetObjSpeed();

        ISingleton<GameDataManager>.Instance().Hero.Player.BehaviorState.IsIgnoreGravity = true;  //禁用重力
        ISingleton<GameDataManager>.Instance().Hero.Player.BehaviorState.IsBodyState = true;  //开启刚体碰撞
        ISingleton<SoundManager>.Instance().PlayAudio("effect_lightgod_attack", false, true);
        colider_.enabled = true;

        yield return new WaitForSeconds(time - 0.25f);

        ISingleton<GameDataManager>.Instance().Hero.Player.BehaviorState.Attacking = false;
        colider_.enabled = false;

        //end
        ISingleton<GameDataManager>.Instance().Hero.Player.BehaviorState.AttackFinished = true;

        ISingleton<GameDataManager>.Instance().Hero.Player.BehaviorState.IsIgnoreGravity = false;   //恢复重力
        ISingleton<GameDataManager>.Instance().Hero.Player.BehaviorState.IsBodyState = false;  //关闭刚体碰撞
        IsIdleAttack = false;

        yield return new WaitForSeconds(SkillDuration);

        ISingleton<GameDataManager>.Instance().Hero.Player.Permissions.AttackEnabled = true;
    }

    /// <summary>
    /// A finished attack only needs attacking re-enabled, and a standing strike is left running.
    /// Otherwise the dash coroutine is stopped, and the dash flags, collider, gravity and extra
    /// speed are restored immediately.
    /// </summary>
    void CloseAttack()
    {
        if (ISingleton<GameDataManager>.Instance().Hero.Player.BehaviorState.AttackFinished)
        {
            ISingleton<GameDataManager>.Instance().Hero.Player.Permissions.AttackEnabled = true;
            return;
        }
        if (IsIdleAttack)
        { return; }

        if (AttackCoroutine_ != null)
        {
            StopCoroutine(AttackCoroutine_);
            ISingleton<GameDataManager>.Instance().Hero.Player.BehaviorState.SkillingDashingCanJumpOrMove = false;  //技能冲刺冲刺可操作状态结束
            if (rightEffectPrefab != null && leftEffectPrefab != null)
            {
                rightEffectPrefab.Stop();
                leftEffectPrefab.Stop();

                leftEffectPrefab.transform.parent.gameObject.SetActive(false);
                rightEffectPrefab.transform.parent.gameObject.SetActive(false);
            }
        }

        ISingleton<GameDataManager>.Instance().Hero.Player.BehaviorState.Attacking = false;
        colider_.enabled = false;

        ISingleton<GameDataManager>.Instance().Hero.Player.BehaviorState.SkillDashing = false;
        ISingleton<GameDataManager>.Instance().Hero.Player.BehaviorState.IsBodyState = false;  //关闭刚体碰撞
        ISingleton<GameDataManager>.Instance().Hero.Player.Permissions.AttackEnabled = true;

        //end
        ISingleton<GameDataManager>.Instance().Hero.Player.BehaviorState.AttackFinished = true;

        ISingleton<GameDataManager>.Instance().Hero.Player.BehaviorState.IsIgnoreGravity = false;   //恢复重力
        ISingleton<GameDataManager>.Instance().Hero.Controller.OtherSpeed = Vector2.zero;
    }


    void OnTriggerEnter2D(Collider2D collider)
    {
        // Tests the contact's layer bit: with a mask value of 0x100 only layer 8 passes, since 1
        // << 8 is 0x100.
        if ((CollisionMask.value & (1 << collider.gameObject.layer)) == 0)
        {
            return;
        }

        if (collider.gameObject == Owner)
        {
            return;
        }

        if (collider.gameObject.CompareTag("Enemy"))
        {
            Messenger.Broadcast<EnemyObject, GameObject, OperationStateCode>(SystemEventType.EN_KILL_ENEMY,
                ISingleton<GameObjectManager>.Instance().GetEnemyObject(collider.gameObject), Owner, OperationStateCode.ScNormalAttackHit);
        }
        else if (collider.gameObject.CompareTag("Nature"))
        {
            Messenger.Broadcast<NatureObject, HeroObject>(SystemEventType.EN_SEND_AI_COLLISIONEVENT_TO_NATUREOBJECT,
                                                ISingleton<GameObjectManager>.Instance().GetNatureObject(collider.gameObject), ISingleton<GameDataManager>.Instance().Hero);
        }
        else if (collider.gameObject.CompareTag("NatureParent"))
        {
            // A collider tagged NatureParent reports the collision for its parent object, which is
            // what gets looked up as the nature object.
            Messenger.Broadcast<NatureObject, HeroObject>(SystemEventType.EN_SEND_AI_COLLISIONEVENT_TO_NATUREOBJECT,
                                                    ISingleton<GameObjectManager>.Instance().GetNatureObject(collider.transform.parent.gameObject), ISingleton<GameDataManager>.Instance().Hero);
        }
    }

}
