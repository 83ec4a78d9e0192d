/*
 * Starts a coroutine on the MonoSingleton instance that waits the given seconds with
 * WaitForSeconds, which follows scaled game time, and then calls the callback once.
 */
using System.Collections;
using UnityEngine;

// 定时器：游戏时间过了指定秒数后调用回调
namespace GALNELOR
{
    public class GameTimerScheduler : MonoSingleton<GameTimerScheduler>
    {
        public static void Start(float seconds, System.Action callback)
        {
            Instance.StartCoroutine(Wait(seconds, callback));
        }

        private static IEnumerator Wait(float seconds, System.Action callback)
        {
            yield return new WaitForSeconds(seconds);
            callback();
        }
    }
}
