/// <summary>
/// 敌人数据.
/// </summary>
public class EnemyModel
{
    public int Id;
    public int Score;   // 击杀得分
}

public class EnemyData
{
}
