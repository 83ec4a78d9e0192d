/// <summary>
/// 自然物体（可被攻击的场景物件）.
/// </summary>
public class NatureObject : BaseObject
{
}
