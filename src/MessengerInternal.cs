using System;
using System.Collections.Generic;

/// <summary>
/// The listener table behind Messenger: one delegate per event key, holding every listener of that
/// key. All listeners of a key share one delegate type.
/// </summary>
public static class MessengerInternal
{
	/// <summary>
	/// Thrown by a broadcast that needs a listener and has none, or whose delegate type differs
	/// from the listeners'.
	/// </summary>
	public class BroadcastException : Exception
	{
		public BroadcastException(string message) : base(message)
		{
		}
	}

	/// <summary>
	/// Thrown when a listener's delegate type differs from the listeners already on that key.
	/// </summary>
	public class ListenerException : Exception
	{
		public ListenerException(string message) : base(message)
		{
		}
	}

	/// <summary>
	/// Some messages have no listener, so by default a broadcast with none is no error.
	/// </summary>
	public static readonly MessengerMode DEFAULT_MODE = MessengerMode.DONT_REQUIRE_LISTENER;

	private static readonly Dictionary<string, Delegate> s_eventTable = new Dictionary<string, Delegate>();

	public static void AddListener(string eventType, Delegate handler)
	{
		Delegate current;
		s_eventTable.TryGetValue(eventType, out current);
		if (current != null && current.GetType() != handler.GetType())
		{
			throw new ListenerException(string.Format("Listener of type {0} added to event {1}, whose listeners are {2}",
				handler.GetType().Name, eventType, current.GetType().Name));
		}
		s_eventTable[eventType] = Delegate.Combine(current, handler);
	}

	/// <summary>
	/// Removing from a key with no listeners does nothing. A key whose last listener goes is
	/// forgotten, so it may then take listeners of another type.
	/// </summary>
	public static void RemoveListener(string eventType, Delegate handler)
	{
		Delegate current;
		if (!s_eventTable.TryGetValue(eventType, out current) || current == null)
		{
			return;
		}
		if (current.GetType() != handler.GetType())
		{
			throw new ListenerException(string.Format("Listener of type {0} removed from event {1}, whose listeners are {2}",
				handler.GetType().Name, eventType, current.GetType().Name));
		}
		Delegate rest = Delegate.Remove(current, handler);
		if (rest == null)
		{
			s_eventTable.Remove(eventType);
		}
		else
		{
			s_eventTable[eventType] = rest;
		}
	}

	public static void OnBroadcasting(string eventType, MessengerMode mode)
	{
		if (mode == MessengerMode.REQUIRE_LISTENER && !s_eventTable.ContainsKey(eventType))
		{
			throw new BroadcastException(string.Format("Broadcasting event {0} with no listener", eventType));
		}
	}

	/// <summary>
	/// The listeners of a key in the order they were added; an empty array for a key with none.
	/// </summary>
	public static T[] GetInvocationList<T>(string eventType)
	{
		Delegate current;
		if (!s_eventTable.TryGetValue(eventType, out current) || current == null)
		{
			return new T[0];
		}
		if (!(current is T))
		{
			throw new BroadcastException(string.Format("Broadcasting event {0} as {1}, whose listeners are {2}",
				eventType, typeof(T).Name, current.GetType().Name));
		}
		Delegate[] list = current.GetInvocationList();
		T[] result = new T[list.Length];
		for (int i = 0; i < list.Length; i++)
		{
			result[i] = (T)(object)list[i];
		}
		return result;
	}
}
