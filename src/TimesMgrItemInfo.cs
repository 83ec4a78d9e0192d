/*
 * Holds a duration both as day, hour, minute, second and millisecond parts and as a total in
 * milliseconds, and renders it as text. The constructors that take parts compute the total through
 * CalcEachToTotal, while the one that takes a total splits it through CalcTotalToEach, so both
 * views agree after construction. TimeToString reads only the parts and takes its patterns from
 * LocalizationMgr. The callback is only stored and exposed here.
 */
using System;

/// <summary>
/// 时间信息
/// </summary>
public class TimesMgrItemInfo
{
    private long _nMillisecond;                                                 // 毫秒
    private long _nSecond;                                                      // 秒钟
    private long _nMinute;                                                      // 分钟
    private long _nHour;                                                        // 小时
    private long _nDay;                                                        // 天数
    private long _nTotalTime;                                                   // 总毫秒数(1000 = 1s)
    private Action<TimesMgrItemInfo, bool> _timeCallback;         // 回调函数

    /// <summary>
    /// Milliseconds start at zero in this form; the same assignments are repeated by
    /// CalcEachToTotal.
    /// </summary>
    public TimesMgrItemInfo(long nSecond, long nMinute, long nHour, long nDay, Action<TimesMgrItemInfo, bool> callback)
    {
        _nMillisecond = 0;
        _nSecond = nSecond;
        _nMinute = nMinute;
        _nHour = nHour;
        _nDay = nDay;
        _timeCallback = callback;

        CalcEachToTotal(0, nSecond, nMinute, nHour, nDay);
    }

    public TimesMgrItemInfo(long nMillisecond, long nSecond, long nMinute, long nHour, long nDay, Action<TimesMgrItemInfo, bool> callback)
    {
        _nMillisecond = nMillisecond;
        _nSecond = nSecond;
        _nMinute = nMinute;
        _nHour = nHour;
        _nDay = nDay;
        _timeCallback = callback;

        CalcEachToTotal(nMillisecond, nSecond, nMinute, nHour, nDay);
    }

    /// <summary>
    /// This form alone normalizes the parts, since each part is derived from the total.
    /// </summary>
    public TimesMgrItemInfo(long nTotalTime, Action<TimesMgrItemInfo, bool> callback)
    {
        _nTotalTime = nTotalTime;
        _timeCallback = callback;

        CalcTotalToEach(nTotalTime);
    }

    public long Millisecond               { get { return _nMillisecond; } }
    public long Second                   { get { return _nSecond; } }
    public long Minute                   { get { return _nMinute; } }
    public long Hour                     { get { return _nHour; } }
    public long Day                      { get { return _nDay; } }
    public long TotalTime                { get { return _nTotalTime; } }
    public Action<TimesMgrItemInfo, bool> timeCallback
    {
        get { return _timeCallback; }
        set { _timeCallback = value; }
    }

    /// <summary>
    /// 将毫秒换算到每秒、每分钟等
    /// </summary>
    /// <param name="nTotalTime"></param>
    public void CalcTotalToEach(long nTotalTime)
    {
        // For example, 90061001 gives 1 day, 1 hour, 1 minute, 1 second and 1 millisecond. A
        // negative total gives negative parts, because the C# remainder keeps the sign of the
        // dividend.
        _nTotalTime = nTotalTime;
        _nMillisecond = nTotalTime % 1000;
        _nSecond = (nTotalTime / 1000) % 60;
        _nMinute = (nTotalTime / 1000 / 60) % 60;
        _nHour = (nTotalTime / 1000 / 60 / 60) % 24;
        // Days are not wrapped, so any length beyond a day stays in this field.
        _nDay = nTotalTime / 1000 / 60 / 60 / 24;
    }

    /// <summary>
    /// 将各种时间参数换算为毫秒
    /// </summary>
    /// <param name="nSecond"></param>
    /// <param name="nMinute"></param>
    /// <param name="nHour"></param>
    /// <param name="nDay"></param>
    public void CalcEachToTotal(
        long nMillisecond, 
        long nSecond, 
        long nMinute, 
        long nHour, 
        long nDay)
    {
        // All arithmetic is in long. The parts are stored as given, not carried, so 90 seconds
        // keeps Second at 90 while TotalTime becomes 90000, and TimeToString would then show 90.
        _nTotalTime = nDay * 24 * 60 * 60 * 1000 +
                             nHour * 60 * 60 * 1000 +
                             nMinute * 60 * 1000 +
                             nSecond * 1000 +nMillisecond; 
        _nMillisecond = nMillisecond;
        _nSecond = nSecond;
        _nMinute = nMinute;
        _nHour = nHour;
        _nDay = nDay;
    }

    /// <summary>
    /// 将时间转化为字符串
    /// </summary>
    public string TimeToString(TimesFormatType format)
    {
        LocalizationMgr localizationMgr = ISingleton<LocalizationMgr>.Instance();

        string strTime = string.Empty;
        switch (format)
        {
            case TimesFormatType.kChinese:
                // The AddZero variants pad each value to two digits; the NoDay variants fold days
                // into hours, so 1 day 2 hours prints 26 hours.
                strTime = string.Format(localizationMgr.GetString("TimesMgr_TimeToString_Chinese"), _nDay, _nHour, _nMinute, _nSecond);
                break;
            case TimesFormatType.kChineseAddZero:
                strTime = string.Format(localizationMgr.GetString("TimesMgr_TimeToString_Chinese"), AddZero(_nDay), AddZero(_nHour), AddZero(_nMinute), AddZero(_nSecond));
                break;
            case TimesFormatType.kChineseNoDay:
                strTime = string.Format(localizationMgr.GetString("TimesMgr_TimeToString_ChineseNoDay"), _nDay * 24 + _nHour, _nMinute, _nSecond);
                break;
            case TimesFormatType.kChineseNoDayAddZero:
                strTime = string.Format(localizationMgr.GetString("TimesMgr_TimeToString_ChineseNoDay"), AddZero(_nDay * 24 + _nHour), AddZero(_nMinute), AddZero(_nSecond));
                break;
            case TimesFormatType.kColon:
                strTime = string.Format(localizationMgr.GetString("TimesMgr_TimeToString_Colon"), _nDay, _nHour, _nMinute, _nSecond);
                break;
            case TimesFormatType.kColonAddZero:
                strTime = string.Format(localizationMgr.GetString("TimesMgr_TimeToString_Colon"), AddZero(_nDay), AddZero(_nHour), AddZero(_nMinute), AddZero(_nSecond));
                break;
            case TimesFormatType.kColonNoDay:
                strTime = string.Format(localizationMgr.GetString("TimesMgr_TimeToString_Colon_NoDay"), _nDay * 24 + _nHour, _nMinute, _nSecond);
                break;
            case TimesFormatType.kColonNoDayAddZero:
                strTime = string.Format(localizationMgr.GetString("TimesMgr_TimeToString_Colon_NoDay"), AddZero(_nDay * 24 + _nHour), AddZero(_nMinute), AddZero(_nSecond));
                break;
            case TimesFormatType.kColonNoHour:
                // Folds days and hours into minutes, so 1 day 2 hours 5 minutes prints 1565; the
                // values go to GetString directly instead of through string.Format.
                strTime = localizationMgr.GetString("TimesMgr_TimeToString_Colon_NoHour", (_nDay * 24 + _nHour) * 60 + _nMinute, _nSecond);
                break;
            case TimesFormatType.kColonNoHourAddZero:
                strTime = localizationMgr.GetString("TimesMgr_TimeToString_Colon_NoHour", AddZero((_nDay * 24 + _nHour) * 60 + _nMinute), AddZero(_nSecond));
                break;
        }

        // A format not listed in the switch returns an empty string.
        return strTime;
    }

    /// <summary>
    /// 补零
    /// </summary>
    /// <param name="nTime"></param>
    /// <returns></returns>
    private string AddZero(long nTime)
    {
        // Only 0 to 9 get a leading zero: 7 gives "07", while -5 and 123 print unchanged.
        if (nTime >= 0 && nTime < 10)
        {
            return "0" + nTime;
        }

        return nTime.ToString();
    }
}
