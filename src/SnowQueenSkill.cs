/*
 * Runs the hero's ranged attack on each hero-attack event: it plays a sound, stops horizontal
 * movement and starts a timed sequence that throws a projectile, ends the attack state and later
 * re-enables attacking. The first throw creates one projectile, and later throws reuse it by
 * toggling it off and on. A lifetime coroutine hides the projectile after LiveTime seconds.
 * Disabling the component unsubscribes and destroys the projectile.
 */
using UnityEngine;
using System.Collections;
using UnityObject = UnityEngine.Object;

public class SnowQueenSkill : MonoBehaviour
{

    #region 桑格丽雅技能

    public GameObject Owner;

    // 石头子弹
    public SnowQueenProjectile Projectile;
    public Transform ProjectileLocation;
    public ParticleSystem particle;

    // 动作时间
    public float AttackAnimatorDuration = 0.10f;
    // 技能时间
    public float SkillDuration = 2f;
    // 子弹存在时间
    public float LiveTime = 5f;
    // 石头子弹对象
    protected SnowQueenProjectile ProjectileObj;

    //技能持续时间计时
    private Coroutine LiveCt_ = null;

    void OnEnable()
    {
        Messenger.AddListener(Attack, SystemEventType.EN_HERO_ATTACK);
    }
    void OnDisable()
    {
        Messenger.RemoveListener(Attack, SystemEventType.EN_HERO_ATTACK);

        if (null != ProjectileObj)
        {
            ProjectileObj.MyDestroy();
            Destroy(ProjectileObj.gameObject);
        }

        ProjectileObj = null;
    }
    void Attack()
    {
        // 攻击 启动协同
        StartCoroutine(AttackEnd());

        // 控制停止移动
        ISingleton<SoundManager>.Instance().PlayAudio("effect_queen_attack", false, true);
        ISingleton<GameDataManager>.Instance().Hero.Player.SetHorizontalMove(0);
    }

    /// <summary>
    /// With the defaults, the throw and the clearing of the attack flags both happen at 0.1 s, and
    /// AttackEnabled returns at 2.1 s.
    /// </summary>
    IEnumerator AttackEnd()
    {
        // 等待时间
        yield return new WaitForSeconds(0.1f);
        // 扔石头
        StoneProjectile();

        // 攻击动作 等待时间
        yield return new WaitForSeconds(AttackAnimatorDuration - 0.1f);

        //end
        ISingleton<GameDataManager>.Instance().Hero.Player.BehaviorState.AttackFinished = true;
        ISingleton<GameDataManager>.Instance().Hero.Player.BehaviorState.Attacking = false;

        // 技能时间
        yield return new WaitForSeconds(SkillDuration);
        // 可再次释放
        ISingleton<GameDataManager>.Instance().Hero.Player.Permissions.AttackEnabled = true;
    }

    void StoneProjectile()
    {
        if (ProjectileLocation == null)
        {
            return;
        }

        // Stopping the old lifetime timer makes a rethrow get the full LiveTime instead of being
        // hidden early by the earlier timer.
        if (LiveCt_ != null)
        {
            StopCoroutine(LiveCt_);
        }

        if (null == ProjectileObj)
        {
            ProjectileObj = (SnowQueenProjectile)UnityObject.Instantiate(Projectile, ProjectileLocation.position, ProjectileLocation.rotation);
            ProjectileObj.Initialize(ISingleton<GameDataManager>.Instance().Hero.Obj);
        }
        else 
        {
            // Deactivating and reactivating makes the projectile's OnEnable reopen its hit window
            // and reset its achievement flag.
            ProjectileObj.gameObject.SetActive(false);
            ProjectileObj.gameObject.SetActive(true);
            particle.Stop();
            particle.Play();
            ProjectileObj.transform.position = ProjectileLocation.position;
            ProjectileObj.transform.rotation = ProjectileLocation.rotation;
        }

        // A negative X scale means the hero faces left, so the projectile is turned to 180 degrees
        // about Y; otherwise its current Y angle is kept.
        float heroScaleX = ISingleton<GameDataManager>.Instance().Hero.Player.transform.localScale.x;
        Vector3 projectAngle = ProjectileObj.transform.localEulerAngles;
        ProjectileObj.transform.localEulerAngles = new Vector3(projectAngle.x, heroScaleX > 0 ? projectAngle.y : 180, projectAngle.z);

        // A LiveTime of zero or less leaves the projectile active until the next throw or until
        // this component is disabled.
        if (LiveTime > 0)
        {
            LiveCt_ = StartCoroutine(LiveFinished());
        }
    }

    // 生存时间
    IEnumerator LiveFinished()
    {
        yield return new WaitForSeconds(LiveTime);

        if (null != ProjectileObj)
        {
            ProjectileObj.MyDestroy();
        }
    }

    /// <summary>
    /// Samples six points across the projectile collider's width at the spawn point and casts each
    /// one upward by the collider's height. Any hit returns false, and so does a projectile with no
    /// BoxCollider2D.
    /// </summary>
    private bool RayCheckCreatePoint()
    {
        BoxCollider2D collider2D = Projectile.GetComponent<BoxCollider2D>();
        if (collider2D == null)
        {
            return false;
        }

        Vector2 projectilePosition = ProjectileLocation.position;
        Vector2 szCollider = collider2D.size;
        Vector2 vec1 = new Vector2(projectilePosition.x - szCollider.x / 2.0f, projectilePosition.y);
        Vector2 vec2 = new Vector2(projectilePosition.x + szCollider.x / 2.0f, projectilePosition.y);

        int iIterNum = 6;
        RaycastHit2D[] resultArray = new RaycastHit2D[iIterNum];
        float itemH = szCollider.y;
        for (int i = 0; i < iIterNum; ++i)
        {
            // i / 5 gives 0, 0.2 and so on up to 1, so the first and last rays sit on the
            // collider's left and right edges.
            Vector2 iterPos = Vector2.Lerp(vec1, vec2, i / (iIterNum - 1.0f));
            resultArray[i] = UtilityFunction.PhysicsRayCast(iterPos, Vector2.up, itemH, (LayerMask)1860096, true, Color.yellow);
            if (resultArray[i].collider != null)
            {
                return false;
            }
        }
        return true;
    }
    #endregion
}
