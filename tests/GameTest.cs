// Test base: every test starts on an empty scene with fresh game state, as on a first start.
using System;
using System.Collections;
using System.Reflection;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest : IDisposable
{
    const BindingFlags Statics = BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Static;

    protected GameTest()
    {
        EngineHost.Clear();
        Screen.SetResolution(1136, 640, false);
        Application.systemLanguage = SystemLanguage.English;
        // The game's singletons and static tables live as long as the process: drop them.
        foreach (Type type in typeof(BaseObject).Assembly.GetTypes())
        {
            if (type.IsClass && !type.IsAbstract && !type.ContainsGenericParameters && type.GetConstructor(Type.EmptyTypes) != null
                && !typeof(Component).IsAssignableFrom(type))
            {
                typeof(ISingleton<>).MakeGenericType(type).GetField("_instance", Statics).SetValue(null, null);
            }
        }
        ((IDictionary)typeof(Messenger).GetField("_dicEventTable", Statics).GetValue(null)).Clear();
        typeof(TimesMgr).GetField("_instance", Statics).SetValue(null, null);
        typeof(TimesMgr).GetField("_initialize", Statics).SetValue(null, false);
    }

    public void Dispose()
    {
        EngineHost.Clear();
    }
}
