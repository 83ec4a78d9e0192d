// Cut-scene sequencer events, played through the GALNELOR sequencer module.
using System.Reflection;
using CaltaLia;
using GALNELOR;
using UnityEngine;
using WellFired;
using Xunit;

public class SequencerTests : GameTest
{
    public class Signal : MonoBehaviour
    {
        /// <summary>
        /// Counts OnSignal messages so a send-message event can be checked to arrive exactly once.
        /// </summary>
        public int nCount;

        void OnSignal()
        {
            nCount++;
        }
    }

    /// <summary>
    /// A sequence root carries the USSequencer, and its events are added as children.
    /// </summary>
    static GameObject Prefab(string strName)
    {
        GameObject go = new GameObject(strName);
        go.AddComponent<USSequencer>();
        return go;
    }

    /// <summary>
    /// Makes an event of type T as a child of seq. fFire and fDuration are in seconds, and affected
    /// stays null for events that act on no object.
    /// </summary>
    static T Event<T>(GameObject seq, float fFire, float fDuration, GameObject affected = null) where T : USEventBase
    {
        T e = new GameObject(typeof(T).Name).AddComponent<T>();
        e.transform.SetParent(seq.transform, false);
        e.FireTime = fFire;
        e.Duration = fDuration;
        e.AffectedObject = affected;
        return e;
    }

    /// <summary>
    /// A root with a child Spoke at the given offset, so rotation of the child can be told apart
    /// from rotation of the root.
    /// </summary>
    static GameObject Wheel(string strName, Vector3 spoke)
    {
        GameObject go = new GameObject(strName);
        new GameObject("Spoke").transform.SetParent(go.transform, false);
        go.transform.GetChild(0).localPosition = spoke;
        return go;
    }

    static void Set(object target, string strField, object value)
    {
        // Sets a private instance field by reflection. A wrong name makes GetField return null and
        // SetValue throw.
        target.GetType().GetField(strField, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(target, value);
    }

    GameObject _goWheel;

    public SequencerTests()
    {
        // xUnit makes a new instance per test, so each test gets a fresh wheel.
        _goWheel = Wheel("Wheel", Vector3.zero);
    }

    GameObject Spin()
    {
        GameObject seq = Prefab("Spin");
        // Turns _goWheel at 90° per second around z for one second.
        USRotationEvent spin = Event<USRotationEvent>(seq, 0f, 1f, _goWheel);
        spin.rotateSpeed = 90f;
        spin.rotationAxis = Vector3.forward;
        return seq;
    }

    [Fact] // a launching state plays its sequence: rotation (own axis and around a point), a message and a stop, by frames
    public void LaunchingStatePlaysItsSequence()
    {
        GameObject seq = Spin();
        GameObject moon = Wheel("Moon", new Vector3(2f, 0f, 0f));
        USRotationEvent orbit = Event<USRotationEvent>(seq, 0f, 1f, moon);
        orbit.rotateSpeed = 90f;
        orbit.rotationAxis = Vector3.forward;
        // With axisRotate false the moon's spoke at (2,0,0) orbits the point, ending at (0,2,0)
        // after 90°.
        orbit.axisRotate = false;
        Signal signal = new GameObject("Receiver").AddComponent<Signal>();
        Event<USSendMessageEvent>(seq, 0.5f, 0f).receiver = signal.gameObject;
        USSequencer other = Prefab("Other").GetComponent<USSequencer>();
        other.Duration = 10f;
        other.Play();
        // Stops the ten-second sequence at 0.75 s.
        Event<USStopSequenceEvent>(seq, 0.75f, 0f).sequence = other;
        EngineHost.RegisterAsset("Prefabs/Sequencer/Spin", seq);

        BaseObject owner = new GameObjectTests.Probe("H_Queen");
        owner.InitObj();
        bool bEnded = false;
        // The launching state plays "Prefabs/Sequencer/Spin", and OnExitDone runs when the
        // sequence ends.
        owner.UpdateFSM(FSMStateSet.Launching, new FSMLaunchingContext { interrupt = true, sequencerName = "Spin", OnExitDone = () => bEnded = true });
        // At 0.6 s the message at 0.5 s has fired, the stop at 0.75 s has not, and the sequence
        // has not ended.
        EngineHost.Run(0.6f);
        Assert.Equal(1, signal.nCount);
        Assert.True(other.IsPlaying);
        Assert.False(bEnded);
        EngineHost.Run(0.6f);
        // At 1.2 s the rotation has stopped at its one-second duration: 90° shows on the Spoke
        // while the Wheel root stays at 0. The played clone is gone.
        Assert.Equal(90f, _goWheel.transform.GetChild(0).eulerAngles.z, 2);
        Assert.Equal(0f, _goWheel.transform.eulerAngles.z, 2);
        Assert.True((moon.transform.GetChild(0).position - new Vector3(0f, 2f, 0f)).magnitude < 0.001f);
        Assert.Equal(1, signal.nCount);
        Assert.False(other.IsPlaying);
        Assert.True(bEnded);
        Assert.Null(GameObject.Find("Spin(Clone)"));
    }

    [Fact] // the shake moves the game camera during its duration and puts it back at the end
    public void ShakeEventShakesTheCamera()
    {
        GameScene.Build();
        GameObject seq = Prefab("Quake");
        Event<USShakeCamera>(seq, 0.1f, 0.5f).strength = 1f;
        EngineHost.RegisterAsset("Prefabs/Sequencer/Quake", seq);
        Transform cam = Camera.main.transform;
        Vector3 start = cam.localPosition;

        SequencerModule.Play("Quake", null);
        // At 0.3 s the shake, running from 0.1 to 0.6 s, has moved the camera. By 0.7 s it is back
        // at exactly its start.
        EngineHost.Run(0.3f);
        Assert.NotEqual(start, cam.localPosition);
        EngineHost.Run(0.4f);
        Assert.Equal(start, cam.localPosition);
    }

    [Fact] // a released owner's events do not fire; with no owner they fire and the hero stands in
    public void ReleasedOwnerStopsItsEvents()
    {
        EngineHost.RegisterAsset("Prefabs/Sequencer/Spin", Spin());
        BaseObject owner = new GameObjectTests.Probe("H_Queen");
        Sequencer played = SequencerModule.Play("Spin", owner);
        // Validity needs both the owner and the uniqueID of its play.
        Assert.True(SequencerModule.IsValid(owner, played.uniqueID));
        Assert.False(SequencerModule.IsValid(new GameObjectTests.Probe("H_Bear"), played.uniqueID));
        SequencerModule.Release(owner);
        Assert.False(SequencerModule.IsValid(owner, played.uniqueID));
        EngineHost.Run(0.5f);
        // After Release the wheel is still at 0 even after 0.5 s.
        Assert.Equal(0f, _goWheel.transform.GetChild(0).eulerAngles.z, 2);

        HeroObject hero = new SnowQueenObject(new HeroModel { Id = 1003 }, Vector3.zero);
        hero.Obj = new GameObject("Hero");
        hero.InitObj();
        Sequencer free = SequencerModule.Play("Spin", null);
        // With no owner, the hero becomes the events' Owner. Half a second at 90° per second gives
        // 45°.
        Assert.Same(hero, free.sequencer.GetComponentInChildren<USRotationEvent>().Owner);
        EngineHost.Run(0.5f);
        Assert.Equal(45f, _goWheel.transform.GetChild(0).eulerAngles.z, 2);
    }

    [Fact] // pause, recording, particle stop and stop-and-skip act on their targets; missing ones only log
    public void ControlEventsActOnTheirTargets()
    {
        GameObject seq = Prefab("Control");
        USSequencer target = Prefab("Target").GetComponent<USSequencer>();
        target.Duration = 10f;
        // A stop-recording event at 3 s on the target, which the skip to 4 s passes over.
        // Recording is expected to be off afterwards.
        Event<USStopRecordingEvent>(target.gameObject, 3f, 0f);
        target.Play();
        ParticleSystem ps = new GameObject("Sparks").AddComponent<ParticleSystem>();
        ps.Play();
        Event<USPauseSequenceEvent>(seq, 0.1f, 0f).sequence = target;
        Event<USStartRecordingEvent>(seq, 0.1f, 0f);
        Event<USParticleEmitterStopEvent>(seq, 0.2f, 0f, ps.gameObject);
        Event<USParticleEmitterStopEvent>(seq, 0.2f, 0f, new GameObject("Bare"));
        Event<USPauseSequenceEvent>(seq, 0.2f, 0f);
        Event<USSendMessageEvent>(seq, 0.2f, 0f);
        USStopAndSkipToTimeSequenceEvent skip = Event<USStopAndSkipToTimeSequenceEvent>(seq, 0.3f, 0f);
        // The skip event's sequence and time to skip to are private, so they are set through
        // reflection.
        Set(skip, "sequence", target);
        Set(skip, "timeToSkipTo", 4f);
        EngineHost.RegisterAsset("Prefabs/Sequencer/Control", seq);

        USSequencer played = SequencerModule.Play("Control", null).sequencer;
        // At 0.15 s the events at 0.1 s have fired: the target is paused, and recording has
        // started on the played sequence.
        EngineHost.Run(0.15f);
        Assert.True(target.IsPaused);
        Assert.True(USRuntimeUtility.IsRecording);
        Assert.Same(played, USRuntimeUtility.RecordingSequence);
        EngineHost.Run(0.1f);
        Assert.False(ps.isPlaying);
        Assert.Equal(3, EngineHost.Logs.FindAll(s => s.Contains("No sequence") || s.Contains("No receiver") || s.Contains("no particleSystem")).Count);
        EngineHost.Run(0.1f);
        // Skipping stops the target, neither playing nor paused, with its running time at 4 s.
        Assert.False(target.IsPlaying || target.IsPaused);
        Assert.Equal(4f, target.RunningTime);
        Assert.False(USRuntimeUtility.IsRecording);
    }
}
