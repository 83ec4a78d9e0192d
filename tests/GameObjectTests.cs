// Game objects' loading, state machine, view culling and parallax.
using System.Collections.Generic;
using GALNELOR;
using UnityEngine;
using Xunit;

public class GameObjectTests : GameTest
{
    public class Probe : BaseObject, GameInterface
    {
        public int nLoaded;

        public Probe(string strName)
        {
            ResourceName = strName;
            Interface_ = this;
            initPosition = new Vector3(1f, 2f, 0f);
            initScale = Vector3.one;
        }

        public void DownloadCompleteHandleEvent()
        {
            nLoaded++;
        }
    }

    [Fact] // download a frame later and cached by name; then the cache at once; a prefab not in its prefix's folder never loads
    public void InitObjDownloadsCachesOrFindsNothing()
    {
        GameObject prefab = new GameObject("E_Bat");
        prefab.layer = 4;
        EngineHost.RegisterAsset("Prefabs/AI/Enemy/E_Bat", prefab);
        // N_Tree is registered under the Hero folder, so the lookup made for its name misses, and
        // the third probe below relies on that.
        EngineHost.RegisterAsset("Prefabs/Hero/N_Tree", new GameObject("N_Tree"));

        Probe first = new Probe("E_Bat");
        first.InitObj();
        // Right after InitObj the state is already Idle, but Obj stays null until the next frame
        // loads it.
        Assert.Equal(FSMStateSet.Idle, first.CurrentFSMState);
        Assert.Null(first.Obj);
        EngineHost.Frame();
        Assert.Equal(1, first.nLoaded);
        // ObjLayer 4 is taken from the registered prefab's layer.
        Assert.Equal(4, first.ObjLayer);
        Assert.Equal(new Vector3(1f, 2f, 0f), first.Obj.transform.position);
        Assert.Same(prefab, ISingleton<GameResourceManager>.Instance().GetAssetBundleObj("E_Bat"));

        // The name is now cached, so this probe loads at once with no frame in between. It gets
        // its own clone ("E_Bat(Clone)") rather than sharing the first probe's object.
        Probe second = new Probe("E_Bat");
        second.InitObj();
        Assert.Equal(1, second.nLoaded);
        Assert.NotSame(first.Obj, second.Obj);
        Assert.Equal("E_Bat(Clone)", second.Obj.name);

        Probe missing = new Probe("N_Tree");
        missing.InitObj();
        // A tenth of a second gives the deferred load several frames, and still nothing arrives.
        EngineHost.Run(0.1f);
        Assert.Null(missing.Obj);
        Assert.Equal(0, missing.nLoaded);
    }

    [Fact] // predicate refusal, a running action blocks a non-interrupting change, callbacks once, an action state ending by itself
    public void UpdateFSMEntersOnlyAllowedStates()
    {
        Probe probe = new Probe("E_Bat");
        // Obj is assigned by hand so that Actor and Animator have an object to hang on.
        probe.Obj = new GameObject("Bat");
        probe.InitObj();
        probe.actor = probe.Obj.AddComponent<Actor>();
        Animator animator = probe.Obj.AddComponent<Animator>();
        List<string> log = new List<string>();

        // A predicate returning false refuses the change even when interrupt is set.
        Assert.False(probe.UpdateFSM(FSMStateSet.Jump, new FSMContext { interrupt = true, predicate = () => false }));
        FSMContext run = new FSMContext { interrupt = true, actionName = "Run", OnEnterDone = () => log.Add("enter Run"), OnExitDone = () => log.Add("exit Run") };
        // Entering Move with actionName "Run" starts the Run state on the Animator.
        Assert.True(probe.UpdateFSM(FSMStateSet.Move, run));
        Assert.True(animator.GetCurrentAnimatorStateInfo(0).IsName("Run"));
        FSMContext jump = new FSMContext { predicate = () => probe.CurrentFSMState == FSMStateSet.Idle };
        // The change is refused while in Move, since the context neither interrupts nor passes its
        // predicate, which asks for Idle. The same context is accepted at the end, once the state
        // is back to Idle.
        Assert.False(probe.UpdateFSM(FSMStateSet.Jump, jump));

        FSMContext die = new FSMContext { interrupt = true, actionName = "Die", OnEnterDone = () => log.Add("enter Die") };
        // This OnExitDone is what ends the Dead action by itself, by switching to Idle from inside
        // the exit callback.
        die.OnExitDone = () => { log.Add("exit Die"); probe.UpdateFSM(FSMStateSet.Idle, new FSMIdleContext()); };
        Assert.True(probe.UpdateFSM(FSMStateSet.Dead, die));
        EngineHost.Run(0.5f);
        // Calling UpdateFSM again with the current context is what checks the running action. At
        // 0.5 s the Die action still runs, so the state stays Dead.
        probe.UpdateFSM(FSMStateSet.Dead, probe.CurrentContext);
        Assert.Equal(FSMStateSet.Dead, probe.CurrentFSMState);
        EngineHost.Run(0.6f);
        // By 1.1 s the action has finished, OnExitDone fires, and the state ends up Idle.
        probe.UpdateFSM(FSMStateSet.Dead, probe.CurrentContext);
        Assert.Equal(FSMStateSet.Idle, probe.CurrentFSMState);
        Assert.True(probe.UpdateFSM(FSMStateSet.Jump, jump));
        // Each callback ran once, and "exit Run" came only when Die interrupted it.
        Assert.Equal(new[] { "enter Run", "exit Run", "enter Die", "exit Die" }, log);
    }

    [Fact] // shown within one screen beyond the view (viewport -1..2), hidden past it, on both axes
    public void ObjectsOutOfViewAreHidden()
    {
        GameScene.Build();
        Camera cam = Camera.main;
        GameObject target = new GameObject("Tree");
        CBaseObject view = new GameObject("TreeView").AddComponent<CBaseObject>();
        view.Obj = target;
        MonoObjActiveController ctl = new GameObject("TreeLeaves").AddComponent<MonoObjActiveController>();
        ctl.Obj = target;
        GameObject leaf = new GameObject("Leaf");
        ctl.ActiveObjList.Add(leaf);
        Probe probe = new Probe("N_Tree");
        probe.Obj = target;

        // Even indexes lie past the -1..2 viewport margin and are hidden (x 2.1, y -1.1). Odd
        // indexes sit inside it and are shown, for example (1.9,-0.9).
        Vector3[] points = { new Vector3(2.1f, 0.5f, 0f), new Vector3(1.9f, -0.9f, 0f), new Vector3(0.5f, -1.1f, 0f), new Vector3(-0.9f, 1.9f, 0f) };
        for (int i = 0; i < points.Length; ++i)
        {
            target.transform.position = cam.ViewportToWorldPoint(points[i]);
            EngineHost.Frame();
            bool bIn = i % 2 == 1;
            // Visibility is checked three ways: the target itself, the leaf switched by
            // MonoObjActiveController, and the probe's ManagerObjectActive.
            Assert.Equal(bIn, target.activeSelf);
            Assert.Equal(bIn, leaf.activeSelf);
            Assert.Equal(bIn, probe.ManagerObjectActive());
        }

        GameObject child = new GameObject("Branch");
        child.transform.SetParent(view.transform, false);
        // The child is inactive, yet it still gets layer 5 below, so SetLayerByName reaches
        // inactive children too.
        child.SetActive(false);
        view.SetLayerByName("UI");
        Assert.Equal(5, view.gameObject.layer);
        Assert.Equal(5, child.layer);
    }

    [Fact] // the hero's step moves the object against it by the ratios; no move while the camera does not follow
    public void ParallaxMovesAgainstTheHero()
    {
        GameScene.Build();
        // Hero 1003 serves as the main player that a MainPlayer FollowTargetMove tracks.
        HeroObject hero = new SnowQueenObject(new HeroModel { Id = 1003 }, Vector3.zero);
        hero.Obj = new GameObject("Hero");
        hero.InitObj();
        FollowTargetMove layer = new GameObject("Hills").AddComponent<FollowTargetMove>();
        layer.transform.position = new Vector3(0f, 0f, 5f);
        layer.MyType = FollowTargetMove.TargetType.MainPlayer;
        layer.XMoveRatio = 0.5f;
        layer.YMoveRatio = 0.25f;
        // The first frame takes the hero's starting point at the origin as the reference.
        EngineHost.Frame();

        hero.Obj.transform.position = new Vector3(2f, 4f, 0f);
        EngineHost.Frame();
        // The hero moves by (2,4), so the layer moves by (-2×0.5, -4×0.25) = (-1,-1), and z stays
        // 5.
        Assert.Equal(new Vector3(-1f, -1f, 5f), layer.transform.position);

        // With FollowsPlayer false, the hero's later step of 4 in x leaves the layer where it was.
        ISingleton<GameDataManager>.Instance().CameraControl.FollowsPlayer = false;
        hero.Obj.transform.position = new Vector3(6f, 4f, 0f);
        EngineHost.Frame();
        Assert.Equal(new Vector3(-1f, -1f, 5f), layer.transform.position);
    }
}
