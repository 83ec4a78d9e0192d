// 状态参数：打断、动作名、序列名、进入/退出回调和进入条件
public class FSMContext : IFSMContext
{
    public bool interrupt;
    public string actionName;
    public string endActionName;
    public string sequencerName;
    public string startSequencerName;
    /// <summary>
    /// Called at Enter, before anything plays.
    /// </summary>
    public System.Action OnEnterDone;
    /// <summary>
    /// Called at most once, when the state finishes or exits, and cleared before it runs.
    /// </summary>
    public System.Action OnExitDone;
    /// <summary>
    /// A null predicate lets Verify pass.
    /// </summary>
    public System.Func<bool> predicate;

    public bool Interrupt()
    {
        return interrupt;
    }
}

/// <summary>
/// These subclasses add no fields; only their type differs.
/// </summary>
public class FSMIdleContext : FSMContext { }

public class FSMDeadContext : FSMContext { }

public class FSMDefenceContext : FSMContext { }

public class FSMLaunchingContext : FSMContext { }

public class FSMMoveLaunchContext : FSMContext { }

public class FSMAirLaunchContext : FSMContext { }
