/// <summary>
/// 地鼠状态：选洞、放技能、钻出、挑衅、钻入.
/// </summary>
public enum SusliksState
{
    None,
    Start,
    Skill,
    Out,
    Taunt,
    In,
}
