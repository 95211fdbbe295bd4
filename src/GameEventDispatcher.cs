/*
 * A static registry that maps event type strings to handler lists. Adding a handler already
 * registered for a type is ignored. Dispatch works on a copy of the list, so handlers may add or
 * remove listeners while it runs, and every handler receives a null sender.
 */
using System.Collections.Generic;

public class GameEventDispatcher
{
    public delegate void EventHandler(object sender, GameEvent evt);

    static Dictionary<string, List<EventHandler>> listeners = new Dictionary<string, List<EventHandler>>();

    public static void addListener(string evtType, EventHandler handler)
    {
        if (!listeners.TryGetValue(evtType, out var list)) listeners[evtType] = list = new List<EventHandler>();
        if (!list.Contains(handler)) list.Add(handler);
    }

    public static void removeListener(string evtType, EventHandler handler)
    {
        if (listeners.TryGetValue(evtType, out var list)) list.Remove(handler);
    }

    public static void dispatcherEvent(string evtType, GameEvent evt)
    {
        if (!listeners.TryGetValue(evtType, out var list)) return;
        foreach (var h in list.ToArray()) h(null, evt);
    }

    // a fresh start drops the listeners of destroyed panels
    public static void Clear()
    {
        listeners.Clear();
    }
}
