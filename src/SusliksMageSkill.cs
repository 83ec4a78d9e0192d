/*
 * Drives a mage enemy through a per-frame loop: it jumps to a random hole, fires bulletManage
 * volleys until skillCount is reached, then surfaces either as itself or, on alternate rounds, as
 * an image with its collider off. The real surfacing makes it attackable and taunts until
 * SuccessfulAttack is set by a hero hit or by the idle timer, then it drills back in; the image
 * waits imageIdleDuation and drills in with its collider restored. States advance only through
 * completion callbacks of base-class animations, and Born, ReBorn and Defence reset the fields
 * that steer the next round.
 */
using UnityEngine; 
using GALNELOR;
using System.Collections.Generic;
using DG.Tweening;

public class SusliksMageSkill : SusliksSkill
{
    public SusliksMageBulletManage bulletManage;

    /// <summary>
    /// Holds every volley clone launched so ClearSkillEffect can remove them; entries are null when
    /// Launch found no usable prefab.
    /// </summary>
    private readonly List<GameObject> skillList = new List<GameObject>();
    public float moveDistance;
    private Vector3 currentPosition;
    public float imageIdleDuation;
    private float imageIdleTime;
    private bool imageIdleState;
    private bool imageDrillIn;
    /// <summary>
    /// Counts finished surfacings, and its parity picks the kind: 0 gives a real round, 1 an image
    /// round, 2 real again.
    /// </summary>
    private int outCount;
    
    private SusliksMageBullet[] mageBullets;
    private bool isImage;
    public int nMageSkillRound;
    
    void Update ()
	{
		// While setIdle is set, the owner is pushed into Idle every frame and nothing else runs
		// until its FSM reports Idle.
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

	    // An unborn skill plays its birth and stays inactive until SelfActive is set again, as
	    // SusliksManager does for the next object after a death.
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
	            // Only x is taken from the hole, so the mage keeps its current height and depth.
	            int index = Random.Range(0, MonoSingleton<SusliksManager>.Instance.holePositions.Count);
                currentPosition = MonoSingleton<SusliksManager>.Instance.holePositions[index];
                transform.localPosition = new Vector3(currentPosition.x, transform.localPosition.y, transform.localPosition.z); 
				state = SusliksState.Start;
	            break;
                
            case SusliksState.Start:
	            // Called every frame but acts only when VerifySkill allows it; the target argument
	            // is not used by this skill.
	            LaunchSkill(Vector2.zero, () =>
	            {
	                state = SusliksState.Skill;
	                skillIndex = 0;
	            });
	            break;

            case SusliksState.Skill:
	            if (!VerifySkill())
	                return;
                if (outCount % 2 == 0)
                {
                    isImage = false;
                }
                else
                {
                    isImage = true;
                }
	            if (!isImage)
	            {
	                // The first callback ends the surfacing and is the only place nMageSkillRound
	                // grows; the second moves the mage to a random hole.
	                DrillOut(moveDistance, () =>
	                {
	                    state = SusliksState.Out;
	                    outCount++;
                        nMageSkillRound++;
	                }, ()=>
	                   {

	                       int index1 = Random.Range(0, MonoSingleton<SusliksManager>.Instance.holePositions.Count);
	                       currentPosition = MonoSingleton<SusliksManager>.Instance.holePositions[index1];
	                       transform.localPosition = new Vector3(currentPosition.x, transform.localPosition.y,
	                           transform.localPosition.z); 
	                   });
	            }
	            else
	            {
	                // With the collider off the image gets no trigger contacts, so heroes cannot
	                // hit it or be killed by touching it.
	                if (collider != null)
	                {
	                    collider.enabled = false;
	                }
	                ImageDrillOut(moveDistance, () =>
	                {
	                    state = SusliksState.Out;
	                    outCount++;
	                }, () =>
	                   {
	                       int index1 = Random.Range(0, MonoSingleton<SusliksManager>.Instance.holePositions.Count);
	                       currentPosition = MonoSingleton<SusliksManager>.Instance.holePositions[index1];
	                       transform.localPosition = new Vector3(currentPosition.x, transform.localPosition.y,
	                           transform.localPosition.z); 
	                   }
	                );
	            }
	            break;

            case SusliksState.In:
                FSMIdleContext context = new FSMIdleContext();
                Owner.UpdateFSM(FSMStateSet.Idle, context);
			    state = SusliksState.None;
	            break;

            case SusliksState.Out:
	            if (isImage)
	            {
	                // First phase waits out imageIdleDuation; once KeepImageIdle reports done,
	                // later frames start ImageDrillIn.
	                if (!imageDrillIn)
	                {
                        if (KeepImageIdle())
                        {
                            imageDrillIn = true;
                        }
	                }
	                else
	                {
                        // Clearing the image fields here lets KeepImageIdle count from zero on the
                        // next image round.
                        ImageDrillIn(moveDistance, () =>
                            {
                                state = SusliksState.In;
                                imageDrillIn = false;
                                imageIdleTime = 0;
                                imageIdleState = false;
                                if (collider != null)
                                {
                                    collider.enabled = true;
                                }
                            });
	                }
	            }
	            else
	            {
	                Attackable = true;
	                Provoke(() => { state = SusliksState.Taunt; });
	            }
	            break;

            case SusliksState.Taunt:
	            // Until a hit is registered, KeepIdle finishing also ends the taunt by setting
	            // SuccessfulAttack itself.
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
	                // Attackable drops before the drill-in starts, so SusliksObject ignores kill
	                // events during it.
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
	/// One passing call launches at most one volley and bumps skillIndex; the call after the
	/// skillCount-th launch runs launchDone instead. Example: skillCount 2 takes three passing
	/// calls, launch, launch, done. Every passing call sets skillState false and skillTime to
	/// skillDuation, the final one included.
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
        if (bulletManage != null)
        {
            skillList.Add(bulletManage.Launch(this));
        }
        skillIndex++;
	}

    /// <summary>
    /// Adds frame time until imageIdleTime reaches imageIdleDuation, then latches imageIdleState
    /// and returns true on each call until the drill-in callback clears both fields.
    /// </summary>
    private bool KeepImageIdle()
    {
        if (imageIdleTime >= imageIdleDuation)
        {
            imageIdleState = true;
        }
        if (!imageIdleState)
        {
            imageIdleTime += Time.deltaTime;
            return false;
        }
        return true;
    }

    /// <summary>
    /// Interrupts the current action with the DoubleOut defence animation; on exit the mage is
    /// lowered by moveDistance, idled, re-enabled and Reset, returning to the start of its loop.
    /// </summary>
    public override void Defence()
    {
        SelfActive = false;
        Attackable = false;
        FSMDefenceContext context = new FSMDefenceContext();
        context.interrupt = true;
        context.actionName = ActionHelper.DoubleOut;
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
    /// Returns false, letting the hit kill the mage, only when the hero's Model.Id minus 1000
    /// divides by 3: 1003 gives 0 and kills, while 1001 gives 1 and leads to Defence.
    /// </summary>
    public override bool VerifyDefence(GameObject player)
    {
        HeroObject heroObject = ISingleton<GameObjectManager>.Instance().GetHeroObject(player);
        if ((heroObject.Model.Id - 1000) % 3 == 0)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// The default callback marks birth done, drops the mage by moveDistance and hides it.
    /// </summary>
    public override void Born(Action bornDone = null)
    {
        if (bornDone == null)
        {
            bornDone = () =>
                {
                    bornState = true;
                    transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y - moveDistance,
                        transform.localPosition.z);
                    gameObject.SetActive(false);
                };
        }
        nMageSkillRound = 0;
        base.Born(bornDone);
    }

    /// <summary>
    /// Zeroing outCount makes the next round a real surfacing.
    /// </summary>
    public override void ReBorn()
    {
        outCount = 0;
        nMageSkillRound = 0;
        base.ReBorn();
    }

    /// <summary>
    /// Kills tweens targeting each clone without completing them, then hides and destroys the clone
    /// and empties the list.
    /// </summary>
    public override void ClearSkillEffect()
    {
        for (int i = 0; i < skillList.Count; ++i)
        {
            if (skillList[i] != null)
            {
                DOTween.Kill(skillList[i], false);
                skillList[i].SetActive(false);
                Destroy(skillList[i]);
            }
        }
        skillList.Clear();
    }
}
