using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Posts a notification by name, as a message that needs no receiver, to every live observer of that
/// name.
/// </summary>
public class NotificationCenter
{
	private static NotificationCenter defaultCenter = new NotificationCenter();
	private Dictionary<string, List<Component>> observers = new Dictionary<string, List<Component>>();

	public static NotificationCenter DefaultCenter
	{
		get { return defaultCenter; }
	}

	public void AddObserver(Component observer, string name)
	{
		if (!observers.ContainsKey(name))
		{
			observers[name] = new List<Component>();
		}
		if (!observers[name].Contains(observer))
		{
			observers[name].Add(observer);
		}
	}

	public void PostNotification(Component sender, string name)
	{
		if (!observers.ContainsKey(name))
		{
			return;
		}
		// Observers destroyed with their scene compare equal to null and are dropped.
		observers[name].RemoveAll(o => o == null);
		foreach (Component observer in observers[name].ToArray())
		{
			observer.gameObject.SendMessage(name, SendMessageOptions.DontRequireReceiver);
		}
	}
}
