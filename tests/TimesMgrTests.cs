// TimesMgr countdowns on game time, and TimesMgrItemInfo's time texts.
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class TimesMgrTests : GameTest
{
    List<string> _calls = new List<string>();

    void OnTime(TimesMgrItemInfo info, bool bFinish)
    {
        _calls.Add(info.TotalTime + (bFinish ? " done" : ""));
    }

    // a 2500 ms timer ticks each second from its start: 1500, 500, then it finishes at 500 and is gone;
    // a second timer added meanwhile waits for that loop's next tick
    [Fact]
    public void TimerCountsDownOnGameTime()
    {
        TimesMgr mgr = TimesMgr.Instance();
        Assert.NotNull(GameObject.Find("TimesMgr"));
        mgr.AddEvent(CountDownType.kPower, new TimesMgrItemInfo(2500, OnTime));
        EngineHost.Frame();
        Assert.Equal(new[] { "1500" }, _calls);
        EngineHost.Run(0.5f);
        mgr.AddEvent((CountDownType)2, new TimesMgrItemInfo(1800, OnTime));
        EngineHost.Run(0.4f);
        Assert.Equal(new[] { "1500" }, _calls);
        EngineHost.Run(0.2f);
        Assert.Equal(new[] { "1500", "500", "800" }, _calls);
        Assert.NotNull(mgr.GetInfo(CountDownType.kPower));
        EngineHost.Run(1f);
        Assert.Equal(new[] { "1500", "500", "800", "500 done", "800 done" }, _calls);
        Assert.Null(mgr.GetInfo(CountDownType.kPower));
        EngineHost.Run(3f);
        Assert.Equal(5, _calls.Count);
    }

    // a finish callback that adds the timer again keeps one loop: one tick a second; a progress
    // callback adds a timer, the next one removes it before its turn
    [Fact]
    public void RestartFromFinishKeepsOneLoop()
    {
        TimesMgr mgr = TimesMgr.Instance();
        CountDownType kOther = (CountDownType)2;
        mgr.AddEvent(CountDownType.kPower, new TimesMgrItemInfo(1000, (info, bFinish) =>
        {
            _calls.Add(info.TotalTime + (bFinish ? " done" : ""));
            if (bFinish)
            {
                mgr.AddEvent(CountDownType.kPower, new TimesMgrItemInfo(3000, (next, bDone) =>
                {
                    OnTime(next, bDone);
                    if (next.TotalTime == 2000) mgr.AddEvent(kOther, new TimesMgrItemInfo(1500, OnTime));
                    else mgr.RemoveEvent(kOther);
                }));
            }
        }));
        EngineHost.Run(2.5f);
        Assert.Equal(new[] { "1000 done", "2000", "1000" }, _calls);
        Assert.Null(mgr.GetInfo(kOther));
        EngineHost.Run(1f);
        Assert.Equal(new[] { "1000 done", "2000", "1000", "1000 done" }, _calls);
    }

    // FinishEvent reports completion at once; a same key is refused; callbacks add, remove and update
    [Fact]
    public void EventsAndCallbacks()
    {
        TimesMgr mgr = TimesMgr.Instance();
        TimesMgrItemInfo info = new TimesMgrItemInfo(0, 10, 0, 0, 0, null);
        mgr.AddEvent(CountDownType.kPower, info);
        mgr.AddEvent(CountDownType.kPower, new TimesMgrItemInfo(5000, OnTime));
        Assert.Same(info, mgr.GetInfo(CountDownType.kPower));
        Assert.Contains("Error: has the same key in the Dictionary", EngineHost.Logs);

        mgr.AddEventCallback(CountDownType.kPower, OnTime);
        mgr.FinishEvent(CountDownType.kPower);
        Assert.Equal(new[] { "10000 done" }, _calls);
        Assert.Null(mgr.GetInfo(CountDownType.kPower));

        mgr.AddOrUpdate(CountDownType.kPower, new TimesMgrItemInfo(5000, OnTime));
        mgr.AddOrUpdate(CountDownType.kPower, info);
        mgr.RemoveEventCallback(CountDownType.kPower, OnTime);
        EngineHost.Run(1.5f);
        Assert.Single(_calls);
        Assert.Equal(8000, info.TotalTime);
        mgr.RemoveAll();
        EngineHost.Run(1.5f);
        Assert.Equal(8000, info.TotalTime);
    }

    // the ten formats through the localization strings, padded or not, in English and Chinese
    [Fact]
    public void TimeToStringFormats()
    {
        TimesMgrItemInfo info = new TimesMgrItemInfo(0, 5, 3, 2, 1, null);
        Assert.Equal(93785000, info.TotalTime);
        Assert.Equal("1:2:3:5", info.TimeToString(TimesFormatType.kColon));
        Assert.Equal("01:02:03:05", info.TimeToString(TimesFormatType.kColonAddZero));
        Assert.Equal("26:3:5", info.TimeToString(TimesFormatType.kColonNoDay));
        Assert.Equal("26:03:05", info.TimeToString(TimesFormatType.kColonNoDayAddZero));
        Assert.Equal("1563:5", info.TimeToString(TimesFormatType.kColonNoHour));
        Assert.Equal("1563:05", info.TimeToString(TimesFormatType.kColonNoHourAddZero));
        Assert.Equal("1d 2h 3m 5s", info.TimeToString(TimesFormatType.kChinese));
        Assert.Equal("26h 03m 05s", info.TimeToString(TimesFormatType.kChineseNoDayAddZero));

        info.CalcTotalToEach(TimesMgr.ConvertHToMS(101L) + 7000);
        Assert.Equal(4, info.Day);
        Assert.Equal("101:00:07", info.TimeToString(TimesFormatType.kColonNoDayAddZero));

        Application.systemLanguage = SystemLanguage.ChineseSimplified;
        Assert.Equal("04天05时00分07秒", info.TimeToString(TimesFormatType.kChineseAddZero));
        Assert.Equal("101时0分7秒", info.TimeToString(TimesFormatType.kChineseNoDay));
    }
}
