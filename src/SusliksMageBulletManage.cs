/*
 * Spawns one randomly chosen bullet prefab per Launch call and schedules the clone's destruction
 * after TimeToLive seconds. Each SusliksMageBullet inside the clone is hidden at once and shown
 * again after its own startTime, which staggers the volley. The timer scheduler singleton behind
 * those timers is released when this component is destroyed.
 */
using UnityEngine;
using GALNELOR;

public class SusliksMageBulletManage : MonoBehaviour 
{
	public GameObject[] bullets;
    public float TimeToLive;

	public GameObject Launch(SusliksMageSkill owner)  
	{
		if (bullets != null)
        {
            // Integer Random.Range excludes its upper bound, so any slot of bullets can be picked;
            // a null slot makes the call return null.
            int index = Random.Range(0, bullets.Length);
            if (bullets[index] != null)
            {
                GameObject bullet = Instantiate(bullets[index], bullets[index].transform.position, bullets[index].transform.rotation) as GameObject;
                GameTimerScheduler.Start(TimeToLive, () =>
                {
                    Destroy(bullet);
                });
                // Passing true also collects bullets that are inactive in the prefab.
                SusliksMageBullet[] bulletArray = bullet.GetComponentsInChildren<SusliksMageBullet>(true);

                if (bulletArray != null)
                {
                    for (int i = 0; i < bulletArray.Length; ++i)
                    {
                        SusliksMageBullet mage = bulletArray[i];
                        mage.Initialize(owner);
                        mage.gameObject.SetActive(false);
                        // mage is declared inside the loop, so each timer re-enables its own
                        // bullet and not the last one.
                        GameTimerScheduler.Start(mage.startTime, () =>
                        {
                            mage.gameObject.SetActive(true);
                        });
                    }
                }
                return bullet;
            }
        }
		return null;
	}

    void OnDestroy()
    {
        GALNELOR.MonoSingleton<GALNELOR.GameTimerScheduler>.SafeRelease();
    }
}
