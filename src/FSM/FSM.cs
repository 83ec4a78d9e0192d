/*
 * Holds named states for one owner and tracks the current and previous names, plus the context
 * last passed to Enter. Enter does not call Exit on the old state, so callers exit first when that
 * matters. Process, End and Exit act on whatever state CurrentState names and quietly skip a
 * missing one.
 */
using System.Collections.Generic;

// 状态机：按名字保存状态，记录当前状态、上一个状态和当前状态的参数
public class FSM<T> : IFSM where T : BaseObject
{
    private T _owner;
    private IFSMContext _context;
    private readonly Dictionary<string, FSMState> _dicState = new Dictionary<string, FSMState>();

    public FSM(T owner)
    {
        _owner = owner;
    }

    public BaseObject Owner
    {
        get { return _owner; }
    }

    public IFSMContext Context
    {
        get { return _context; }
    }

    public string CurrentState { get; set; }

    public string PreState { get; set; }

    public void Set(string stateName, FSMState state)
    {
        // Setting an existing name replaces its state.
        _dicState[stateName] = state;
    }

    private FSMState GetState(string stateName)
    {
        FSMState state = null;
        // A null name returns null instead of reaching the dictionary, which rejects null keys.
        if (stateName != null)
        {
            _dicState.TryGetValue(stateName, out state);
        }
        return state;
    }

    public bool Verify(string stateName, IFSMContext context)
    {
        FSMState state = GetState(stateName);
        return state != null && state.Verify(context);
    }

    public void Enter(string stateName, IFSMContext context)
    {
        PreState = CurrentState;
        CurrentState = stateName;
        _context = context;
        // The name must have been Set; the names and the context are recorded before the lookup.
        GetState(stateName).Enter(context);
    }

    public void Exit(IFSMContext context)
    {
        FSMState state = GetState(CurrentState);
        if (state != null)
        {
            state.Exit(context);
        }
    }

    public void Process(IFSMContext context)
    {
        FSMState state = GetState(CurrentState);
        if (state != null)
        {
            state.Process(context);
        }
    }

    public bool End(IFSMContext context)
    {
        FSMState state = GetState(CurrentState);
        // Having no current state counts as ended.
        return state == null || state.End(context);
    }
}
