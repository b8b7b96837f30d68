// Stand-in for the Messenger plug-in: named broadcast messages with no, one or two arguments.
// A broadcast nobody listens to does nothing.
using System;
using System.Collections.Generic;

/// <summary>
/// Listeners are kept per delegate type and event name in MessengerTable. AddListener combines a
/// handler in, RemoveListener takes it out, and Broadcast invokes the combined delegate, or does
/// nothing when the name has none.
/// </summary>
public delegate void Callback();
public delegate void Callback<T>(T arg1);
public delegate void Callback<T, U>(T arg1, U arg2);

static class MessengerTable<D> where D : Delegate
{
    public static readonly Dictionary<string, D> listeners = new Dictionary<string, D>();

    public static void Add(string name, D handler) =>
        listeners[name] = (D)Delegate.Combine(listeners.TryGetValue(name, out D d) ? d : null, handler);

    public static void Remove(string name, D handler)
    {
        if (listeners.TryGetValue(name, out D d)) listeners[name] = (D)Delegate.Remove(d, handler);
    }

    public static D Get(string name) => listeners.TryGetValue(name, out D d) ? d : null;
}

public static class Messenger
{
    public static void AddListener(string name, Callback handler) => MessengerTable<Callback>.Add(name, handler);
    public static void RemoveListener(string name, Callback handler) => MessengerTable<Callback>.Remove(name, handler);
    public static void Broadcast(string name) => MessengerTable<Callback>.Get(name)?.Invoke();
}

public static class Messenger<T>
{
    public static void AddListener(string name, Callback<T> handler) => MessengerTable<Callback<T>>.Add(name, handler);
    public static void RemoveListener(string name, Callback<T> handler) => MessengerTable<Callback<T>>.Remove(name, handler);
    public static void Broadcast(string name, T arg1) => MessengerTable<Callback<T>>.Get(name)?.Invoke(arg1);
}

public static class Messenger<T, U>
{
    public static void AddListener(string name, Callback<T, U> handler) => MessengerTable<Callback<T, U>>.Add(name, handler);
    public static void RemoveListener(string name, Callback<T, U> handler) => MessengerTable<Callback<T, U>>.Remove(name, handler);
    public static void Broadcast(string name, T arg1, U arg2) => MessengerTable<Callback<T, U>>.Get(name)?.Invoke(arg1, arg2);
}
