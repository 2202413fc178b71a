// Stand-in for the Messenger event bus (Callback delegates; AddListener, RemoveListener, Broadcast, Cleanup).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public delegate void Callback();
public delegate void Callback<T>(T arg1);

public static class Messenger
{
	static readonly Dictionary<string, Delegate> eventTable = new Dictionary<string, Delegate>();

	static Messenger()
	{
		EngineLoop.OnReset += () => eventTable.Clear();
	}

	static Delegate Get(string eventType)
	{
		Delegate d;
		return eventTable.TryGetValue(eventType, out d) ? d : null;
	}

	public static void AddListener(string eventType, Callback handler) { eventTable[eventType] = Delegate.Combine(Get(eventType), handler); }
	public static void AddListener<T>(string eventType, Callback<T> handler) { eventTable[eventType] = Delegate.Combine(Get(eventType), handler); }
	public static void RemoveListener(string eventType, Callback handler) { eventTable[eventType] = Delegate.Remove(Get(eventType), handler); }
	public static void RemoveListener<T>(string eventType, Callback<T> handler) { eventTable[eventType] = Delegate.Remove(Get(eventType), handler); }

	public static void Broadcast(string eventType)
	{
		// A listener added with another signature is skipped silently here, while the community
		// Messenger throws a signature exception on such a broadcast.
		var callback = Get(eventType) as Callback;
		if (callback != null) callback();
	}

	public static void Broadcast<T>(string eventType, T arg1)
	{
		var callback = Get(eventType) as Callback<T>;
		if (callback != null) callback(arg1);
	}

	/// <summary>Drops the listeners whose target object has been destroyed.</summary>
	public static void Cleanup()
	{
		foreach (var key in eventTable.Keys.ToList())
		{
			var d = eventTable[key];
			if (d == null) continue;
			var alive = d.GetInvocationList().Where(h => !(h.Target is UnityEngine.Object o) || o).ToArray();
			eventTable[key] = Delegate.Combine(alive);
		}
	}
}
