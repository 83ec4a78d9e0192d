/*
 * Runs one state from its context: Enter resets the state, calls OnEnterDone, then Begin plays the
 * action or the sequence. An action finishes when Process or End polls Actor.IsDone. A sequence
 * finishes through its callback, or at once if no sequencer is returned. Finishing sets bEnd and
 * fires OnExitDone, and ExitDone makes that callback run at most once per context.
 */
using GALNELOR;

// 状态基类：播放参数里的动作或序列，播放完即结束，结束时调用一次OnExitDone
public class FSMState
{
    protected IFSM fsm;
    protected FSMContext context;
    protected bool bEnd;
    private string _strAction;

    public FSMState(IFSM fsm)
    {
        this.fsm = fsm;
    }

    public virtual bool Verify(IFSMContext ctx)
    {
        FSMContext c = ctx as FSMContext;
        // Passes when the context is not an FSMContext or has no predicate.
        return c == null || c.predicate == null || c.predicate();
    }

    public virtual void Enter(IFSMContext ctx)
    {
        context = ctx as FSMContext;
        bEnd = false;
        _strAction = null;
        // A context of another type ends the state at once, with no callbacks.
        if (context == null)
        {
            bEnd = true;
            return;
        }
        if (context.OnEnterDone != null)
        {
            context.OnEnterDone();
        }
        Begin();
    }

    // 播放动作或序列，都没有就立即结束
    protected virtual void Begin()
    {
        if (!string.IsNullOrEmpty(context.actionName))
        {
            // actionName wins when both names are set.
            PlayAction(context.actionName);
        }
        else if (!string.IsNullOrEmpty(context.sequencerName))
        {
            PlaySequence(context.sequencerName);
        }
        else
        {
            bEnd = true;
        }
    }

    public virtual void Process(IFSMContext ctx)
    {
        // 动作播放完
        if (!bEnd && _strAction != null)
        {
            Actor actor = fsm.Owner.actor;
            // With no actor, the action counts as finished.
            if (actor == null || actor.IsDone(_strAction))
            {
                _strAction = null;
                OnPlayed();
            }
        }
    }

    public virtual bool End(IFSMContext ctx)
    {
        // End polls first, so a just-finished action reports true in the same call.
        Process(ctx);
        return bEnd;
    }

    public virtual void Exit(IFSMContext ctx)
    {
        ExitDone();
        context = null;
    }

    // 动作或序列播放完
    protected virtual void OnPlayed()
    {
        bEnd = true;
        ExitDone();
    }

    // 先清掉回调再调用，回调里切换状态时不会再调一次
    protected void ExitDone()
    {
        if (context != null && context.OnExitDone != null)
        {
            System.Action done = context.OnExitDone;
            context.OnExitDone = null;
            done();
        }
    }

    protected void PlayAction(string strName)
    {
        _strAction = strName;
        Actor actor = fsm.Owner.actor;
        if (actor != null)
        {
            actor.Play(strName);
        }
        // Polling right away means that, with no Animator, the state finishes inside Enter.
        Process(context);
    }

    protected void PlaySequence(string strName)
    {
        // The callback acts only if this same context is still current and the state has not
        // ended, so a late callback from an earlier entry is ignored.
        FSMContext ctx = context;
        Sequencer sequencer = SequencerModule.Play(strName, fsm.Owner, null, () =>
        {
            if (context == ctx && !bEnd)
            {
                OnPlayed();
            }
        });
        // A null sequencer counts as already played.
        if (sequencer == null && context == ctx && !bEnd)
        {
            OnPlayed();
        }
    }
}
