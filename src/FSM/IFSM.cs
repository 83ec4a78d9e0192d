// 状态机接口
public interface IFSM
{
    BaseObject Owner { get; }
    /// <summary>
    /// Context is the one last passed to Enter, and it is kept after Exit.
    /// </summary>
    IFSMContext Context { get; }
    string CurrentState { get; set; }
    string PreState { get; set; }

    void Set(string stateName, FSMState state);
    bool Verify(string stateName, IFSMContext context);
    void Enter(string stateName, IFSMContext context);
    void Exit(IFSMContext context);
    void Process(IFSMContext context);
    bool End(IFSMContext context);
}

// 状态参数接口
public interface IFSMContext
{
    /// <summary>
    /// FSMContext answers with its interrupt field.
    /// </summary>
    bool Interrupt();
}
