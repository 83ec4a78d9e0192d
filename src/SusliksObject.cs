/*
 * Wraps one susliks enemy. Once its asset is loaded, it attaches the SusliksSkill and AIBehaviour
 * on its object, registers with SusliksManager, subscribes to kill and boss-enable events and
 * hides itself. Kill events aimed at this object either start the skill's Defence or mark it dead
 * and hand it to the manager, which activates the next object. Only the Dead and Defence FSM
 * states are ticked here; the skill components push Idle through UpdateFSM.
 */
using UnityEngine;
using GALNELOR;

public class SusliksObject : EnemyObject
{
	public SusliksSkill susliksSkill;

	public SusliksObject(EnemyModel model, EnemyData data) : base(model, data)
	{

	}

	public override void  DownloadCompleteHandleEvent()
	{
		Obj.transform.parent = Root_;
		Obj.transform.localPosition = initPosition;
		susliksSkill = Obj.GetComponent<SusliksSkill>();
		if (susliksSkill != null)
		{
            susliksSkill.Init(this, initPosition, initRotation, initScale);
		}
	    AIBehaviour behaviour = Obj.GetComponent<AIBehaviour>();
	    // An AIBehaviour is added when the prefab lacks one, and both of its interfaces point back
	    // at this object.
	    if (behaviour == null ) behaviour = Obj.AddComponent<AIBehaviour>();
        behaviour._Interface = this;
        behaviour._AniInterface = this;

        // Searches the root first, then its children.
        actor = Obj_.GetComponent<Actor>();
        if (actor == null)
            actor = Obj_.GetComponentInChildren<Actor>();
        if (actor != null)
            actor.Owner = this;

		_tansform = Obj.transform;
		_Animator = Obj.GetComponent<Animator>();

		MonoSingleton<SusliksManager>.Instance.AddObject(this);
        Messenger.AddListener<EnemyObject, GameObject, OperationStateCode>(AttackEnemyCallBack, SystemEventType.EN_KILL_ENEMY);
        Messenger.AddListener(OnStartUse, SystemEventType.EN_ON_BOSS_ENABLE);
        // Stays hidden until EN_ON_BOSS_ENABLE calls OnStartUse.
        Obj.SetActive(false);
		hasChanged = true;
	}

    void AttackEnemyCallBack(EnemyObject arg1, GameObject player, OperationStateCode skillCode)
    {
        if (arg1 != this)
            return;

        // Hits while not Attackable, such as during drill-in or the taunt's end, are ignored.
        if (susliksSkill.Attackable)
        {
            // When VerifyDefence accepts the hero, Defence blocks the hit and the object survives.
            if (susliksSkill.VerifyDefence(player))
            {
                susliksSkill.Defence();
                return;
            }
            _IsDead = true;
            if (susliksSkill != null)
            {
                susliksSkill.Attackable = false;
            }
            if (susliksSkill.VerifyKillBossOneRound())
            {
                ISingleton<UserInfoMgr>.Instance().SetAchievementState(45, AchievementGetType.kCanGet);
            }
            MonoSingleton<SusliksManager>.Instance.RemoveObject(this);
        }
    }
    
    public override void Update()
    {
        // Only these two states get their stored context again each frame; other transitions come
        // from the skill components calling UpdateFSM.
        if (CurrentFSMState == FSMStateSet.Dead)
        {
            UpdateFSM(FSMStateSet.Dead, CurrentContext);
        }
        if (CurrentFSMState == FSMStateSet.Defence)
        {
            UpdateFSM(FSMStateSet.Defence, CurrentContext);
        }
    }

	public override void Destroy()
	{
		base.Destroy();
		// Clearing the shared manager drops every registered object and the death count, not just
		// this one.
		MonoSingleton<SusliksManager>.Instance.Clear();
	    MonoSingleton<SusliksManager>.Instance.Reset();
        Messenger.RemoveListener<EnemyObject, GameObject, OperationStateCode>(AttackEnemyCallBack, SystemEventType.EN_KILL_ENEMY);
        Messenger.RemoveListener(OnStartUse, SystemEventType.EN_ON_BOSS_ENABLE);
	}


    public override void TriggerEnter2D(Collider2D collider)
    {
        base.TriggerEnter2D(collider);
        // Touching a hero while attackable kills the hero and sets SuccessfulAttack, which ends
        // the taunt in the skill's Update.
        if (collider.gameObject.CompareTag("Hero") && susliksSkill != null && susliksSkill.Attackable)
        {
            Messenger.Broadcast(SystemEventType.EN_KILL_HERO, ISingleton<GameObjectManager>.Instance().GetHeroObject(collider.gameObject));
            susliksSkill.SuccessfulAttack = true;
        }
    }

	/// <summary>
	/// Prepares a new attempt: the skill is reborn, its projectiles are cleared and the death count
	/// is zeroed. All objects are reborn only if this one is active in the hierarchy.
	/// </summary>
	public override void SetChildProp()
	{
		susliksSkill.ReBorn();
		susliksSkill.ClearSkillEffect();
		MonoSingleton<SusliksManager>.Instance.Reset();
		if(Obj.gameObject.activeInHierarchy) 
			MonoSingleton<SusliksManager>.Instance.Born();
	}

    private void OnStartUse()
    {
        Obj.gameObject.SetActive(true);
        MonoSingleton<SusliksManager>.Instance.Born();
    }

    /// <summary>
    /// Plays Die with interrupt; on exit it hides the object and then runs exitDone, which the
    /// manager uses to activate the next object.
    /// </summary>
    public void Dead(Action exitDone = null)
    {
        FSMDeadContext context = new FSMDeadContext();
        context.interrupt = true;
        context.actionName = ActionHelper.Die;
        context.OnExitDone = () =>
        {
            Obj.SetActive(false);
            if (exitDone != null)
                exitDone();
        };
        UpdateFSM(FSMStateSet.Dead, context);
    }

    public override void OnEventPost(string eventName, string[] context)
    {
        // Any posted event makes a warrior skill attack; DrillOutReady is also forwarded to the
        // skill, whatever its type.
        if (susliksSkill is SusliksWarriorSkill)
        {
            SusliksWarriorSkill skill = susliksSkill as SusliksWarriorSkill;
            skill.Attack();
        }
        if (eventName == "DrillOutReady")
        {
            susliksSkill.DrillOutReady();
        }
    }
}
