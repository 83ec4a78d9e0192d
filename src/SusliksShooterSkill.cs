/*
 * Drives a shooter enemy through a per-frame loop. It moves to a hole chosen by PickHole and
 * throws one SusliksShooterBullet at the actor per launch until skillCount is reached. Then it
 * drills out, taunts while attackable and drills back in. Thrown projectiles are tracked for
 * ClearSkillEffect, and a projectile or body hit on a hero sets SuccessfulAttack to end the taunt
 * early. There are no image rounds; every surfacing is real.
 */
using UnityEngine;
using System.Collections.Generic;
using GALNELOR;
using DG.Tweening;

class SusliksShooterSkill : SusliksSkill
{
    public SusliksShooterBullet cans;
    /// <summary>
    /// Projectiles destroy themselves on impact or timeout, after which their entries compare equal
    /// to null under Unity's destroyed-object equality.
    /// </summary>
    private readonly List<SusliksShooterBullet> skillList = new List<SusliksShooterBullet>();
    public float moveDistance;
    private float animatorTime;
    private Vector3 currentPosition;
    public int nShooterSkillRound;
    
    void Update()
    {
        // Forces Idle every frame until the owner's FSM reports it, skipping the rest of Update.
        if (setIdle)
        {
            if (Owner.CurrentFSMState == FSMStateSet.Idle)
                setIdle = false;
            else
            {
                FSMIdleContext context = new FSMIdleContext();
                Owner.UpdateFSM(FSMStateSet.Idle, context);
            }
            return;
        }

        if (!VerifyBorn())
        {
            Born();
            SelfActive = false;
            return;
        }

        Guide(Attackable);

        if (!SelfActive)
            return;

        Vector2 actorTarget = FindActor();
        Flip(actorTarget);
        switch (state)
        {
            case SusliksState.None:
                // The predicate accepts a value only when it exceeds the largest seen so far,
                // starting at -1, and records it, so each accepted value is a new maximum.
                float distance = -1;
                int index = PickHole(actorTarget, (float f) =>
                {
                    if (f > distance)
                    {
                        distance = f;
                        return true;
                    }
                    return false;
                });
                currentPosition = MonoSingleton<SusliksManager>.Instance.holePositions[index];
                // Only x comes from the hole; height and depth are kept.
                transform.localPosition = new Vector3(currentPosition.x, transform.localPosition.y, transform.localPosition.z);
                state = SusliksState.Start;
                break;

            case SusliksState.Start:
                // The actor's position is read again every frame, so each throw aims at where the
                // actor is when it is launched.
                LaunchSkill(actorTarget, () =>
                {
                    state = SusliksState.Skill;
                    skillIndex = 0;
                });
                break;

            case SusliksState.Skill:
                // Here nShooterSkillRound grows in the second callback, which also moves the
                // shooter to a random hole; the first callback only moves to Out.
                DrillOut(moveDistance, () =>
                {
                    state = SusliksState.Out;
                }, () =>
                   {
                       nShooterSkillRound++;
                       int index1 = Random.Range(0, MonoSingleton<SusliksManager>.Instance.holePositions.Count);
                       currentPosition = MonoSingleton<SusliksManager>.Instance.holePositions[index1];
                       transform.localPosition = new Vector3(currentPosition.x, transform.localPosition.y,
                           transform.localPosition.z);
                   });
                break;

            case SusliksState.In:
                FSMIdleContext context = new FSMIdleContext();
                // Idling and returning to None makes the next frame pick a new hole.
                Owner.UpdateFSM(FSMStateSet.Idle, context);
                state = SusliksState.None;
                break;

            case SusliksState.Out:
                Attackable = true;
                Provoke(() => { state = SusliksState.Taunt; });
                break;

            case SusliksState.Taunt:
                // Until a hit is registered, KeepIdle finishing sets SuccessfulAttack itself, so
                // the taunt always ends.
                if (!SuccessfulAttack)
                {
                    if (KeepIdle())
                    {
                        SuccessfulAttack = true;
                    }
                    FSMIdleContext idleContext = new FSMIdleContext();
                    Owner.UpdateFSM(FSMStateSet.Idle, idleContext);

                }
                else
                {
                    Attackable = false;
                    DrillIn(moveDistance, () =>
                    {
                        state = SusliksState.In;
                        SuccessfulAttack = false;
                        idleTime = 0;
                        idleState = false;
                    });
                }
                break;
        }
	}

    /// <summary>
    /// Each passing call throws at most one projectile. skillIndex advances before the prefab
    /// check, so a missing cans still counts toward skillCount. Example: skillCount 3 means three
    /// throws and a fourth call that runs launchDone.
    /// </summary>
    void LaunchSkill(Vector2 target, Action launchDone)
    {
        if (!VerifySkill())
            return;
        skillState = false;
        skillTime = skillDuation;

        if (skillIndex >= skillCount)
        {
            if (launchDone != null)
                launchDone();
            return;
        }
        skillIndex++;

        if (cans == null)
            return;

        // Spawns at the prefab's own position raised by moveDistance, not at this skill's
        // transform.
        Vector3 vec =cans.transform.position+new Vector3(0f,moveDistance,0f);

        SusliksShooterBullet bullet = (SusliksShooterBullet)Instantiate(cans, vec, cans.transform.rotation);
        skillList.Add(bullet);

        bullet.Initialize(this, target);
    }

    /// <summary>
    /// Interrupts with the Into defence animation; on exit the shooter is lowered by moveDistance,
    /// idled, re-enabled and Reset.
    /// </summary>
    public override void Defence()
    {
        SelfActive = false;
        Attackable = false;
        FSMDefenceContext context = new FSMDefenceContext();
        context.interrupt = true;
        context.actionName = ActionHelper.Into;
        context.OnExitDone = () =>
        {
            transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y - moveDistance,
                transform.localPosition.z);
            FSMIdleContext tempContext = new FSMIdleContext();
            Owner.UpdateFSM(FSMStateSet.Idle, tempContext);
            SelfActive = true;
            Reset();
        };
        Owner.UpdateFSM(FSMStateSet.Defence, context);
    }

    /// <summary>
    /// Only a hero whose Model.Id minus 1000 leaves 2 on division by 3 gets through, for example
    /// 1002; 1000 and 1001 lead to Defence.
    /// </summary>
    public override bool VerifyDefence(GameObject player)
    {
        HeroObject heroObject = ISingleton<GameObjectManager>.Instance().GetHeroObject(player);
        if ((heroObject.Model.Id - 1000) % 3 == 2)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// The default callback marks birth done, lowers the shooter by moveDistance and hides it; the
    /// round counter restarts at zero.
    /// </summary>
    public override void Born(Action bornDone = null)
    {
        if (bornDone == null)
        {
            bornDone = () =>
            {
                bornState = true;
                transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y - moveDistance, transform.localPosition.z);
                gameObject.SetActive(false);
            };
        }

        nShooterSkillRound = 0;
        base.Born(bornDone);
    }

    /// <summary>
    /// Kills tweens targeting each bullet component, then hides and destroys its GameObject;
    /// entries already destroyed are skipped.
    /// </summary>
    public override void ClearSkillEffect()
    {
        for (int i = 0; i < skillList.Count; ++i)
        {
            if (skillList[i] != null)
            {
                DOTween.Kill(skillList[i], false);
                skillList[i].gameObject.SetActive(false);
                Destroy(skillList[i].gameObject);
            }
        }
        skillList.Clear();
    }

}
