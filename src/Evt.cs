using System;
using System.Collections.Generic;

public delegate void EvtDelegate();
public delegate void EvtDelegate<T>(T arg);
public delegate void EvtDelegate<T1, T2>(T1 arg1, T2 arg2);

/// <summary>
/// Event bus keyed by name, one table per delegate type. Handlers are chained as a multicast
/// delegate, so a handler registered twice is called twice, and Unregister removes one
/// registration. A new delegate over the same method and target counts as the same handler.
/// </summary>
public class EvtBase<TDelegate> where TDelegate : Delegate
{
    protected static Dictionary<string, TDelegate> m_events = new Dictionary<string, TDelegate>();

    public static void Register(string evtName, TDelegate handler)
    {
        TDelegate handlers;
        m_events.TryGetValue(evtName, out handlers);
        m_events[evtName] = (TDelegate)Delegate.Combine(handlers, handler);
    }

    public static void Unregister(string evtName, TDelegate handler)
    {
        TDelegate handlers;
        if (!m_events.TryGetValue(evtName, out handlers))
            return;
        handlers = (TDelegate)Delegate.Remove(handlers, handler);
        if (handlers == null)
            m_events.Remove(evtName);
        else
            m_events[evtName] = handlers;
    }

    // A dispatch calls the handlers registered when it starts: delegates are immutable, so
    // handlers that register or unregister during the call change only later dispatches.
    protected static TDelegate GetHandlers(string evtName)
    {
        TDelegate handlers;
        m_events.TryGetValue(evtName, out handlers);
        return handlers;
    }
}

public class Evt : EvtBase<EvtDelegate>
{
    public static void Dispatch(string evtName)
    {
        EvtDelegate handlers = GetHandlers(evtName);
        if (handlers != null)
            handlers();
    }
}

public class Evt<T> : EvtBase<EvtDelegate<T>>
{
    public static void Dispatch(string evtName, T arg)
    {
        EvtDelegate<T> handlers = GetHandlers(evtName);
        if (handlers != null)
            handlers(arg);
    }
}

public class Evt<T1, T2> : EvtBase<EvtDelegate<T1, T2>>
{
    public static void Dispatch(string evtName, T1 arg1, T2 arg2)
    {
        EvtDelegate<T1, T2> handlers = GetHandlers(evtName);
        if (handlers != null)
            handlers(arg1, arg2);
    }
}
