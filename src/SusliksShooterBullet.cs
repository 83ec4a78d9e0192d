/*
 * Moves a thrown shooter projectile on a fixed-step arc that returns to its launch height after
 * the flight time set in Initialize, and turns DestroyedEffect to face the direction of travel.
 * Contact with a Hero or Nature collider broadcasts the matching event and ends the flight, as
 * does running out of time. Ending spawns a one-second copy of DestroyedEffect and destroys the
 * projectile.
 */
using UnityEngine;
using GALNELOR;

class SusliksShooterBullet : MonoBehaviour
{
    private SusliksShooterSkill Owner;
    public float speed;
    public float Gravity = -120;
    public GameObject DestroyedEffect;
    public LayerMask CollisionMask;
    private Vector2 g;
    private Vector2 speedVector2;
    private float dTime;
    private float cost;
    private Vector3 lastPosition = Vector3.zero;

    public void Initialize(SusliksShooterSkill owner, Vector2 direction)
    {
        Owner = owner;
        gameObject.SetActive(true);
        
        Vector2 source = transform.position;
        // The target point arrives as direction; only v1.x sets the horizontal sign, moving left
        // when the source is right of the target.
        Vector2 v1 = source - direction;
        float dis = Mathf.Sqrt(v1.sqrMagnitude);
        // cost is the flight time, distance over speed. Example: distance 20 and speed 10 give 2
        // seconds; with Gravity -120 the upward speed is 120, and 120·2 + ½·(−120)·2² = 0, so the
        // arc lands at its start height.
        cost = dis / speed;
        int direct = v1.x > 0 ? -1 : 1;
        speedVector2 = new Vector2(speed * direct, -0.5f*Gravity * cost);
    }

    void FixedUpdate()
    {
       
        if (dTime > cost)
        {
            DestroyProjectile();
            return;
        }
        // g.y grows with elapsed time, so the two Translate calls add constant velocity plus a
        // gravity term, a per-step form of the parabola, both in the projectile's local space.
        g.y = Gravity * (dTime += Time.fixedDeltaTime);
        transform.Translate(speedVector2 * Time.fixedDeltaTime);
        transform.Translate(g * Time.fixedDeltaTime);
        // The first step only records the effect's position, since no travel direction exists yet.
        if (lastPosition == Vector3.zero)
        {
            lastPosition = DestroyedEffect.transform.position;
        }
        else
        {
            float angle;

            Vector3 normalizeDiff = (transform.position - lastPosition).normalized;

            float sinForward = Vector3.Dot(transform.up, normalizeDiff);

            // Acos gives the unsigned angle between right and the travel direction; the sign of
            // the dot product with up picks which way the effect turns.
            angle = Mathf.Acos(Vector3.Dot(transform.right.normalized, normalizeDiff)) * Mathf.Rad2Deg;

            DestroyedEffect.transform.localEulerAngles = new Vector3(0, 0, sinForward < 0 ? 180 - angle : angle - 180);
            lastPosition = DestroyedEffect.transform.position;
        }
    }

    void OnTriggerEnter2D(Collider2D collider)
    {
        // Colliders with other tags are ignored and the projectile keeps flying.
        if (collider.gameObject.tag == "Hero")
        {
            if (collider.gameObject)
            {
                Messenger.Broadcast<HeroObject>(SystemEventType.EN_KILL_HERO, ISingleton<GameObjectManager>.Instance().GetHeroObject(collider.gameObject));
                // Flags the owning skill so its taunt ends and it drills back in.
                Owner.SuccessfulAttack = true;
                DestroyProjectile();
            }
        }
        else if (collider.gameObject.tag == "Nature")
        {
            if (collider.gameObject)
            {
                Messenger.Broadcast<NatureObject>(SystemEventType.EN_SEND_AI_COLLISIONEVENT_TO_NATUREOBJECT, ISingleton<GameObjectManager>.Instance().GetNatureObject(collider.gameObject));
                DestroyProjectile();
            }
        }


    }

    void DestroyProjectile()
    {
        if (DestroyedEffect != null)
        {
            GameObject go = Instantiate(DestroyedEffect, transform.position, transform.rotation) as GameObject;
            go.SetActive(true);
            GameTimerScheduler.Start(1f, () =>
            {
                Destroy(go);
            });
        }
        // No more fixed steps until the destroy takes effect at the end of the frame.
        enabled = false;
        Destroy(gameObject);
    }
}
