/// <summary>
/// Creates T on first Instance access under double-checked locking and registers it by type; if
/// that type is already registered, nothing is cached and null is returned.
/// </summary>
public class Singleton<T> : InstanceObject where T : InstanceObject, new()
{
	private static object _lock = new object();
	protected static T _instance;

	public static T Instance
	{
		get
		{
			if(_instance == null)
			{
				lock(_lock)
				{
					if(_instance == null)
					{
						T instance = new T();
						if(!_instanceList.ContainsKey(instance.GetType()))
						{
							_instance = instance;
							_instanceList.Add(instance.GetType(), instance);
						}
					}
				}
			}
			return _instance;
		}
	}

	protected override void RemoveInstance()
	{
		_instance = null;
	}
}
