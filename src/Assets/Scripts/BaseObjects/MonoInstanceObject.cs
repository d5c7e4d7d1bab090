/*
 * Base for component singletons: a static type-keyed registry plus a shared quitting flag that
 * MonoSingleton.Instance checks before finding or creating anything.
 */
using System.Collections.Generic;
using UnityEngine;

public class MonoInstanceObject : MonoBehaviour
{
	protected static bool applicationIsQuitting = false;

	public static bool ApplicationIsQuitting
	{
		get
		{
			return applicationIsQuitting;
		}

		set
		{
			applicationIsQuitting = value;
		}
	}
	
	protected static Dictionary<System.Type, MonoInstanceObject> _monoInstanceObjectLIST = new Dictionary<System.Type, MonoInstanceObject>();

	/// <summary>
	/// RemoveInstance runs before the entry is removed, so the subclass can tear down while still
	/// registered; unregistered types are ignored.
	/// </summary>
	public static void InstanceDestroy(System.Type type)
	{
		if (_monoInstanceObjectLIST.ContainsKey(type))
		{
			_monoInstanceObjectLIST[type].RemoveInstance();
			_monoInstanceObjectLIST.Remove(type);
		}
	}

	protected virtual void RemoveInstance()
	{
	}
}
