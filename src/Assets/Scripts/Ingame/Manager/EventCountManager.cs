/*
 * Tracks lock owners. IsLock stays true while any owner remains, and Lock ignores repeats, so a
 * single RemoveLock frees each owner.
 */
using UnityEngine;
using System.Collections.Generic;

public class EventCountManager : BaseManager<EventCountManager>
{
	protected List<object> _lockList = new List<object>();

	public override void Reset()
	{
		_lockList.Clear();
	}

	public bool IsLock()
	{
		return 0 < _lockList.Count;
	}

	public void Lock(object o)
	{
		if(_lockList.Contains(o) == false)
			_lockList.Add(o);
	}

	public void RemoveLock(object o)
	{
		_lockList.Remove(o);
	}

	public void ClearLock()
	{
		_lockList.Clear();
	}
}
