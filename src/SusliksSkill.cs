/*
 * Base component for one susliks enemy's hole cycle. Init places it and calls Reset; Born and
 * ReBorn restart the cycle. Subclasses drive the steps from their own Update through the protected
 * timers (VerifySkill, KeepIdle) and movement helpers. Vertical moves go through Drill, a DOTween
 * local Y tween that bDrilling limits to one at a time. The DrillOutReady animation event hands
 * control back once per DrillOut. SusliksSkill siblings under the same parent are compared to
 * decide who goes first and whether all were killed in one round.
 */
using UnityEngine;
using System.Collections.Generic;
using GALNELOR;
using DG.Tweening;

/// <summary>
/// 地鼠技能基类：出生，选洞，放skillCount次技能，钻出，挑衅（可被攻击）直到打中英雄或时间到，钻入，循环.
/// 子类的Update按SusliksState走这些步骤.
/// </summary>
public class SusliksSkill : MonoBehaviour
{
    public int skillCount = 1;          // 每轮技能次数
    public float skillDuation = 1f;     // 技能间隔
    public float idleDuation = 3f;      // 挑衅时间
    public float drillDuation = 0.5f;   // 钻出/钻入时间
    public GameObject guide;            // 可攻击提示

    public bool Attackable;
    /// <summary>
    /// Born sets this true only for the sibling with the lowest Model.Id.
    /// </summary>
    public bool SelfActive;
    /// <summary>
    /// SusliksMageBullet sets this on a hero hit, and Reset clears it at the start of each cycle.
    /// </summary>
    public bool SuccessfulAttack;

    protected SusliksObject Owner;
    protected SusliksState state = SusliksState.None;
    protected Collider2D collider;
    protected bool setIdle;
    protected bool bornState;
    protected bool skillState;
    protected bool idleState;
    protected int skillIndex;
    protected float skillTime;
    protected float idleTime;

    private bool bDrilling;
    private Action readyDone;   // DrillOutReady事件回调

    public void Init(SusliksObject owner, Vector3 position, Quaternion rotation, Vector3 scale)
    {
        Owner = owner;
        collider = GetComponent<Collider2D>();
        transform.localPosition = position;
        transform.rotation = rotation;
        transform.localScale = scale;
        // Reset runs here, so a freshly placed component starts in SusliksState.None with no tween
        // running.
        Reset();
    }

    /// <summary>
    /// 出生：回到循环开始，调用bornDone（子类默认：藏到洞下），全部显示；编号最小的先出战，其余等管理器轮到它.
    /// </summary>
    public virtual void Born(Action bornDone = null)
    {
        Reset();
        setIdle = true;
        Attackable = false;
        if (bornDone != null)
        {
            bornDone();
        }
        // Example: with sibling Model.Ids 2 and 5, only the one with id 2 becomes SelfActive.
        // Equal ids make both first.
        SelfActive = IsFirst();
        gameObject.SetActive(true);
    }

    // 复活
    public virtual void ReBorn()
    {
        Reset();
        setIdle = true;
        Attackable = false;
        // ReBorn neither reactivates the GameObject nor changes SelfActive; it only restarts the
        // cycle and clears the owner's death flag.
        Owner._IsDead = false;
    }

    public virtual void Defence()
    {
    }

    // 该英雄的攻击是否被挡住
    public virtual bool VerifyDefence(GameObject player)
    {
        return false;
    }

    public virtual void ClearSkillEffect()
    {
    }

    /// <summary>
    /// 一轮内杀光：其他地鼠都已死，且每只都只出洞一轮（法师、射手各自的轮数）.
    /// </summary>
    public bool VerifyKillBossOneRound()
    {
        // Searches inactive children too, and includes this component. Its own death is not
        // checked, but its round count is. Example: mage at round 1 and a dead shooter at round 1
        // gives true; the shooter at round 2 gives false. Requires a parent transform.
        foreach (SusliksSkill skill in transform.parent.GetComponentsInChildren<SusliksSkill>(true))
        {
            if (skill.Round() > 1 || (skill != this && !skill.Owner._IsDead))
            {
                return false;
            }
        }
        return true;
    }

    // 动画事件DrillOutReady
    public void DrillOutReady()
    {
        if (readyDone != null)
        {
            // The callback is cleared before it is invoked, so a repeated animation event fires it
            // only once, and the callback may set a new one.
            Action done = readyDone;
            readyDone = null;
            done();
        }
    }

    // 回到循环开始
    protected void Reset()
    {
        // Killing without completing skips OnComplete, so bDrilling would stay true. That is why
        // it is reset below.
        DOTween.Kill(transform, false);
        state = SusliksState.None;
        skillIndex = 0;
        skillTime = 0;
        skillState = false;
        idleTime = 0;
        idleState = false;
        SuccessfulAttack = false;
        bDrilling = false;
        readyDone = null;
    }

    protected bool VerifyBorn()
    {
        return bornState;
    }

    // 技能间隔到了
    protected bool VerifySkill()
    {
        // Reset leaves skillTime at 0, so the first call goes to zero or below and returns true at
        // once unless skillTime was raised first. After that the result stays true until Reset.
        if (!skillState)
        {
            skillTime -= Time.deltaTime;
            if (skillTime <= 0)
            {
                skillState = true;
            }
        }
        return skillState;
    }

    // 挑衅时间到了
    protected bool KeepIdle()
    {
        // Example: with idleDuation 3 and a deltaTime of 1, calls return false, false, false, and
        // then true on the fourth call, once idleTime has reached 3.
        if (idleTime >= idleDuation)
        {
            idleState = true;
        }
        if (!idleState)
        {
            idleTime += Time.deltaTime;
            return false;
        }
        return true;
    }

    protected void Guide(bool bShow)
    {
        if (guide != null)
        {
            guide.SetActive(bShow);
        }
    }

    // 英雄位置
    protected Vector2 FindActor()
    {
        // With no hero, its own position is returned, so Flip keeps the sprite facing right.
        HeroObject hero = ISingleton<GameDataManager>.Instance().Hero;
        if (hero == null || hero.Obj == null)
        {
            return transform.position;
        }
        return hero.Obj.transform.position;
    }

    // 面向目标
    protected void Flip(Vector2 target)
    {
        Vector3 scale = transform.localScale;
        float x = Mathf.Abs(scale.x);
        // Example: with scale.x at -2 and the target to the right, scale.x becomes 2. A target at
        // the same x also gives the positive value.
        transform.localScale = new Vector3(target.x < transform.position.x ? -x : x, scale.y, scale.z);
    }

    /// <summary>
    /// 按到目标的距离选洞：predicate返回true的最后一个洞.
    /// </summary>
    protected int PickHole(Vector2 target, System.Func<float, bool> predicate)
    {
        // With no holes the result is 0, which is also the result when no hole passes the
        // predicate.
        List<Vector2> holes = MonoSingleton<SusliksManager>.Instance.holePositions;
        int index = 0;
        for (int i = 0; i < holes.Count; ++i)
        {
            // Example: hole distances 1, 5 and 3 with predicate d > 2 give index 2, because the
            // last match wins.
            if (predicate(Mathf.Sqrt((holes[i] - target).sqrMagnitude)))
            {
                index = i;
            }
        }
        return index;
    }

    protected void Provoke(Action provokeDone)
    {
        provokeDone();
    }

    protected void DrillOut(float distance, Action outDone, Action ready)
    {
        // The guard comes before readyDone is set, so a second call during a move keeps the
        // pending ready callback.
        if (bDrilling)
            return;
        readyDone = ready;
        Drill(distance, outDone);
    }

    protected void DrillIn(float distance, Action inDone)
    {
        // This is cleared even when a move is already running and Drill declines, so a later
        // DrillOutReady does nothing.
        readyDone = null;
        Drill(-distance, inDone);
    }

    // 幻影钻出
    protected void ImageDrillOut(float distance, Action outDone, Action ready)
    {
        DrillOut(distance, outDone, ready);
    }

    protected void ImageDrillIn(float distance, Action inDone)
    {
        DrillIn(distance, inDone);
    }

    // 上下移动distance，用时drillDuation
    private void Drill(float distance, Action done)
    {
        if (bDrilling)
            return;
        bDrilling = true;
        // The target is relative to the current local y: a positive distance moves up and a
        // negative one moves down.
        transform.DOLocalMoveY(transform.localPosition.y + distance, drillDuation).OnComplete(() =>
        {
            bDrilling = false;
            done();
        });
    }

    // 出洞轮数
    private int Round()
    {
        // Subclasses other than mage and shooter count as round 0, so they never fail the
        // one-round check.
        if (this is SusliksMageSkill)
            return ((SusliksMageSkill)this).nMageSkillRound;
        if (this is SusliksShooterSkill)
            return ((SusliksShooterSkill)this).nShooterSkillRound;
        return 0;
    }

    // 编号最小的地鼠先出战
    private bool IsFirst()
    {
        foreach (SusliksSkill skill in transform.parent.GetComponentsInChildren<SusliksSkill>(true))
        {
            // Siblings with no Owner yet are ignored in the comparison.
            if (skill.Owner != null && skill.Owner.Model.Id < Owner.Model.Id)
            {
                return false;
            }
        }
        return true;
    }
}
