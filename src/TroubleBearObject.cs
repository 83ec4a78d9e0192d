/*
 * Registers this hero with the object manager, sets its model offset and maps each attack request
 * to its own state-machine launch. Moving attacks use the move-attack sequencer while grounded; on
 * exit they broadcast the attack-end event and clear Attacking. Plain attacks launch only from
 * idle, long idle or jump while grounded, and clear CanAttack between enter and exit. Air attacks
 * use the air-attack sequencer from jump or air idle while airborne. Trigger stay and exit are
 * ignored.
 */
using UnityEngine;
using GALNELOR;

public class TroubleBearObject : HeroObject
{
    public TroubleBearObject(HeroModel model, Vector3 position) :
        base(model, position)
    {

        // 添加行为动作
        ISingleton<GameObjectManager>.Instance().AddAction(this);

        vecModelOffset = new Vector3 (40f, 0, -500f);
    }

    public override void TriggerEnter2D(Collider2D collider)
    {
        base.TriggerEnter2D(collider);
    }

    public override void TriggerStay2D(Collider2D colloder)
    {
    }

    public override void TriggerExit2D(Collider2D collider)
    {
    }

    public override void StartAttack(HeroStateType stateType)
    {
        switch (stateType)
        {
            case HeroStateType.MovingAttack:
                FSMMoveLaunchContext fsmMoveAttack = new FSMMoveLaunchContext();
                fsmMoveAttack.sequencerName = SequencerHelper.GetHeroSequencerName(SequencerHeroType.MoveAttack);
                fsmMoveAttack.interrupt = true;
                fsmMoveAttack.predicate = delegate() {
                    return Controller.State.IsGrounded;
                };

                // Unlike the plain attack, this path never touches CanAttack; it ends the attack
                // through the event and by clearing Attacking.
                fsmMoveAttack.OnExitDone = delegate()
                {
                    Messenger.Broadcast(SystemEventType.EN_HERO_ATTACK_END);
                    ISingleton<GameDataManager>.Instance().Hero.Player.BehaviorState.Attacking = false;
                };
                UpdateFSM(FSMStateSet.MoveLaunch, fsmMoveAttack);
                break;
            case HeroStateType.Attack:
                FSMLaunchingContext fsmAttack = new FSMLaunchingContext();
                fsmAttack.sequencerName = SequencerHelper.GetHeroSequencerName(SequencerHeroType.Attack);
                fsmAttack.interrupt = true;
                fsmAttack.OnEnterDone = delegate()
                {
                    ISingleton<GameDataManager>.Instance().Hero.Player.BehaviorState.CanAttack = false;
                };
                fsmAttack.OnExitDone = delegate()
                {
                    ISingleton<GameDataManager>.Instance().Hero.Player.BehaviorState.CanAttack = true;
                };
                // Jump counts here only together with ground contact; an airborne jump state goes
                // through the AirAttack case instead.
                fsmAttack.predicate = delegate()
                {
                    return (CurrentFSMState == FSMStateSet.Idle || CurrentFSMState == FSMStateSet.LongIdle || CurrentFSMState == FSMStateSet.Jump) && Controller.State.IsGrounded;
                };
                UpdateFSM(FSMStateSet.Launching, fsmAttack);
                break;
            case HeroStateType.AirAttack:
                FSMAirLaunchContext fsmAirAttack = new FSMAirLaunchContext();
                fsmAirAttack.actionName = ActionHelper.AirIdle;
                fsmAirAttack.startSequencerName = SequencerHelper.GetHeroSequencerName(SequencerHeroType.AirAttack);
                fsmAirAttack.endActionName = ActionHelper.JumpEnd;
                fsmAirAttack.interrupt = true;
                fsmAirAttack.predicate = delegate()
                {
                    return (CurrentFSMState == FSMStateSet.Jump || CurrentFSMState == FSMStateSet.AirIdle) && !Controller.State.IsGrounded;
                };
                UpdateFSM(FSMStateSet.AirLaunch, fsmAirAttack);
                break;
        }
    }
}
