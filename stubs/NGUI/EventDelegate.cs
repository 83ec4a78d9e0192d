// Stand-in for NGUI's EventDelegate: a parameterless callback kept in a widget's list.
using System.Collections.Generic;

public class EventDelegate
{
    public System.Action callback;

    public EventDelegate(System.Action call)
    {
        callback = call;
    }

    public void Execute()
    {
        if (callback != null)
            callback();
    }

    public static void Add(List<EventDelegate> list, EventDelegate del)
    {
        // Always appends; NGUI's Add skips a delegate already in the list.
        list.Add(del);
    }

    public static void Remove(List<EventDelegate> list, EventDelegate del)
    {
        list.Remove(del);
    }

    public static void Execute(List<EventDelegate> list)
    {
        foreach (EventDelegate del in list.ToArray())
            del.Execute();
    }
}
