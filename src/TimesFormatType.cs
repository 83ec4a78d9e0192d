/// <summary>
/// 时间显示格式，见 TimesMgrItemInfo.TimeToString.
/// </summary>
public enum TimesFormatType
{
    kChinese,                   // 天时分秒
    kChineseAddZero,
    kChineseNoDay,              // 时分秒
    kChineseNoDayAddZero,
    kColon,                     // 天:时:分:秒
    kColonAddZero,
    kColonNoDay,                // 时:分:秒
    kColonNoDayAddZero,
    kColonNoHour,               // 分:秒
    kColonNoHourAddZero,
}
