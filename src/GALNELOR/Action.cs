// 无参回调
namespace GALNELOR
{
    /// <summary>
    /// A parameterless delegate of its own type, which does not convert to System.Action.
    /// </summary>
    public delegate void Action();
}
