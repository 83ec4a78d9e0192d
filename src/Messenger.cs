/*
 * Static event hub keyed by enum value. Each key holds a list of handlers with zero to three
 * parameters. AddListener and RemoveListener edit that list. Broadcast goes over a copy of the
 * list and invokes only the handlers that cast to the Action type matching the broadcast's
 * arguments. Handlers of any other shape are skipped without error.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// 消息中心：按事件类型登记监听，广播只送到参数形式相同的监听.
/// </summary>
public static class Messenger
{
    // Key: 事件类型; Value: 监听列表
    private static Dictionary<Enum, List<Delegate>> _dicEventTable = new Dictionary<Enum, List<Delegate>>();

    public static void AddListener(Action handler, Enum eventType) { OnListenerAdding(eventType, handler); }
    public static void AddListener<T>(Action<T> handler, Enum eventType) { OnListenerAdding(eventType, handler); }
    public static void AddListener<T1, T2>(Action<T1, T2> handler, Enum eventType) { OnListenerAdding(eventType, handler); }
    public static void AddListener<T1, T2, T3>(Action<T1, T2, T3> handler, Enum eventType) { OnListenerAdding(eventType, handler); }

    public static void RemoveListener(Action handler, Enum eventType) { OnListenerRemoving(eventType, handler); }
    public static void RemoveListener<T>(Action<T> handler, Enum eventType) { OnListenerRemoving(eventType, handler); }
    public static void RemoveListener<T1, T2>(Action<T1, T2> handler, Enum eventType) { OnListenerRemoving(eventType, handler); }
    public static void RemoveListener<T1, T2, T3>(Action<T1, T2, T3> handler, Enum eventType) { OnListenerRemoving(eventType, handler); }

    public static void Broadcast(Enum eventType)
    {
        foreach (Delegate d in GetListeners(eventType))
        {
            Action callback = d as Action;
            // A handler registered with parameters does not run on the parameterless broadcast;
            // the cast yields null and it is skipped.
            if (callback != null) callback();
        }
    }

    public static void Broadcast<T>(Enum eventType, T arg1)
    {
        foreach (Delegate d in GetListeners(eventType))
        {
            // Example: a handler added as Action<int> for event X does not run on
            // Broadcast<string>(X, "a").
            Action<T> callback = d as Action<T>;
            if (callback != null) callback(arg1);
        }
    }

    public static void Broadcast<T1, T2>(Enum eventType, T1 arg1, T2 arg2)
    {
        foreach (Delegate d in GetListeners(eventType))
        {
            Action<T1, T2> callback = d as Action<T1, T2>;
            if (callback != null) callback(arg1, arg2);
        }
    }

    public static void Broadcast<T1, T2, T3>(Enum eventType, T1 arg1, T2 arg2, T3 arg3)
    {
        foreach (Delegate d in GetListeners(eventType))
        {
            Action<T1, T2, T3> callback = d as Action<T1, T2, T3>;
            if (callback != null) callback(arg1, arg2, arg3);
        }
    }

    private static void OnListenerAdding(Enum eventType, Delegate handler)
    {
        List<Delegate> list;
        if (!_dicEventTable.TryGetValue(eventType, out list))
        {
            list = new List<Delegate>();
            _dicEventTable.Add(eventType, list);
        }
        // Duplicates are not checked: adding the same handler twice makes it run twice per
        // broadcast.
        list.Add(handler);
    }

    private static void OnListenerRemoving(Enum eventType, Delegate handler)
    {
        List<Delegate> list;
        if (_dicEventTable.TryGetValue(eventType, out list))
        {
            // List.Remove drops only the first equal delegate, so a handler added twice needs two
            // removals. An emptied list stays in the table.
            list.Remove(handler);
        }
    }

    // 复制一份，回调里增删监听不影响本次广播
    private static Delegate[] GetListeners(Enum eventType)
    {
        List<Delegate> list;
        if (_dicEventTable.TryGetValue(eventType, out list))
        {
            return list.ToArray();
        }
        // An event that was never registered gives an empty array, so a broadcast for it does
        // nothing.
        return new Delegate[0];
    }
}
