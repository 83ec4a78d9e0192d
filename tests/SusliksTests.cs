// The burrowing boss: creatures load and register, come out in id order, defend, die, and shoot.
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// Exercises the burrowing boss through its creatures. Creature builds each one from a tagged
/// GameObject with a collider and a SusliksSkill subtype. It registers that object under the AI
/// enemy prefab path its ResourceName names, with 0.1 s skill and drill times, a 0.5 s idle time
/// and a move distance of 100. The constructor records boss triggers with their counts, the release
/// flag and killed heroes. It creates a Trouble Bear (1002) and a Snow Queen (1003) to act as
/// killers. Enable runs one frame before the boss enable event, ComeOut steps frames until a
/// creature can be hit, and Kill fakes a hit-kill event from a hero.
/// </summary>
public class SusliksTests : GameTest
{
    readonly List<string> _triggers = new List<string>();
    readonly List<HeroObject> _killed = new List<HeroObject>();
    bool _bReleased;
    HeroObject _queen, _bear;

    public SusliksTests()
    {
        // Each trigger is recorded as its text and the count, for example "Born 2".
        Messenger.AddListener<EnemyBossTrigger, int>((t, n) => _triggers.Add(t + " " + n), SystemEventType.EN_ON_BOSS_TRIGGER);
        Messenger.AddListener(() => _bReleased = true, SystemEventType.EN_ON_BOSS_RELEASE);
        Messenger.AddListener<HeroObject>(_killed.Add, SystemEventType.EN_KILL_HERO);
        _bear = Hero(new TroubleBearObject(new HeroModel { Id = 1002 }, Vector3.zero));
        _queen = Hero(new SnowQueenObject(new HeroModel { Id = 1003 }, Vector3.zero));
    }

    static HeroObject Hero(HeroObject hero)
    {
        hero.Obj = new GameObject("Hero") { tag = "Hero" };
        hero.Obj.AddComponent<BoxCollider2D>();
        hero.InitObj();
        return hero;
    }

    /// <summary>
    /// setup runs before the GameObject is registered as the prefab, so whatever it adds is part of
    /// the registered template.
    /// </summary>
    static SusliksObject Creature<T>(string name, int id, float x, System.Action<GameObject, T> setup = null) where T : SusliksSkill
    {
        GameObject go = new GameObject(name) { tag = "Enemy" };
        go.AddComponent<BoxCollider2D>();
        T skill = go.AddComponent<T>();
        skill.skillDuation = skill.drillDuation = 0.1f;
        skill.idleDuation = 0.5f;
        // A public field lookup on T: if T had no such field, GetField would return null and
        // SetValue would throw.
        typeof(T).GetField("moveDistance").SetValue(skill, 100f);
        if (setup != null) setup(go, skill);
        EngineHost.RegisterAsset("Prefabs/AI/Enemy/" + name, go);
        SusliksObject obj = new SusliksObject(new EnemyModel { Id = id, Score = 50 }, null) { ResourceName = name, initPosition = new Vector3(x, 0, 0) };
        obj.InitObj();
        return obj;
    }

    static SusliksObject Mage() { return Creature<SusliksMageSkill>("E_Mage", 1, -300); }
    static SusliksObject Shooter() { return Creature<SusliksShooterSkill>("E_Shooter", 2, 300); }

    static AchievementGetType Achievement45 { get { return ISingleton<UserInfoMgr>.Instance().GetAchievementState(45); } }

    static void Enable()
    {
        EngineHost.Frame();
        Messenger.Broadcast(SystemEventType.EN_ON_BOSS_ENABLE);
    }

    static void ComeOut(SusliksObject obj)
    {
        // Capped at 200 frames, so a creature that never comes out fails the assert instead of
        // looping forever.
        for (int i = 0; i < 200 && !obj.susliksSkill.Attackable; i++) EngineHost.Frame();
        Assert.True(obj.susliksSkill.Attackable);
    }

    static void Kill(SusliksObject obj, HeroObject hero)
    {
        // The cast matches the EnemyObject type the listeners subscribe with; ScAttackHit marks it
        // as an attack hit.
        Messenger.Broadcast(SystemEventType.EN_KILL_ENEMY, (EnemyObject)obj, hero.Obj, OperationStateCode.ScAttackHit);
    }

    // The job: loaded creatures stay hidden, register in id order, come out on EN_ON_BOSS_ENABLE
    [Fact]
    public void CreaturesRegisterInIdOrderAndComeOutOnEnable()
    {
        SusliksObject shooter = Shooter(), mage = Mage();
        EngineHost.Frame();
        // Both creatures stay hidden after loading, until the enable event.
        Assert.False(mage.Obj.activeSelf || shooter.Obj.activeSelf);
        Assert.Equal(2, GALNELOR.MonoSingleton<SusliksManager>.Instance.holePositions.Count);
        Messenger.Broadcast(SystemEventType.EN_ON_BOSS_ENABLE);
        // The Born trigger carries the count of registered creatures.
        Assert.Equal("Born 2", _triggers[0]);
        Assert.True(mage.Obj.activeSelf && shooter.Obj.activeSelf);
        // The mage, id 1, comes out first even though it was created second, which shows
        // registration by id. It starts 100 below its hole and rises to 0.
        Assert.Equal(-100, mage.Obj.transform.localPosition.y);
        Assert.True(mage.susliksSkill.SelfActive);
        Assert.False(shooter.susliksSkill.SelfActive);
        ComeOut(mage);
        Assert.Equal(0, mage.Obj.transform.localPosition.y, 3);
    }

    // A blocked hero makes the mage defend and drop back; it stays alive and comes out again
    [Fact]
    public void BlockedHeroMakesMageDefend()
    {
        SusliksObject mage = Mage();
        Enable();
        ComeOut(mage);
        // The bear cannot kill the mage: the mage defends and drops back to -100. It stays alive
        // and raises no trigger beyond the first Born.
        Kill(mage, _bear);
        Assert.False(mage.susliksSkill.Attackable || mage._IsDead);
        Assert.Equal(-100, mage.Obj.transform.localPosition.y, 3);
        Assert.Equal(new[] { "Born 1" }, _triggers);
        ComeOut(mage);
    }

    // Allowed heroes kill each in turn: Hit (count left), next one, Dead, score, release, achievement 45
    [Fact]
    public void AllowedHeroesKillEachInTurn()
    {
        SusliksObject shooter = Shooter(), mage = Mage();
        Enable();
        // Cleared so that only the Hit and Dead triggers are compared.
        _triggers.Clear();
        ComeOut(mage);
        // The Queen kills the mage: "Hit 1" leaves one creature, the mage is hidden, the boss is
        // not released and the shooter becomes active.
        Kill(mage, _queen);
        Assert.Equal(new[] { "Hit 1" }, _triggers);
        Assert.False(mage.Obj.activeSelf || _bReleased);
        Assert.True(shooter.susliksSkill.SelfActive);
        Assert.Equal(AchievementGetType.kNoGet, Achievement45);

        ComeOut(shooter);
        Kill(shooter, _bear);
        // The bear is allowed to kill the shooter, giving "Hit 0" then "Dead 0". The score is 50,
        // the boss is released and achievement 45 becomes kCanGet.
        Assert.Equal(new[] { "Hit 1", "Hit 0", "Dead 0" }, _triggers);
        Assert.Equal(50, ISingleton<GameDataManager>.Instance().Score);
        Assert.True(_bReleased);
        Assert.Equal(AchievementGetType.kCanGet, Achievement45);
    }

    // The mage's second emergence is an image that cannot be hit; a kill in round 2 gives no achievement 45
    [Fact]
    public void ImageCannotBeHitAndRoundTwoGivesNoAchievement()
    {
        SusliksObject mage = Mage(), shooter = Shooter();
        Enable();
        ComeOut(mage);
        bool bImageOff = false;
        // The first loop waits until the mage retreats and the second until it can be hit again.
        // Meanwhile it watches for any frame with the collider off, which is the unhittable image.
        for (int i = 0; i < 300 && mage.susliksSkill.Attackable; i++) EngineHost.Frame();
        for (int i = 0; i < 300 && !mage.susliksSkill.Attackable; i++)
        {
            EngineHost.Frame();
            bImageOff |= !mage.Obj.GetComponent<Collider2D>().enabled;
        }
        Assert.True(bImageOff);
        // These kills happen in round two, so achievement 45 is not granted.
        Kill(mage, _queen);
        ComeOut(shooter);
        Kill(shooter, _bear);
        Assert.Equal(AchievementGetType.kNoGet, Achievement45);
    }

    // The shooter takes the hole farthest from the hero; its can lands on the hero, reports EN_KILL_HERO
    [Fact]
    public void ShooterCanReachesHero()
    {
        // With the Queen at x = 200, the hole at -300 is the farthest, and the shooter is expected
        // to move there from its start at 300.
        _queen.Obj.transform.position = new Vector3(200, 0, 0);
        // The can template is an inactive child of the shooter, flying at speed 500 with a burst
        // effect under it.
        SusliksObject shooter = Creature<SusliksShooterSkill>("E_Shooter", 1, 300, (g, s) =>
        {
            s.cans = new GameObject("Can").AddComponent<SusliksShooterBullet>();
            s.cans.transform.parent = g.transform;
            s.cans.gameObject.SetActive(false);
            s.cans.speed = 500;
            s.cans.DestroyedEffect = new GameObject("Burst");
            s.cans.DestroyedEffect.transform.parent = s.cans.transform;
        });
        Creature<SusliksMageSkill>("E_Mage", 2, -300);
        Enable();
        GameObject can = null;
        // Polls up to 10 frames for the spawned can to appear.
        for (int i = 0; i < 10 && can == null; i++) { EngineHost.Frame(); can = GameObject.Find("Can(Clone)"); }
        Assert.Equal(-300, shooter.Obj.transform.position.x);
        // 59/60 s at speed 500 is about 492 units, which from x = -300 would bring the can to
        // about 192. That is inside the 185–200 window just short of the Queen.
        EngineHost.Run(59 / 60f);
        Assert.InRange(can.transform.position.x, 185f, 200f);
        Assert.InRange(can.transform.position.y, -10f, 10f);
        // The hit reports EN_KILL_HERO with the Queen and marks SuccessfulAttack.
        can.SendMessage("OnTriggerEnter2D", _queen.Obj.GetComponent<Collider2D>());
        Assert.Same(_queen, Assert.Single(_killed));
        Assert.True(shooter.susliksSkill.SuccessfulAttack);
        EngineHost.Frame();
        // Unity's overloaded == is true for a destroyed object, so this checks that the can was
        // destroyed one frame after the hit.
        Assert.True(can == null);
    }
}
