// The Trouble Bear hero: attack states, dash or strike on EN_HERO_ATTACK, and what its collider reports.
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// Drives the Trouble Bear hero's attack event and state machine and inspects what its skill
/// collider reports. The constructor gives the hero a child "Skill" object holding the hit box and
/// the skill. The skill is wired to the hero as owner, to layer 9 as its only collision layer, to a
/// dash speed of (800, 10) and a 0.5 s animation, and to left and right particle effects. Kills,
/// nature collisions and attack-end events go into one shared list. Attack sets the controller's
/// horizontal speed before broadcasting the attack, and that speed decides between a dash (250) and
/// a strike in place (50).
/// </summary>
public class TroubleBearTests : GameTest
{
    readonly TroubleBearObject _hero;
    readonly TroubleBearSkill _skill;
    /// <summary>
    /// The skill's own collider; whether it is enabled is how the tests see when the attack can
    /// hit.
    /// </summary>
    readonly Collider2D _hitBox;
    readonly List<object> _events = new List<object>();
    /// <summary>
    /// Read again on each use, so it always reflects the player's current behavior state.
    /// </summary>
    HeroBehaviorState State { get { return _hero.Player.BehaviorState; } }

    public TroubleBearTests()
    {
        _hero = new TroubleBearObject(new HeroModel { Id = 1002 }, Vector3.zero);
        _hero.Obj = new GameObject("Bear") { tag = "Hero" };
        _hero.InitObj();
        GameObject go = new GameObject("Skill");
        go.transform.parent = _hero.Obj.transform;
        _hitBox = go.AddComponent<BoxCollider2D>();
        _skill = go.AddComponent<TroubleBearSkill>();
        _skill.Owner = _hero.Obj;
        // Only layer 9 counts; TouchesReportOnMaskedLayers relies on layer 0 being ignored.
        _skill.CollisionMask = 1 << 9;
        _skill.DashSpeed = new Vector2(800, 10);
        _skill.AttackAnimatorDuration = 0.5f;
        _skill.leftEffectPrefab = Effect("Left");
        _skill.rightEffectPrefab = Effect("Right");
        Messenger.AddListener<EnemyObject, GameObject, OperationStateCode>((e, g, c) => _events.Add(e), SystemEventType.EN_KILL_ENEMY);
        Messenger.AddListener<NatureObject, HeroObject>((n, h) => _events.Add(n), SystemEventType.EN_SEND_AI_COLLISIONEVENT_TO_NATUREOBJECT);
        Messenger.AddListener(() => _events.Add("end"), SystemEventType.EN_HERO_ATTACK_END);
    }

    static Transform Child(string name, Transform parent)
    {
        Transform t = new GameObject(name).transform;
        t.parent = parent;
        return t;
    }

    /// <summary>
    /// Builds a Left or Right holder under the hero with an Fx child carrying the particle system.
    /// The tests check whether the holder, the effect's parent, is active.
    /// </summary>
    ParticleSystem Effect(string name)
    {
        return Child("Fx", Child(name, _hero.Obj.transform)).gameObject.AddComponent<ParticleSystem>();
    }

    static GameObject Body(string tag, int layer)
    {
        GameObject go = new GameObject(tag) { tag = tag, layer = layer };
        go.AddComponent<BoxCollider2D>();
        return go;
    }

    void Touch(GameObject go)
    {
        // Delivers a trigger contact straight to the skill, with no physics step.
        _skill.SendMessage("OnTriggerEnter2D", go.GetComponent<Collider2D>());
    }

    void Attack(float fSpeed)
    {
        _hero.Controller.Speed = new Vector2(fSpeed, 0);
        Messenger.Broadcast(SystemEventType.EN_HERO_ATTACK);
    }

    // The job: a fast grounded attack dashes at DashSpeed times x scale with hit box and left effects, then clears; facing left mirrors effect points
    [Fact]
    public void FastAttackDashes()
    {
        _hero.Obj.transform.localScale = new Vector3(-1, 1, 1);
        Messenger.Broadcast(SystemEventType.EN_ON_HERO_FLIP, false);
        Attack(250);
        EngineHost.Run(0.15f);
        // Facing left (x scale -1) negates both dash components: (800, 10) becomes (-800, -10).
        Assert.Equal(new Vector2(-800, -10), _hero.Controller.OtherSpeed);
        Assert.True(State.SkillingDashingCanJumpOrMove && _hitBox.enabled);
        Assert.True(_skill.leftEffectPrefab.transform.parent.gameObject.activeSelf);
        Assert.False(_skill.rightEffectPrefab.transform.parent.gameObject.activeSelf);
        // A flip to the right during the dash starts the right effect playing.
        Messenger.Broadcast(SystemEventType.EN_ON_HERO_FLIP, true);
        Assert.True(_skill.rightEffectPrefab.isPlaying);

        // At 0.55 s in total the 0.5 s attack is over, and the dash speed, hit box, flags and
        // right effect are all cleared.
        EngineHost.Run(0.4f);
        Assert.Equal(Vector2.zero, _hero.Controller.OtherSpeed);
        Assert.False(State.SkillingDashingCanJumpOrMove || _hitBox.enabled || State.Attacking);
        Assert.False(_skill.rightEffectPrefab.transform.parent.gameObject.activeSelf);
        Assert.True(State.AttackFinished);

        // On the "Attack" event post, the Fx under Point/EffectPoint gets its z negated: (1, 2, 5)
        // becomes (1, 2, -5).
        Transform fx = Child("Fx", Child("EffectPoint", Child("Point", _hero.Obj.transform)));
        fx.localPosition = new Vector3(1, 2, 5);
        Messenger.Broadcast<BaseObject, string, string[]>(SystemEventType.EN_ON_EVENT_POST, _hero, "Attack", null);
        Assert.Equal(new Vector3(1, 2, -5), fx.localPosition);
    }

    // No attack within 0.4 s of a dash; EN_HERO_DASH_OUT cuts a running dash short
    [Fact]
    public void DashLockoutAndDashOut()
    {
        Attack(250);
        EngineHost.Run(0.3f);
        // The second attack comes 0.3 s after the first dash, inside the 0.4 s lockout, so it
        // never starts. By 0.6 s the first dash has ended and the hit box is off.
        Attack(250);
        EngineHost.Run(0.3f);
        Assert.False(_hitBox.enabled);

        // These flags are set this way so the next attack can start and so that the dash-out can
        // be seen turning AttackEnabled back on.
        State.AttackFinished = false;
        _hero.Player.Permissions.AttackEnabled = false;
        Attack(250);
        EngineHost.Run(0.15f);
        Assert.True(_hitBox.enabled);
        Messenger.Broadcast(SystemEventType.EN_HERO_DASH_OUT);
        Assert.False(_hitBox.enabled || State.SkillingDashingCanJumpOrMove);
        Assert.Equal(Vector2.zero, _hero.Controller.OtherSpeed);
        Assert.True(_hero.Player.Permissions.AttackEnabled);
    }

    // A slow attack strikes in place: gravity off and hit box on for the strike window, then back
    [Fact]
    public void SlowAttackStrikes()
    {
        // At speed 50 the attack strikes in place. Gravity is still on at 0.25 s and off by 0.32
        // s, with the hit box on and no extra speed. By 0.42 s both are back.
        Attack(50);
        EngineHost.Run(0.25f);
        Assert.False(State.IsIgnoreGravity);
        EngineHost.Run(0.07f);
        Assert.True(State.IsIgnoreGravity && _hitBox.enabled);
        Assert.Equal(Vector2.zero, _hero.Controller.OtherSpeed);
        EngineHost.Run(0.1f);
        Assert.False(State.IsIgnoreGravity || _hitBox.enabled);
    }

    // Touches report enemies and nature objects only on CollisionMask layers
    [Fact]
    public void TouchesReportOnMaskedLayers()
    {
        EnemyObject enemy = new EnemyObject(new EnemyModel(), null);
        NatureObject nature = new NatureObject();
        ISingleton<GameObjectManager>.Instance().AddNature(nature);
        // An enemy-tagged body on layer 0 is outside CollisionMask and reports nothing.
        Touch(Body("Enemy", 0));
        Assert.Empty(_events);
        enemy.Obj = Body("Enemy", 9);
        Touch(enemy.Obj);
        Assert.Same(enemy, Assert.Single(_events));
        nature.Obj = new GameObject("Tree");
        // A NatureParent-tagged child on layer 9 is reported as the registered NatureObject whose
        // Obj is its parent.
        GameObject leaf = Body("NatureParent", 9);
        leaf.transform.parent = nature.Obj.transform;
        Touch(leaf);
        Assert.Same(nature, _events[1]);
    }

    // Attack states: moving attack needs ground and ends with EN_HERO_ATTACK_END; attack needs Idle/LongIdle/Jump; air attack needs air
    [Fact]
    public void AttackStates()
    {
        // A grounded moving attack while Attacking is set goes to MoveLaunch, broadcasts the
        // attack end and clears Attacking.
        State.Attacking = true;
        _hero.StartAttack(HeroStateType.MovingAttack);
        Assert.Equal(FSMStateSet.MoveLaunch, _hero.CurrentFSMState);
        Assert.Equal(new object[] { "end" }, _events);
        Assert.False(State.Attacking);
        // From MoveLaunch a plain attack is refused.
        _hero.StartAttack(HeroStateType.Attack);
        Assert.Equal(FSMStateSet.MoveLaunch, _hero.CurrentFSMState);
        // AirIdle while still grounded refuses an air attack; once airborne it goes to AirLaunch.
        _hero.UpdateFSM(FSMStateSet.AirIdle);
        _hero.StartAttack(HeroStateType.AirAttack);
        Assert.Equal(FSMStateSet.AirIdle, _hero.CurrentFSMState);
        _hero.Controller.State.IsGrounded = false;
        _hero.StartAttack(HeroStateType.AirAttack);
        Assert.Equal(FSMStateSet.AirLaunch, _hero.CurrentFSMState);
        _hero.UpdateFSM(FSMStateSet.Jump);
        _hero.StartAttack(HeroStateType.Attack);
        Assert.Equal(FSMStateSet.Jump, _hero.CurrentFSMState);
    }
}
