// The Snow Queen hero: attack states, the thrown projectile, its hits and achievement 43.
using System.Collections.Generic;
using UnityEngine;
using WellFired;
using Xunit;

/// <summary>
/// Drives the Snow Queen hero through its state machine and its attack event, then checks where the
/// thrown projectile appears, how it is reused, how long it lives and what it reports on contact.
/// The constructor builds the hero with a collider and registers a "Stone" asset that carries the
/// projectile component. It wires the skill to that projectile, a launch point at (50, 20, 0) and a
/// particle system. Every EN_KILL_ENEMY enemy and every EN_ON_PROJECTILE_DESTROY collider goes into
/// one shared list. Throw is how each test gets a live stone: it broadcasts the attack and advances
/// past the 0.1 s launch delay.
/// </summary>
public class SnowQueenTests : GameTest
{
    readonly SnowQueenObject _hero;
    readonly SnowQueenSkill _skill;
    /// <summary>
    /// Both subscribed events land here in arrival order, and tests assert its exact contents, so
    /// any extra broadcast of either event fails them.
    /// </summary>
    readonly List<object> _events = new List<object>();

    public SnowQueenTests()
    {
        _hero = new SnowQueenObject(new HeroModel { Id = 1003 }, Vector3.zero);
        _hero.Obj = new GameObject("Queen") { tag = "Hero" };
        _hero.Obj.AddComponent<BoxCollider2D>();
        _hero.InitObj();
        GameObject stone = new GameObject("Stone");
        stone.AddComponent<BoxCollider2D>();
        stone.AddComponent<SnowQueenProjectile>();
        // Unity names an instantiated copy "Stone(Clone)", and Throw and the tests find the
        // spawned stone by that name.
        EngineHost.RegisterAsset("Stone", stone);
        _skill = _hero.Obj.AddComponent<SnowQueenSkill>();
        _skill.Projectile = stone.GetComponent<SnowQueenProjectile>();
        _skill.ProjectileLocation = new GameObject("Point").transform;
        _skill.ProjectileLocation.position = new Vector3(50, 20, 0);
        _skill.particle = new GameObject("Particle").AddComponent<ParticleSystem>();
        // Only the enemy is kept; the GameObject and code arguments are dropped, so asserts
        // compare against the EnemyObject itself.
        Messenger.AddListener<EnemyObject, GameObject, OperationStateCode>((e, g, c) => _events.Add(e), SystemEventType.EN_KILL_ENEMY);
        Messenger.AddListener<Collider2D>(_events.Add, SystemEventType.EN_ON_PROJECTILE_DESTROY);
    }

    /// <summary>
    /// 0.15 s is enough to pass the 0.1 s launch delay; the result is null if no stone was spawned
    /// by then.
    /// </summary>
    GameObject Throw()
    {
        Messenger.Broadcast(SystemEventType.EN_HERO_ATTACK);
        EngineHost.Run(0.15f);
        return GameObject.Find("Stone(Clone)");
    }

    static Collider2D Body(GameObject go) { return go.GetComponent<Collider2D>(); }

    // The job: an attack from Idle runs Launching with the attack sequence, CanAttack off until it ends; an air attack needs Jump and air
    [Fact]
    public void AttackStates()
    {
        GameObject seq = new GameObject("Seq");
        seq.AddComponent<USSequencer>().Duration = 0.5f;
        EngineHost.RegisterAsset("Prefabs/Sequencer/Sequencer_Hero_Attack", seq);
        // The state object is fetched once and watched across the whole launch.
        HeroBehaviorState state = _hero.Player.BehaviorState;
        // The hero is grounded and in Idle, so an air attack is refused and the state stays Idle.
        _hero.StartAttack(HeroStateType.AirAttack);
        Assert.Equal(FSMStateSet.Idle, _hero.CurrentFSMState);

        _hero.StartAttack(HeroStateType.Attack);
        Assert.Equal(FSMStateSet.Launching, _hero.CurrentFSMState);
        // The sequencer lasts 0.5 s: at 0.4 s CanAttack is still off, and at 0.6 s in total it is
        // back on.
        EngineHost.Run(0.4f);
        Assert.False(state.CanAttack);
        EngineHost.Run(0.2f);
        Assert.True(state.CanAttack);

        _hero.UpdateFSM(FSMStateSet.Jump);
        _hero.StartAttack(HeroStateType.AirAttack);
        Assert.Equal(FSMStateSet.Jump, _hero.CurrentFSMState);
        // Being in Jump is not enough for an air attack; it moves to AirLaunch only once
        // IsGrounded is cleared.
        _hero.Controller.State.IsGrounded = false;
        _hero.StartAttack(HeroStateType.AirAttack);
        Assert.Equal(FSMStateSet.AirLaunch, _hero.CurrentFSMState);
    }

    // EN_HERO_ATTACK stops the move, throws at the location after 0.1 s, reuses the projectile (facing left), destroys it after LiveTime
    [Fact]
    public void ThrowsAndReusesProjectile()
    {
        HeroPlayer player = _hero.Player;
        player.SetHorizontalMove(3);
        // Cleared first, so the check after 2 s shows the throw turns it back on.
        player.Permissions.AttackEnabled = false;
        Messenger.Broadcast(SystemEventType.EN_HERO_ATTACK);
        Assert.Equal(0, player.HorizontalMove);
        Assert.Contains("effect_queen_attack", ISingleton<SoundManager>.Instance().playedList);
        // At 0.05 s no stone exists yet; at 0.15 s it stands at the launch point, parented under
        // GoodsRoot.
        EngineHost.Run(0.05f);
        Assert.Null(GameObject.Find("Stone(Clone)"));
        EngineHost.Run(0.1f);
        GameObject stone = GameObject.Find("Stone(Clone)");
        Assert.Equal(new Vector3(50, 20, 0), stone.transform.position);
        Assert.Equal("GoodsRoot", stone.transform.parent.name);
        Assert.True(player.BehaviorState.AttackFinished);
        EngineHost.Run(2f);
        Assert.True(player.Permissions.AttackEnabled);

        // With x scale -1 the second throw reuses the same object and turns it 180 degrees about
        // y.
        player.transform.localScale = new Vector3(-1, 1, 1);
        Assert.Same(stone, Throw());
        Assert.Equal(180, stone.transform.localEulerAngles.y, 3);
        // The stone is still active 4.65 s after the second broadcast and gone at 5.15 s, so its
        // lifetime ends between the two.
        EngineHost.Run(4.5f);
        Assert.True(stone.activeSelf);
        EngineHost.Run(0.5f);
        Assert.False(stone.activeSelf);
        // Deactivation reports the stone's own collider exactly once, and no enemy kill was
        // recorded along the way.
        Assert.Same(Body(stone), Assert.Single(_events));
    }

    // Within TriggerTime an enemy touch reports EN_KILL_ENEMY with its EnemyObject; after it, nothing
    [Fact]
    public void EnemyTouchWithinTriggerTime()
    {
        EnemyObject enemy = new EnemyObject(new EnemyModel(), null);
        enemy.Obj = new GameObject("Slime") { tag = "Enemy" };
        enemy.Obj.AddComponent<BoxCollider2D>();
        GameObject stone = Throw();
        // The first touch, right after the throw, falls inside TriggerTime and reports the enemy.
        stone.SendMessage("OnTriggerEnter2D", Body(enemy.Obj));
        Assert.Same(enemy, Assert.Single(_events));
        // About 1.15 s after the broadcast a second touch adds nothing, so TriggerTime has run out
        // by then.
        EngineHost.Run(1f);
        stone.SendMessage("OnTriggerEnter2D", Body(enemy.Obj));
        Assert.Single(_events);
    }

    // After the owner touches it, an airborne climb of 500 or more from the last ground height sets achievement 43, not in 2001-2003
    [Fact]
    public void ClimbSetsAchievement43()
    {
        UserInfoMgr user = ISingleton<UserInfoMgr>.Instance();
        // The hero stands at y = 100 before the throw, and the climb is measured from that height.
        _hero.Obj.transform.position = new Vector3(0, 100, 0);
        GameObject stone = Throw();
        // The owner touches its own stone, which arms the climb check.
        stone.SendMessage("OnTriggerEnter2D", Body(_hero.Obj));
        _hero.Controller.State.IsGrounded = false;
        // 599 is 499 above 100, one short of the 500 needed.
        _hero.Obj.transform.position = new Vector3(0, 599, 0);
        EngineHost.Frame();
        Assert.Equal(AchievementGetType.kNoGet, user.GetAchievementState(43));
        // At 600 the climb is enough, but level 2002 lies in the excluded 2001–2003 range.
        user.CurrLevelID = 2002;
        _hero.Obj.transform.position = new Vector3(0, 600, 0);
        EngineHost.Frame();
        Assert.Equal(AchievementGetType.kNoGet, user.GetAchievementState(43));
        // Level 2004 is outside that range, so the next frame sets the achievement to kCanGet.
        user.CurrLevelID = 2004;
        EngineHost.Frame();
        Assert.Equal(AchievementGetType.kCanGet, user.GetAchievementState(43));
    }
}
