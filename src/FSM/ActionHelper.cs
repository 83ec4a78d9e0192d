// 动作名
public static class ActionHelper
{
    /// <summary>
    /// Actor.Play hands names like these to Animator.Play, so each must match an Animator state
    /// name.
    /// </summary>
    public const string AirIdle = "AirIdle";
    public const string Die = "Die";
    public const string DoubleOut = "DoubleOut";
    public const string Into = "Into";
    public const string JumpEnd = "JumpEnd";
}
