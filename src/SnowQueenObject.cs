/*
 * Registers this hero with the object manager on construction and turns attack requests into
 * state-machine transitions. Air attacks use AirLaunch with the attack sequencer, and only while
 * the hero is jumping and off the ground. Ground and moving attacks share one Launching context
 * that clears the player's CanAttack flag on enter and restores it on exit. Trigger stay and exit
 * are ignored, and trigger enter defers to the base hero.
 */
using UnityEngine;
using GALNELOR;

public class SnowQueenObject : HeroObject
{
    public SnowQueenObject(HeroModel model, Vector3 position) :
        base(model, position)
    {

        // 添加行为动作
        ISingleton<GameObjectManager>.Instance().AddAction(this);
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
            case HeroStateType.AirAttack:
                FSMAirLaunchContext fsmContextAirAttack = new FSMAirLaunchContext();
                fsmContextAirAttack.actionName = ActionHelper.AirIdle;
                fsmContextAirAttack.startSequencerName = SequencerHelper.GetHeroSequencerName(SequencerHeroType.Attack);
                fsmContextAirAttack.endActionName = ActionHelper.JumpEnd;
                fsmContextAirAttack.interrupt = true;
                fsmContextAirAttack.predicate = delegate()
                {
                    return CurrentFSMState == FSMStateSet.Jump && !Controller.State.IsGrounded;
                };
                UpdateFSM(FSMStateSet.AirLaunch, fsmContextAirAttack);
                break;
            // MovingAttack falls through to the same grounded launch as Attack, so this hero has
            // no separate move-attack sequencer.
            case HeroStateType.Attack:
            case HeroStateType.MovingAttack:
                FSMLaunchingContext fsmContextAttack = new FSMLaunchingContext();
                fsmContextAttack.sequencerName = SequencerHelper.GetHeroSequencerName(SequencerHeroType.Attack);
                fsmContextAttack.interrupt = true;
                fsmContextAttack.OnEnterDone = delegate()
                {
                    ISingleton<GameDataManager>.Instance().Hero.Player.BehaviorState.CanAttack = false;
                };
                // Pairs with OnEnterDone, so CanAttack stays false only between the launch state's
                // enter and exit.
                fsmContextAttack.OnExitDone = delegate() 
                {
                    ISingleton<GameDataManager>.Instance().Hero.Player.BehaviorState.CanAttack = true;
                };

                UpdateFSM(FSMStateSet.Launching, fsmContextAttack);
                break;
        }
    }


}
