using System;
using System.Linq;
using UnityEngine;

/// <summary>
/// Provides methods to work with evnets
/// </summary>
public static class Messenger
{
    #region Public Methods

    /// <summary>
    /// Adds the listener.
    /// </summary>
    /// <param name="eventType">Event type.</param>
    /// <param name="handler">Handler Handler function for this event.</param>
    public static void AddListener(string eventType, Action handler)
    {
        // The plain Broadcast asks for handlers typed as Action, so it invokes listeners added
        // through this overload.
        MessengerInternal.AddListener(eventType, handler);
    }

    /// <summary>
    /// Adds the listener.
    /// </summary>
    /// <param name="eventType">Event type.</param>
    /// <param name="handler">Handler Handler function for this event.</param>
    public static void AddListener<TReturn>(string eventType, Func<TReturn> handler)
    {
        // The returning Broadcast<TReturn> asks for Func<TReturn> handlers, so use the same
        // TReturn there as here.
        MessengerInternal.AddListener(eventType, handler);
    }

    /// <summary>
    /// Removes the listener.
    /// </summary>
    /// <param name="eventType">Event type.</param>
    /// <param name="handler">Handler Handler function for this event.</param>
    public static void RemoveListener(string eventType, Action handler)
    {
        MessengerInternal.RemoveListener(eventType, handler);
    }

    /// <summary>
    /// Removes the listener.
    /// </summary>
    /// <param name="eventType">Event type.</param>
    /// <param name="handler">Handler Handler function for this event.</param>
    public static void RemoveListener<TReturn>(string eventType, Func<TReturn> handler)
    {
        MessengerInternal.RemoveListener(eventType, handler);
    }

    /// <summary>
    /// Broadcast the specified eventType.
    /// </summary>
    /// <param name="eventType">Event type.</param>
    public static void Broadcast(string eventType)
    {
        Broadcast(eventType, MessengerInternal.DEFAULT_MODE);
    }

    /// <summary>
    /// Broadcast the specified eventType.
    /// </summary>
    /// <param name="eventType">Event type.</param>
    /// <param name="returnCall">ReturnCall, called after a broadcast listeners function return a value.</param>
    public static void Broadcast<TReturn>(string eventType, Action<TReturn> returnCall)
    {
        Broadcast(eventType, returnCall, MessengerInternal.DEFAULT_MODE);
    }

    /// <summary>
    /// Broadcast the specified eventType.
    /// </summary>
    /// <param name="eventType">Event type.</param>
    /// <param name="mode">Mode.</param>
    public static void Broadcast(string eventType, MessengerMode mode)
    {
        // OnBroadcasting runs before the handler lookup, so it is reached on every broadcast,
        // including event types with no listeners.
        MessengerInternal.OnBroadcasting(eventType, mode);

        Action[] handlers = MessengerInternal.GetInvocationList<Action>(eventType);

        // A null list ends the broadcast quietly.
        if (handlers == null)
        {
            return;
        }

        // Handlers run in array order on the calling thread. An exception from one skips the rest.
        foreach (var del in handlers)
        {
            del();
        }
    }

    /// <summary>
    /// Broadcast the specified eventType and returnCall. 
    /// </summary>
    /// <param name="eventType">Event type.</param>
    /// <param name="mode">Mode.</param>
    /// <param name="returnCall">ReturnCall, called after a broadcast listeners function return a value.</param>
    public static void Broadcast<TReturn>(string eventType, Action<TReturn> returnCall, MessengerMode mode)
    {
        MessengerInternal.OnBroadcasting(eventType, mode);

        Func<TReturn>[] handlers = MessengerInternal.GetInvocationList<Func<TReturn>>(eventType);

        // Select is lazy, so each handler runs just before its result goes to returnCall: h1,
        // returnCall(r1), h2, returnCall(r2). An exception in either stops the remaining handlers.
        foreach (var result in handlers.Select(del => del()))
        {
            returnCall(result);
        }
    }

    #endregion
}

/// <summary>
/// Generic friendly class  with 1 arrgument broadcast 
/// </summary>
/// <typeparam name="T1">The 1st type parameter.</typeparam>
public static class Messenger<T>
{
    #region Public Methods

    /// <summary>
    /// Adds the listener.
    /// </summary>
    /// <param name="eventType">Event type.</param>
    /// <param name="handler">Handler Handler function for this event.</param>
    public static void AddListener(string eventType, Action<T> handler)
    {
        // Broadcast(eventType, arg1) asks for Action<T> handlers. A Func<T, TReturn> listener is
        // reached only by the returning overload with the same TReturn.
        MessengerInternal.AddListener(eventType, handler);
    }

    /// <summary>
    /// Adds the listener.
    /// </summary>
    /// <param name="eventType">Event type.</param>
    /// <param name="handler">Handler Handler function for this event.</param>
    public static void AddListener<TReturn>(string eventType, Func<T, TReturn> handler)
    {
        MessengerInternal.AddListener(eventType, handler);
    }

    /// <summary>
    /// Removes the listener.
    /// </summary>
    /// <param name="eventType">Event type.</param>
    /// <param name="handler">Handler.</param>
    public static void RemoveListener(string eventType, Action<T> handler)
    {
        MessengerInternal.RemoveListener(eventType, handler);
    }

    /// <summary>
    /// Removes the listener.
    /// </summary>
    /// <param name="eventType">Event type.</param>
    /// <param name="handler">Handler.</param>
    public static void RemoveListener<TReturn>(string eventType, Func<T, TReturn> handler)
    {
        MessengerInternal.RemoveListener(eventType, handler);
    }

    /// <summary>
    /// Broadcast the specified eventType + arg.
    /// </summary>
    /// <param name="eventType">Event type.</param>
    /// <param name="arg1">Arg1.</param>
    public static void Broadcast(string eventType, T arg1)
    {
        Broadcast(eventType, arg1, MessengerInternal.DEFAULT_MODE);
    }

    /// <summary>
    /// Broadcast the specified eventType, arg and returnCall.
    /// </summary>
    /// <param name="eventType">Event type.</param>
    /// <param name="arg1">Arg1.</param>
    /// <param name="returnCall">ReturnCall, called after a broadcast listeners function return a value.</param>
    public static void Broadcast<TReturn>(string eventType, T arg1, Action<TReturn> returnCall)
    {
        Broadcast(eventType, arg1, returnCall, MessengerInternal.DEFAULT_MODE);
    }

    /// <summary>
    /// Broadcast the specified eventType and arg.
    /// </summary>
    /// <param name="eventType">Event type.</param>
    /// <param name="arg1">Arg1.</param>
    /// <param name="mode">Mode.</param>
    public static void Broadcast(string eventType, T arg1, MessengerMode mode)
    {
        MessengerInternal.OnBroadcasting(eventType, mode);

        // The same arg1 goes to every handler. If it is a reference type, a change made by one
        // handler is seen by the next.
        Action<T>[] handlers = MessengerInternal.GetInvocationList<Action<T>>(eventType);

        foreach (var del in handlers)
        {
            del(arg1);
        }

    }

    /// <summary>
    /// Broadcast the specified eventType, arg and returnCall.
    /// </summary>
    /// <param name="eventType">Event type.</param> s
    /// <param name="arg1">Arg1.</param>
    /// <param name="mode">Mode.</param>
    /// /// <param name="returnCall">ReturnCall, called after a broadcast listeners function return a value.</param>
    public static void Broadcast<TReturn>(string eventType, T arg1, Action<TReturn> returnCall, MessengerMode mode)
    {
        MessengerInternal.OnBroadcasting(eventType, mode);

        Func<T, TReturn>[] handlers = MessengerInternal.GetInvocationList<Func<T, TReturn>>(eventType);

        // Same lazy interleaving as Messenger.Broadcast<TReturn>: each result reaches returnCall
        // before the next handler runs.
        foreach (var result in handlers.Select(del => del(arg1)))
        {
            returnCall(result);
        }
    }

    #endregion
}

/// <summary>
/// Generic friendly class with 2 arguments broadcast
/// </summary>
/// <typeparam name="T1">The 1st type parameter.</typeparam>
/// <typeparam name="T2">The 2nd type parameter.</typeparam>
public static class Messenger<T, U>
{
    #region Public Methods

    /// <summary>
    /// Adds the listener.
    /// </summary>
    /// <param name="eventType">Event type.</param>
    /// <param name="handler">Handler Handler function for this event.</param>
    public static void AddListener(string eventType, Action<T, U> handler)
    {
        // Event keys are plain strings shared by all Messenger classes. Only the delegate type
        // requested at broadcast differs.
        MessengerInternal.AddListener(eventType, handler);
    }

    /// <summary>
    /// Adds the listener.
    /// </summary>
    /// <param name="eventType">Event type.</param>
    /// <param name="handler">Handler Handler function for this event.</param>
    public static void AddListener<TReturn>(string eventType, Func<T, U, TReturn> handler)
    {
        MessengerInternal.AddListener(eventType, handler);
    }

    /// <summary>
    /// Removes the listener.
    /// </summary>
    /// <param name="eventType">Event type.</param>
    /// <param name="handler">Handler.</param>
    public static void RemoveListener(string eventType, Action<T, U> handler)
    {
        MessengerInternal.RemoveListener(eventType, handler);
    }

    /// <summary>
    /// Removes the listener.
    /// </summary>
    /// <param name="eventType">Event type.</param>
    /// <param name="handler">Handler.</param>
    public static void RemoveListener<TReturn>(string eventType, Func<T, U, TReturn> handler)
    {
        MessengerInternal.RemoveListener(eventType, handler);
    }

    /// <summary>
    /// Broadcast the specified eventType + arg.
    /// </summary>
    /// <param name="eventType">Event type.</param>
    /// <param name="arg1">Arg1.</param>
    /// <param name="arg2">Arg2.</param>
    public static void Broadcast(string eventType, T arg1, U arg2)
    {
        Broadcast(eventType, arg1, arg2, MessengerInternal.DEFAULT_MODE);
    }

    /// <summary>
    /// Broadcast the specified eventType and returnCall.
    /// </summary>
    /// <param name="eventType">Event type.</param>
    /// <param name="arg1">Arg1.</param>
    /// <param name="arg2">Arg2.</param>
    /// <param name="returnCall">ReturnCall, called after a broadcast listeners function return a value.</param>
    public static void Broadcast<TReturn>(string eventType, T arg1, U arg2, Action<TReturn> returnCall)
    {
        Broadcast(eventType, arg1, arg2, returnCall, MessengerInternal.DEFAULT_MODE);
    }

    /// <summary>
    /// Broadcast the specified eventType, args and mode.
    /// </summary>
    /// <param name="eventType">Event type.</param>
    /// <param name="arg1">Arg1.</param>
    /// <param name="arg2">Arg2.</param>
    /// <param name="mode">Mode.</param>
    public static void Broadcast(string eventType, T arg1, U arg2, MessengerMode mode)
    {
        MessengerInternal.OnBroadcasting(eventType, mode);

        // Both arguments go unchanged to every handler, in array order.
        Action<T, U>[] handlers = MessengerInternal.GetInvocationList<Action<T, U>>(eventType);

        foreach (var del in handlers)
        {
            del(arg1, arg2);
        }
    }

    /// <summary>
    /// Broadcast the specified eventType, args, mode and returnCall.
    /// </summary>
    /// <param name="eventType">Event type.</param>
    /// <param name="arg1">Arg1.</param>
    /// <param name="arg2">Arg2.</param>
    /// <param name="mode">Mode.</param>
    /// <param name="returnCall">ReturnCall, called after a broadcast listeners function return a value.</param>
    public static void Broadcast<TReturn>(string eventType, T arg1, U arg2, Action<TReturn> returnCall, MessengerMode mode)
    {
        MessengerInternal.OnBroadcasting(eventType, mode);

        Func<T, U, TReturn>[] handlers = MessengerInternal.GetInvocationList<Func<T, U, TReturn>>(eventType);

        // Handlers and returnCall interleave as in the other returning overloads.
        foreach (var result in handlers.Select(del => del(arg1, arg2)))
        {
            returnCall(result);
        }
    }

    #endregion
}
