/*
 * Holds a callback that runs once after a volley. OnEnter enables the component, and Update waits
 * while any EventCountManager lock is held. It then invokes the callback, clears it and disables
 * itself.
 */
using UnityEngine;

public class CollectManager : BaseManager<CollectManager>
{
	protected Static.function _collectFunc;

	public Static.function CollectFunc
	{
		get { return _collectFunc; }
		set { _collectFunc = value; }
	}

	private void Update()
	{
		if(BaseInstance<EventCountManager>.Instance.IsLock())
			return;

		if(_collectFunc != null)
			_collectFunc();

		_collectFunc = null;

		enabled = false;
	}

	public override void OnEnter()
	{
		enabled = true;
	}

	public void RemoveFunc(Static.function func)
	{
		_collectFunc -= func;
	}

	public override void Reset()
	{
		_collectFunc = null;
	}
}
