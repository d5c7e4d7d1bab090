/*
 * Base class for one state of the game's step sequence. Entering activates the step's object and
 * turns on or off its listed objects. Leaving hides it. Next hands over to the configured
 * follow-up step through StepManager.
 */
using UnityEngine;

public class Step : BaseMonoObject
{
	public string _nextStepName;

	public BaseMonoObject[] _enableObjects = new BaseMonoObject[0];

	public BaseMonoObject[] _disableObjects = new BaseMonoObject[0];

	public virtual void Next()
	{
		BaseInstance<StepManager>.Instance.OnNextStep(_nextStepName);
	}

	public override void OnEnter()
	{
		base.gameObject.SetActive(true);
		foreach (BaseMonoObject obj in _enableObjects)
		{
			obj.IsEnable = true;
		}
		foreach (BaseMonoObject obj in _disableObjects)
		{
			obj.IsEnable = false;
		}
	}

	public override void OnLeave()
	{
		base.gameObject.SetActive(false);
	}
}
