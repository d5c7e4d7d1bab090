/*
 * Lazily finds the one component of type T in the scene, or creates a persistent GameObject
 * carrying it, and caches it per T. Only created instances are added to the registry, so only
 * those are torn down through MonoInstanceObject.InstanceDestroy. Instance returns null once the
 * quitting flag is set.
 */
using UnityEngine;

public class MonoSingleton<T> : MonoInstanceObject where T : MonoInstanceObject
{
	private static object _lock = new object();
	private static T _instance;

	public static T Instance
	{
		get
		{
			if(MonoInstanceObject.applicationIsQuitting == true)
			{
				Debug.LogWarning("[Singleton] Instance '" + typeof(T) + "' already destroyed on application quit. Won't create again - returning null.");
				return null;
			}
			
			lock(_lock)
			{
				if (_instance == null)
				{
					_instance = (T)FindObjectOfType(typeof(T));
					// With duplicates the first found object is still returned after logging;
					// objects found in the scene are never registered.
					if (FindObjectsOfType(typeof(T)).Length > 1 )
					{
						Debug.LogError("[Singleton] Something went really wrong  - there should never be more than 1 singleton! Reopenning the scene might fix it.");
						return _instance;
					}
					if (_instance == null)
					{
						GameObject singleton = new GameObject();
						_instance = singleton.AddComponent<T>();
						if(_instance != null)
						{
							_monoInstanceObjectLIST.Add(_instance.GetType(), _instance);
							singleton.name = "(singleton) " + typeof(T).ToString();
							DontDestroyOnLoad(singleton);
						}
					}
				}
				return _instance;
			}
		}
	}

	/// <summary>
	/// Goes through the registry, so for a registered instance RemoveInstance destroys its
	/// GameObject and clears the cache.
	/// </summary>
	protected virtual void OnDestroy() 
	{
		if(_instance != null)
		{
			InstanceDestroy(_instance.GetType());
		}
	}

	protected override void RemoveInstance()
	{
		// Clearing the cache makes the next Instance access search or create again.
		Destroy(_instance.gameObject);
		_instance = null;
	}
}
