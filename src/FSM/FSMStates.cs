// 二十个状态，除空中发射外都按基类处理
public class FSMBorn : FSMState { public FSMBorn(IFSM fsm) : base(fsm) { } }

/// <summary>
/// Like FSMBorn, this and the other plain states only pass the IFSM to the base. Each plays its
/// context's actionName, else its sequencerName, and ends when that finishes, or at once if neither
/// is set.
/// </summary>
public class FSMIdle : FSMState { public FSMIdle(IFSM fsm) : base(fsm) { } }

public class FSMAirIdle : FSMState { public FSMAirIdle(IFSM fsm) : base(fsm) { } }

public class FSMMove : FSMState { public FSMMove(IFSM fsm) : base(fsm) { } }

public class FSMJump : FSMState { public FSMJump(IFSM fsm) : base(fsm) { } }

public class FSMLaunching : FSMState { public FSMLaunching(IFSM fsm) : base(fsm) { } }

public class FSMMoveLaunch : FSMState { public FSMMoveLaunch(IFSM fsm) : base(fsm) { } }

public class FSMResponse : FSMState { public FSMResponse(IFSM fsm) : base(fsm) { } }

public class FSMDead : FSMState { public FSMDead(IFSM fsm) : base(fsm) { } }

public class FSMContinue : FSMState { public FSMContinue(IFSM fsm) : base(fsm) { } }

public class FSMLongIdle : FSMState { public FSMLongIdle(IFSM fsm) : base(fsm) { } }

public class FSMMutex : FSMState { public FSMMutex(IFSM fsm) : base(fsm) { } }

public class FSMOnce : FSMState { public FSMOnce(IFSM fsm) : base(fsm) { } }

public class FSMProvoke : FSMState { public FSMProvoke(IFSM fsm) : base(fsm) { } }

public class FSMDefence : FSMState { public FSMDefence(IFSM fsm) : base(fsm) { } }

public class FSMPush : FSMState { public FSMPush(IFSM fsm) : base(fsm) { } }

public class FSMDash : FSMState { public FSMDash(IFSM fsm) : base(fsm) { } }

public class FSMFlying : FSMState { public FSMFlying(IFSM fsm) : base(fsm) { } }

public class FSMSwing : FSMState { public FSMSwing(IFSM fsm) : base(fsm) { } }

// 空中发射：先播开始序列，播完后播空中待机动作并结束，退出时播落地动作
public class FSMAirLaunch : FSMState
{
    public FSMAirLaunch(IFSM fsm) : base(fsm) { }

    protected override void Begin()
    {
        // Only startSequencerName starts anything here. With none, the state ends at once, plays
        // no air idle action, and does not call OnExitDone until Exit.
        if (!string.IsNullOrEmpty(context.startSequencerName))
        {
            PlaySequence(context.startSequencerName);
        }
        else
        {
            bEnd = true;
        }
    }

    protected override void OnPlayed()
    {
        // The air idle action starts before the base marks the end and fires OnExitDone, and it is
        // not polled for completion.
        PlayOnActor(context.actionName);
        base.OnPlayed();
    }

    public override void Exit(IFSMContext ctx)
    {
        if (context != null)
        {
            // The landing action starts before base.Exit fires OnExitDone; after one Exit the
            // context is null, so a second Exit plays nothing.
            PlayOnActor(context.endActionName);
        }
        base.Exit(ctx);
    }

    private void PlayOnActor(string strName)
    {
        // Empty names and a missing actor are skipped silently.
        if (!string.IsNullOrEmpty(strName) && fsm.Owner.actor != null)
        {
            fsm.Owner.actor.Play(strName);
        }
    }
}
