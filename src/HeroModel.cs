/// <summary>
/// 英雄数据.
/// </summary>
public class HeroModel
{
    public int Id;
}
