// 状态名
public static class FSMStateSet
{
    /// <summary>
    /// These are keys for FSM.Set and FSM.Enter, compared as exact strings; the FSM gives Invalid
    /// no special meaning, so it is found only if a state was Set under it.
    /// </summary>
    public const string Invalid = "Invalid";
    public const string Born = "Born";
    public const string Idle = "Idle";
    /// <summary>
    /// This has the same text as ActionHelper.AirIdle, but one names a state and the other an
    /// action.
    /// </summary>
    public const string AirIdle = "AirIdle";
    public const string Move = "Move";
    public const string Jump = "Jump";
    public const string Launching = "Launching";
    public const string MoveLaunch = "MoveLaunch";
    public const string AirLaunch = "AirLaunch";
    public const string Responsing = "Responsing";
    public const string Dead = "Dead";
    public const string Continue = "Continue";
    public const string LongIdle = "LongIdle";
    public const string Mutex = "Mutex";
    public const string Once = "Once";
    public const string Provoke = "Provoke";
    public const string Defence = "Defence";
    public const string Push = "Push";
    public const string Dash = "Dash";
    public const string Flying = "Flying";
    public const string Swing = "Swing";
}
