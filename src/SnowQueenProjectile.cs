/*
 * Reports enemies the projectile touches during a short window after each enable, and watches the
 * owner's height for an achievement. OnEnable reopens the hit window, and a coroutine closes it
 * after TriggerTime seconds. Initialize sets the owner, which never counts as a hit but arms the
 * height check when it touches the projectile. MyDestroy hides the object and broadcasts its
 * collider so listeners can react to the removal.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using GALNELOR;
using UnityObject = UnityEngine.Object;

public class SnowQueenProjectile : MonoBehaviour
{
    /// <summary>
    /// Seconds after each enable during which enemy contacts count; with the default 1, hits stop
    /// one second after activation.
    /// </summary>
    public float TriggerTime = 1;

    private bool IsCanTrigger = true;
    // 珍妮芙的坐标
    private bool bCanAchievement = false;
    private float posYStart;

    Collider2D _collider;
    public GameObject Owner { get; private set; }

    void Awake()
    {
        _collider = GetComponent<Collider2D>();
    }

    public void Initialize(GameObject owner)
    {
        this.Owner = owner;
        gameObject.transform.parent = ISingleton<GameControl>.Instance().GoodsRoot;
        gameObject.SetActive(true);
    }

    public void resetStartPosition(Vector3 position, Quaternion rotation)
    {
        transform.position = new Vector3(position.x, position.y, -10);
        transform.rotation = rotation;
    }

    void OnEnable()
    {
        IsCanTrigger = true;
        bCanAchievement = false;
        StartCoroutine(CloseTrigger());
    }

    void Update()
    {
        // While unarmed and grounded, the baseline keeps refreshing, so it holds the last grounded
        // Y before the owner touches the projectile.
        if(!bCanAchievement && ISingleton<GameDataManager>.Instance().Hero.Controller.State.IsGrounded && Owner!=null)
        {
            posYStart = Owner.transform.localPosition.y;
        }

        if (bCanAchievement && !ISingleton<GameDataManager>.Instance().Hero.Controller.State.IsGrounded && Owner != null)
        {
            Debug.Log("珍妮初始位置" + posYStart);
            // A baseline of 100 and a current Y of 650 gives 550, which passes the 500 threshold.
            float diff = Mathf.Abs(Owner.transform.localPosition.y - posYStart);
            if (diff >= 500 && ISingleton<UserInfoMgr>.Instance().CurrLevelID != 2001 && ISingleton<UserInfoMgr>.Instance().CurrLevelID != 2002 && ISingleton<UserInfoMgr>.Instance().CurrLevelID != 2003)
            {
                ISingleton<UserInfoMgr>.Instance().SetAchievementState(43, AchievementGetType.kCanGet);
            }
        }
    }

    void OnTriggerEnter2D(Collider2D collider)
    {
        // Owner contacts arm the height check even after the hit window has closed.
        if (collider.gameObject == Owner || !IsCanTrigger)
        {
            if (collider.gameObject == Owner)
            {
                bCanAchievement = true;
            }
            return;
        }

        if (collider.gameObject.CompareTag("Enemy") && collider.gameObject)
        {
            Messenger.Broadcast<EnemyObject, GameObject, OperationStateCode>(SystemEventType.EN_KILL_ENEMY,
                      ISingleton<GameObjectManager>.Instance().GetEnemyObject(collider.gameObject), ISingleton<GameDataManager>.Instance().Hero.Obj, OperationStateCode.ScAttackHit);
        }
    }

    void OnTriggerStay2D(Collider2D collider)
    {

    }

    void OnTriggerExit2D(Collider2D collider)
    {
        
    }

    IEnumerator CloseTrigger()
    {
        yield return new WaitForSeconds(TriggerTime);
        IsCanTrigger = false;
    }

    /// <summary>
    /// Stopping coroutines keeps a pending CloseTrigger from running; OnEnable starts a fresh one
    /// on the next activation.
    /// </summary>
    public void MyDestroy()
    {
        bCanAchievement = false;
        StopAllCoroutines();
        gameObject.SetActive(false);
        Messenger.Broadcast<Collider2D>(SystemEventType.EN_ON_PROJECTILE_DESTROY, _collider);
    }
}
