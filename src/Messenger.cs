using System;
using System.Collections.Generic;

/// <summary>
/// Static event bus by name. Listeners of an event name are called in the order they were added;
/// a broadcast with no listener does nothing.
/// </summary>
public static class Messenger
{
	private static Dictionary<string, Action> eventTable = new Dictionary<string, Action>();

	public static void AddListener(string eventType, Action handler)
	{
		Action listeners;
		eventTable.TryGetValue(eventType, out listeners);
		eventTable[eventType] = listeners + handler;
	}

	public static void RemoveListener(string eventType, Action handler)
	{
		Action listeners;
		if (eventTable.TryGetValue(eventType, out listeners))
		{
			eventTable[eventType] = listeners - handler;
		}
	}

	public static void Broadcast(string eventType)
	{
		Action listeners;
		if (eventTable.TryGetValue(eventType, out listeners) && listeners != null)
		{
			listeners();
		}
	}
}

/// <summary>
/// The same bus for events that carry one argument of type T; each T has its own table.
/// </summary>
public static class Messenger<T>
{
	private static Dictionary<string, Action<T>> eventTable = new Dictionary<string, Action<T>>();

	public static void AddListener(string eventType, Action<T> handler)
	{
		Action<T> listeners;
		eventTable.TryGetValue(eventType, out listeners);
		eventTable[eventType] = listeners + handler;
	}

	public static void RemoveListener(string eventType, Action<T> handler)
	{
		Action<T> listeners;
		if (eventTable.TryGetValue(eventType, out listeners))
		{
			eventTable[eventType] = listeners - handler;
		}
	}

	public static void Broadcast(string eventType, T arg)
	{
		Action<T> listeners;
		if (eventTable.TryGetValue(eventType, out listeners) && listeners != null)
		{
			listeners(arg);
		}
	}
}
