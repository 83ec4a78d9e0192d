/*
 * Runs one-second countdown timers keyed by CountDownType on a single persistent MonoBehaviour,
 * and converts seconds, minutes, hours and days to milliseconds. Instance() creates the component
 * on demand during play, and Awake registers one already placed in a scene. Adding a timer or a
 * callback calls Begin, which starts the CountDown loop if it is not running. Each pass takes 1000
 * from every timer's TotalTime and reports progress or completion through its callback. The loop
 * reschedules itself every second and stops once no timers remain.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class TimesMgr : MonoBehaviour
{
    private static TimesMgr _instance;

    /// <summary>
    /// One item per key; its TotalTime counts down in milliseconds, and its callbacks live on the
    /// item itself.
    /// </summary>
    private Dictionary<CountDownType, TimesMgrItemInfo> _dictTimeInfo =
        new Dictionary<CountDownType, TimesMgrItemInfo>();

    /// <summary>
    /// Scratch lists filled during one CountDown pass and cleared before the pass ends.
    /// </summary>
    private List<TimesMgrItemInfo> _finishList = new List<TimesMgrItemInfo>();
    private List<CountDownType> _needRemoveList = new List<CountDownType>();

    /// <summary>
    /// Static and set by either Awake or Initialize, so a second instance is never created on
    /// demand.
    /// </summary>
    private static bool _initialize = false;
    public static TimesMgr Instance()
    {
        Initialize();
        return _instance;
    }

    public static long ConvertSToMS(long nSecond)
    {
        return nSecond * 1000;
    }

    /// <summary>
    /// The cast truncates toward zero, so 1.5f gives 1500 and 0.0004f gives 0.
    /// </summary>
    public static long ConvertSToMS(float fSecond)
    {
        return (long)(fSecond * 1000);
    }

    public static long ConvertMToMS(long nMinute)
    {
        return nMinute * 60 * 1000;
    }

    public static long ConvertMToMS(float fMinute)
    {
        return (long)(fMinute * 60 * 1000);
    }

    public static long ConvertHToMS(long nHour)
    {
        return nHour * 60 * 60 * 1000;
    }

    public static long ConvertHToMS(float fHour)
    {
        return (long)(fHour * 60 * 60 * 1000);
    }

    public static long CovertDToMS(long nDay)
    {
        return nDay * 24 * 60 * 60 * 1000;
    }

    public static long CovertDToMS(float fDay)
    {
        return (long)(fDay * 24 * 60 * 60 * 1000);
    }

    /// <summary>
    /// DateTime ticks are 100 ns units, so dividing by 10000 gives local-time milliseconds since
    /// year 1.
    /// </summary>
    public static long GetCurrMillisecond()
    {
        return System.DateTime.Now.Ticks / 10000;
    }

    void Awake()
    {
        // AddComponent in Initialize runs this Awake at once, so Initialize's own Begin then finds
        // the loop already invoking and returns.
        _instance = this;
        _initialize = true;

        _instance.Begin();
    }
    private static void Initialize()
    {
        if (!_initialize)
        {
            // Outside play mode nothing is created, and Instance() returns null unless an instance
            // already exists.
            if (!Application.isPlaying)
            {
                return;
            }
            _initialize = true;

            GameObject obj = new GameObject("TimesMgr");
            // Kept across scene loads, so _initialize stays true and the timers keep counting.
            DontDestroyOnLoad(obj);
            _instance = obj.AddComponent<TimesMgr>();
            _instance.Begin();
        }

    }

    void Begin()
    {
        // A running loop is left alone: restarting it would tick every timer early, and would run
        // several CountDown loops at the same time.
        if (IsInvoking("CountDown"))
        {
            return;
        }
        Invoke("CountDown", 0);
    }

    void CountDown()
    {
        // Returning without Invoke ends the loop; Begin from AddEvent, AddOrUpdate or
        // AddEventCallback restarts it with no delay.
        if (_dictTimeInfo.Count == 0)
        {
            return;
        }

        // A callback may add or remove timers, so the loop walks a copy and skips timers removed
        // meanwhile. Finished keys are only collected here and removed after the loop.
        foreach (KeyValuePair<CountDownType, TimesMgrItemInfo> pair in new Dictionary<CountDownType, TimesMgrItemInfo>(_dictTimeInfo))
        {
            TimesMgrItemInfo timesMgrItem = pair.Value;
            if (GetInfo(pair.Key) != timesMgrItem)
            {
                continue;
            }
            // With TotalTime 3500, passes leave 2500, 1500 and 500 with false callbacks, and the
            // fourth pass finishes the timer.
            if (timesMgrItem.TotalTime > 1000)
            {
                timesMgrItem.CalcTotalToEach(timesMgrItem.TotalTime - 1000);

                if (timesMgrItem.timeCallback != null)
                {
                    timesMgrItem.timeCallback(timesMgrItem, false);
                }

            }
            else
            {
                // A timer with no callback is dropped silently.
                if (timesMgrItem.timeCallback != null)
                {
                    _finishList.Add(timesMgrItem);
                }
                _needRemoveList.Add(pair.Key);
            }
        }

        if (_needRemoveList.Count > 0)
        {
            for (int i = 0; i < _needRemoveList.Count; i++)
            {
                _dictTimeInfo.Remove(_needRemoveList[i]);
            }
            _needRemoveList.Clear();
        }

        // Finish callbacks run after removal, so GetInfo returns null for that key inside them
        // unless the callback adds it again.
        if (_finishList.Count > 0)
        {
            for (int i = 0; i < _finishList.Count; i++)
            {
                TimesMgrItemInfo timesMgrItem = _finishList[i];
                if (timesMgrItem.timeCallback != null)
                {
                    timesMgrItem.timeCallback(timesMgrItem, true);
                }
            }
            _finishList.Clear();
        }
        // A callback that added a timer has started another loop through Begin: keep only one.
        CancelInvoke("CountDown");
        Invoke("CountDown", 1);
    }

    #region 

    public void AddEvent(CountDownType eType, TimesMgrItemInfo info)
    {
        if (_dictTimeInfo.ContainsKey(eType))
        {
            // The duplicate is logged and ignored; the existing timer keeps running.
            Logger.e("has the same key in the Dictionary");
            return;
        }
        _dictTimeInfo.Add(eType, info);
        Begin();
    }

    public void RemoveEvent(CountDownType eType)
    {
        if (_dictTimeInfo.ContainsKey(eType))
        {
            _dictTimeInfo.Remove(eType);
        }
    }
    public void AddEventCallback(CountDownType eType, Action<TimesMgrItemInfo, bool> callback)
    {
        // A missing key is ignored, and the callback is not kept.
        if (_dictTimeInfo.ContainsKey(eType))
        {
            TimesMgrItemInfo loInfo = _dictTimeInfo[eType];
            loInfo.timeCallback += callback;
            Begin();
        }
    }
    public void RemoveEventCallback(CountDownType eType, Action<TimesMgrItemInfo, bool> callback)
    {
        if (_dictTimeInfo.ContainsKey(eType))
        {
            TimesMgrItemInfo loInfo = _dictTimeInfo[eType];
            loInfo.timeCallback -= callback;
        }
    }
    public void AddOrUpdate(CountDownType eType, TimesMgrItemInfo info)
    {
        if (_dictTimeInfo.ContainsKey(eType))
        {
            // Replacing the item drops the old item's callbacks with it.
            _dictTimeInfo[eType] = info;
            return;
        }
        _dictTimeInfo.Add(eType, info);

        Begin();
    }

    /// <summary>
    /// No finish callbacks fire, and the next pass finds the dictionary empty and stops the loop.
    /// </summary>
    public void RemoveAll()
    {
        _dictTimeInfo.Clear();
    }
    #endregion

    public TimesMgrItemInfo GetInfo(CountDownType eType)
    {
        if (_dictTimeInfo.ContainsKey(eType))
        {
            return _dictTimeInfo[eType];
        }
        return null;
    }

    public void FinishEvent(CountDownType eType)
    {
        if (_dictTimeInfo.ContainsKey(eType))
        {
            // Unlike a CountDown finish, the callback runs before removal, so GetInfo still
            // returns this item inside it.
            if (_dictTimeInfo[eType].timeCallback != null)
            {
                _dictTimeInfo[eType].timeCallback(_dictTimeInfo[eType], true);
            }
            _dictTimeInfo.Remove(eType);
        }
    }
}
