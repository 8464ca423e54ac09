using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Runs work handed over by the network thread on the main thread, in order, in Update.
/// </summary>
public class ThreadControl : MonoBehaviour
{
	public static ThreadControl Instance;
	private static List<Action> queue = new List<Action>();

	void Awake()
	{
		Instance = this;
		DontDestroyOnLoad(gameObject);
	}

	public static void QueueOnMainThread(Action action)
	{
		lock (queue) {
			queue.Add(action);
		}
	}

	void Update()
	{
		while (true) {
			Action action;
			lock (queue) {
				if (queue.Count == 0) return;
				action = queue[0];
				queue.RemoveAt(0);
			}
			action();
		}
	}
}
